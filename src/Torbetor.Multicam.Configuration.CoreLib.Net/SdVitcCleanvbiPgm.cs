/*
 * Off (0, the default), Always (1) or IfNotOk (2).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SdVitcCleanvbiPgm
	{
		Off,
		Always,
		IfNotOk
	}
}
