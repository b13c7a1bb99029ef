/*
 * GPI TTL direction, with Out coded 0 and In coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GpiTtl
    {
        Out = 0,
        In = 1
    }
}
