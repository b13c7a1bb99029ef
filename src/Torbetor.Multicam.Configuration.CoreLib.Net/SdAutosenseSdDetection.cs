/*
 * AutoOr (0, the default) or ForcedTo (1) for SD detection.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SdAutosenseSdDetection
	{
		AutoOr,
		ForcedTo
	}
}
