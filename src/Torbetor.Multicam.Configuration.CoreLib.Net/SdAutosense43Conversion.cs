/*
 * Pillarbox is 0 and Crop is 1, each one lower than the same name in
 * SdAutosenseAspectRatioConversion.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SdAutosense43Conversion
	{
		Pillarbox,
		Crop
	}
}
