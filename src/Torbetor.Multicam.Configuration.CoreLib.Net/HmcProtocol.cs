/*
 * Five Hmc protocol choices, coded 0 to 4.
 */
using System.Text;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum HmcProtocol
    {
        _9pin = 0,
        Ascii = 1,
        Tcp7115 = 2,
        Tcp51010 = 3,
        Udp = 4
    }
}
