/*
 * EditRec on-stop choice, with Pb coded 0 and Ee coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecE2eOnstop
    {
        Pb = 0,
        Ee = 1
    }
}
