/*
 * Declares a single-method contract for reading text from a clipboard.
 */
namespace Torbetor.Multicam.Configuration.PluginCore
{
    public interface IClipboard
    {
        string GetText();
    }
}
