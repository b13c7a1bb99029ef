/*
 * Controller ports 1 to 6 coded 0 to 5, with None as -1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ControllerPortIndex
    {
        Port1 = 0,
        Port2 = 1,
        Port3 = 2,
        Port4 = 3,
        Port5 = 4,
        Port6 = 5,
        None = -1
    }
}
