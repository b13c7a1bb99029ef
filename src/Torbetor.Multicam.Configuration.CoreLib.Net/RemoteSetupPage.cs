/*
 * Off (0, the default) or Startup (1) for the remote setup page.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RemoteSetupPage
	{
		Off,
		Startup
	}
}
