/*
 * White (0), Black (1) or Custom (2), with White as the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TargetColor
	{
		White,
		Black,
		Custom
	}
}
