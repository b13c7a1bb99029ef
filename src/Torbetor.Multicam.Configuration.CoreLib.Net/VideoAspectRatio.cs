/*
 * Four ratios, from _43 (0) to _169Pillarbox (3).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VideoAspectRatio
	{
		_43,
		_43Letterbox,
		_169,
		_169Pillarbox
	}
}
