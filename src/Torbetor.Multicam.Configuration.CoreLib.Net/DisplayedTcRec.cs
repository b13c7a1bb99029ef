/*
 * Only Ltc, coded 0, is defined, so any other stored code fails enum validation.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum DisplayedTcRec
    {
        Ltc = 0
    }
}
