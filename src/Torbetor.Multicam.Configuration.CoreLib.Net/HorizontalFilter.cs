/*
 * Horizontal filter choices coded 1 to 12 in ascending order of the number in each name. That
 * number is not the code, so _1920 is stored as 11.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum HorizontalFilter
    {
        _640 = 1,
        _768 = 2,
        _960 = 3,
        _1024 = 4,
        _1152 = 5,
        _1280 = 6,
        _1372 = 7,
        _1440 = 8,
        _1536 = 9,
        _1600 = 10,
        _1920 = 11,
        _3840 = 12
    }
}
