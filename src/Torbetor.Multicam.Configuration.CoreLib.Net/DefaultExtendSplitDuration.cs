/*
 * Default for extend/split duration: three cut positions or Ask, coded 0 to 3.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum DefaultExtendSplitDuration
    {
        CenterCut = 0,
        EndCut = 1,
        StartCut = 2,
        Ask = 3
    }
}
