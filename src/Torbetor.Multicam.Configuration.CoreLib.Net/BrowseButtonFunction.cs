/*
 * Two browse button functions, Browse coded 0 and SortTc coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum BrowseButtonFunction
    {
        Browse = 0,
        SortTc = 1
    }
}
