/*
 * Three aspect ratio choices numbered 1 to 3, so 0 names no member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsAspectratiovideos
	{
		Anamorphic = 1,
		Crop,
		_43
	}
}
