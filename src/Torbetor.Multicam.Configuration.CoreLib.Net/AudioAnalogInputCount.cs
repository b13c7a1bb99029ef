/*
 * Analog input counts stored as the codes 0 to 2, not as the counts themselves.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioAnalogInputCount
    {
        _0 = 0,
        _4 = 1,
        _8 = 2
    }
}
