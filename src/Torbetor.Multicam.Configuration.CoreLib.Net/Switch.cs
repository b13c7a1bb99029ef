/*
 * Off is 0 and On is 1, so default(Switch) is Off.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum Switch
	{
		Off,
		On
	}
}
