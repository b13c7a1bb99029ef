/*
 * Two ancillary modes, stored as the codes 0 and 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AncillaryMode
    {
        _24Bits = 0,
        _20Bits = 1
    }
}
