/*
 * Aspect ratio choices coded 1 to 3, so 0 is not a defined value.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AspectRatio
    {
        _43Lb = 1,
        _169 = 2,
        _43Crop = 3
    }
}
