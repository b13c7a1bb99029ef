/*
 * Player audio types for output 3, which are only NotUsed or Analog.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioPlayerTypeOut3
    {
        NotUsed = 0,
        Analog = 1
    }
}
