/*
 * Hmc port choices coded 2 to 7, leaving codes 0 and 1 undefined.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum HmcPort
    {
        Rs4222 = 2,
        Rs4223 = 3,
        Rs4224 = 4,
        Rs4225 = 5,
        Rs4226 = 6,
        IpAddress = 7
    }
}
