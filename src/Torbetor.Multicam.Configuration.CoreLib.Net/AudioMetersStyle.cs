/*
 * Five audio meter styles, coded 0 to 4 in declaration order.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioMetersStyle
    {
        DarkBoxes = 0,
        LightBoxes = 1,
        DarkBars = 2,
        LightBars = 3,
        GlowingBoxes = 4
    }
}
