/*
 * Three output kinds numbered 1 to 3, so a default value of 0 matches none.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsDb15output
	{
		Cvbs = 1,
		Rgb,
		Yuv
	}
}
