/*
 * Player audio types for output 2, with NotUsed at 0 as in the other outputs.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioPlayerTypeOut2
    {
        NotUsed = 0,
        Digital = 1,
        DigitalDolby = 2
    }
}
