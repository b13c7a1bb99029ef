/*
 * DeprecatedTouchscreen is 0, which makes it the default, and Tablet is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PointingDevice
	{
		DeprecatedTouchscreen,
		Tablet
	}
}
