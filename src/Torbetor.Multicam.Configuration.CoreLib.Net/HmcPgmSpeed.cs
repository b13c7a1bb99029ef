/*
 * Hmc Pgm speed choices coded 1 to 11, with Ramp last. The number in each name is not its code, so
 * _50 is stored as 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum HmcPgmSpeed
    {
        _50 = 1,
        _100 = 2,
        _200 = 3,
        _300 = 4,
        _400 = 5,
        _600 = 6,
        _800 = 7,
        _1000 = 8,
        _1200 = 9,
        _1600 = 10,
        Ramp = 11
    }
}
