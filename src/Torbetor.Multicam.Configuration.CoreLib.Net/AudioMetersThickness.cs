/*
 * Three audio meter thicknesses, from Thick at 0 to Thin at 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioMetersThickness
    {
        Thick = 0,
        Medium = 1,
        Thin = 2
    }
}
