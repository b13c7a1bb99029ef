/*
 * A single member, Mjpeg, which equals 0 and so is also the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VideoThirdChipCodecChoice
	{
		Mjpeg
	}
}
