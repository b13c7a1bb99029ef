/*
 * Seven base configuration choices, coded 0 to 6 in declaration order.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum BaseConfig
    {
        Lsm = 0,
        Xsense = 1,
        ReplayOnly = 2,
        VideoDelay = 3,
        Server = 4,
        FillAndKeyDualXsense = 5,
        FillAndKeyDualSpotbox = 6
    };
}
