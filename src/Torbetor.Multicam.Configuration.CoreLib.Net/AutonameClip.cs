/*
 * Clip auto-naming choices coded 0 to 4, with Disable at 0.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AutonameClip
    {
        Disable = 0,
        TcIn = 1,
        CamName = 2,
        Idlouth = 3,
        Varid32 = 4
    }
}
