/*
 * Four mode choices: None at 0, then Live, Zoom and Protocol.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EpsioMode
    {
        None = 0,
        Live = 1,
        Zoom = 2,
        Protocol = 3
    }
}
