/*
 * Seven EditRec display combinations of Tc, Status and Name, coded 0 to 6.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecDisplaySel
    {
        Tc = 0,
        TcStatus = 1,
        TcStatusName = 2,
        TcName = 3,
        Status = 4,
        StatusName = 5,
        Name = 6
    }
}
