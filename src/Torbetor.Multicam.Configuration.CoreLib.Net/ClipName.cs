/*
 * Clip naming choice, with Name coded 0 and Varid coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ClipName
    {
        Name = 0,
        Varid = 1
    }
}
