/*
 * Lists the application states a server can report, including none running.
 */
namespace Torbetor.Multicam.Configuration.Protocol
{
    public enum XTServerApplicationState
    {
        Mulboot,
        Mulsetup,
        Multicam,
        NoApplicationRunning
    }
}
