/*
 * GPI output functions, with NotDefined at 0 and Replace at 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum FunctionGpiOut
    {
        NotDefined = 0,
        Replace = 1
    }
}
