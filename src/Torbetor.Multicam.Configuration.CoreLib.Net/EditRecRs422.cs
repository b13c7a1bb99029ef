/*
 * EditRec Rs422 setting: Off at 0, otherwise a number 1 to 6 equal to its code.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecRs422
    {
        Off = 0,
        _1 = 1,
        _2 = 2,
        _3 = 3,
        _4 = 4,
        _5 = 5,
        _6 = 6
    }
}
