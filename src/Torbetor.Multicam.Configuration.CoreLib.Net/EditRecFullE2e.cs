/*
 * EditRec full E2e scope, with VideoAudio coded 0 and Audio coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecFullE2e
    {
        VideoAudio = 0,
        Audio = 1
    }
}
