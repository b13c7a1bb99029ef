/*
 * Names split-mix effect modes; Off is 0, so it's the default value.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SplitmixFxMode
	{
		Off = 0,
		HorizontalBorder = 1,
		VerticalBorder = 2,
		Mix = 3
	}
}
