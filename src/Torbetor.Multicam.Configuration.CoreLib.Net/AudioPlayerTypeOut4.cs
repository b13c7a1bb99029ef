/*
 * Player audio types for output 4: NotUsed at 0, then two Madi choices.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioPlayerTypeOut4
    {
        NotUsed = 0,
        Madi = 1,
        MadiDolby = 2
    }
}
