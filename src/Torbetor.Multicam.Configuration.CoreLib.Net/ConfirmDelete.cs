/*
 * Delete confirmation choices: off, clips, playlists, or both, coded 0 to 3.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ConfirmDelete
    {
        Off = 0,
        Clips = 1,
        Playlists = 2,
        ClipAndPlaylists = 3
    }
}
