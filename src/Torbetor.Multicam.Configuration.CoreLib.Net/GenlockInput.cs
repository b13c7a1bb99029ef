/*
 * Genlock input choices: Auto at 0, then four formats coded 1 to 4.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GenlockInput
    {
        Auto = 0,
        Sd = 1,
        _720p = 2,
        _1080i = 3,
        _1080p = 4
    }
}
