/*
 * Live (0, the default) or StartRecAndLive (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum StartRecOnLive
	{
		Live,
		StartRecAndLive
	}
}
