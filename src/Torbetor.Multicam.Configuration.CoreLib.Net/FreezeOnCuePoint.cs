/*
 * Freeze-on-cue-point scope: Disabled at 0, then clips and trains together, clips alone or trains
 * alone.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum FreezeOnCuePoint
    {
        Disabled = 0,
        ClipsAndTrains = 1,
        Clips = 2,
        Trains = 3
    }
}
