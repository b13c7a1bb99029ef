/*
 * Three output choices coded 0 to 2, with Pgm last.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AuxclipOutput
    {
        Prv = 0,
        Prv781516 = 1,
        Pgm = 2
    }
}
