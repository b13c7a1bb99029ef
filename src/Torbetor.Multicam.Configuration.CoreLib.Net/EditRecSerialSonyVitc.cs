/*
 * EditRec choice of EditTc, coded 0, or UserTc, coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecSerialSonyVitc
    {
        EditTc = 0,
        UserTc = 1
    }
}
