/*
 * Three EditRec InsertTcSdi choices, coded 0 to 2 with EditRec first.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecInsertTcSdi
    {
        EditRec = 0,
        Ltc = 1,
        UserTc = 2
    }
}
