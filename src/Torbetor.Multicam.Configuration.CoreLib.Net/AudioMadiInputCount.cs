/*
 * Two Madi input count choices: _0 is coded 0 and _128 is coded 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioMadiInputCount
    {
        _0 = 0,
        _128 = 1
    }
}
