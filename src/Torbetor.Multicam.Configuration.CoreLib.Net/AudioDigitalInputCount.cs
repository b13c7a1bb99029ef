/*
 * Digital input counts coded 0 to 2, so _16 is stored as 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioDigitalInputCount
    {
        _0 = 0,
        _8 = 1,
        _16 = 2
    }
}
