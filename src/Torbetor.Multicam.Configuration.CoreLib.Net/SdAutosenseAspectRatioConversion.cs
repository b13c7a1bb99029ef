/*
 * Anamorphic takes 0, which moves Pillarbox to 1 and Crop to 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SdAutosenseAspectRatioConversion
	{
		Anamorphic,
		Pillarbox,
		Crop
	}
}
