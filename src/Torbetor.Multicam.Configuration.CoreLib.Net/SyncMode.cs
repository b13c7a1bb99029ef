/*
 * Sync modes are numbered from 1, so a default value of 0 matches neither member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SyncMode
	{
		Studio = 1,
		Resync
	}
}
