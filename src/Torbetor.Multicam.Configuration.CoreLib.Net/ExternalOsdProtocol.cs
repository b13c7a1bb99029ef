/*
 * External Osd protocol choices, with Off at 0 and one protocol at 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ExternalOsdProtocol
    {
        Off = 0,
        IcEpic = 1
    }
}
