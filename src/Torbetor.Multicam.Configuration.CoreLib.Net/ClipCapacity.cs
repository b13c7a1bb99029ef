/*
 * Clip capacity scope, with Global coded 0 and PerChannel coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ClipCapacity
    {
        Global = 0,
        PerChannel = 1
    }
}
