/*
 * Mono channel counts coded 0 to 6, so each code differs from its count.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioCount
    {
        _1Mono = 0,
        _2Mono = 1,
        _4Mono = 2,
        _8Mono = 3,
        _16Mono = 4,
        _24Mono = 5,
        _32Mono = 6
    }
}
