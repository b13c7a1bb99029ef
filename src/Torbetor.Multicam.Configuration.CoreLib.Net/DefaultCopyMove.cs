/*
 * Default copy/move choice, with Sdti coded 0 and Gbe coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum DefaultCopyMove
    {
        Sdti = 0,
        Gbe = 1
    }
}
