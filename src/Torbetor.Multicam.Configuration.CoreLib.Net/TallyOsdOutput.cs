/*
 * Charout (0), Multiviewer (1) or CharoutAndMultiviewer (2).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TallyOsdOutput
	{
		Charout,
		Multiviewer,
		CharoutAndMultiviewer
	}
}
