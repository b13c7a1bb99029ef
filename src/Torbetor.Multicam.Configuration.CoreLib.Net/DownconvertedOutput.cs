/*
 * Downconverted output format, with Hd coded 0 and Sd coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum DownconvertedOutput
    {
        Hd = 0,
        Sd = 1
    }
}
