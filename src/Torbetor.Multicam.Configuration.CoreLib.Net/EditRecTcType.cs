/*
 * EditRec timecode kind, with DropFrame coded 0 and NonDropFrame coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecTcType
    {
        DropFrame = 0,
        NonDropFrame = 1
    }
}
