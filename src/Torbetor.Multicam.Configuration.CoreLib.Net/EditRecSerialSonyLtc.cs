/*
 * Only EditTc, coded 0, is defined for this EditRec setting.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecSerialSonyLtc
    {
        EditTc = 0
    }
}
