/*
 * Control choices coded 0 to 12, with None at 0. The Fk and Mix variants directly follow their
 * base names.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum Ctrl
    {
        None = 0,
        Remote = 1,
        Avsp = 2,
        Linx = 3,
        Ipdp = 4,
        Sony = 5,
        Dd35 = 6,
        Odetics = 7,
        OdeticsFk = 8,
        Vdcp = 9,
        VdcpFk = 10,
        VdcpMix = 11, 
        EditRec = 12
    }
}
