/*
 * Graphics element whose colour is set: Cursor, WipeSplit or Target.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GraphicsToSetColour
    {
        Cursor = 0,
        WipeSplit = 1,
        Target = 2
    }
}
