/*
 * Four default tool choices, coded 0 to 3 with Offside first.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EpsioDefaultTool
    {
        Offside = 0,
        Arrow = 1,
        Circle = 2,
        Graphics = 3
    }
}
