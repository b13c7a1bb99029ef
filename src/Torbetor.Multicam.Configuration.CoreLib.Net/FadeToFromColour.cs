/*
 * Fade colour choices coded 1 to 3, with no member at 0.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum FadeToFromColour
    {
        Black = 1,
        White = 2,
        Custom = 3
    }
}
