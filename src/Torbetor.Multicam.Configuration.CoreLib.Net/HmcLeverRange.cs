/*
 * Two lever range choices coded 0 and 1, so the digits in the names are not the codes.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum HmcLeverRange
    {
        _01000 = 0,
        _10001000 = 1
    }
}
