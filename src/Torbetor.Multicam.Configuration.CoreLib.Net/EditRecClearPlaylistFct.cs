/*
 * EditRec playlist clearing choice, with Edl coded 0 and EdlClips coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecClearPlaylistFct
    {
        Edl = 0,
        EdlClips = 1
    }
}
