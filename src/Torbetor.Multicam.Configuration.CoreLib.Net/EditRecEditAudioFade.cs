/*
 * EditRec audio fade choices Off, Vfade and Mix, coded 0 to 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum EditRecEditAudioFade
    {
        Off = 0,
        Vfade = 1,
        Mix = 2
    }
}
