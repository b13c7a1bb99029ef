/*
 * Player audio type choices for output 1, with NotUsed at 0.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioPlayerTypeOut1
    {
        NotUsed = 0,
        Embedded = 1,
        EmbeddedDolby = 2
    }
}
