/*
 * Four tally channel sets, from None (0) to RecsAndPgms (3).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum OsdTallyDisplayedChannels
	{
		None,
		Recs,
		Pgms,
		RecsAndPgms
	}
}
