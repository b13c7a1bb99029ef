/*
 * Cue point mode, with Playback coded 0 and Live coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum CuePointMode
    {
        Playback = 0,
        Live = 1
    }
}
