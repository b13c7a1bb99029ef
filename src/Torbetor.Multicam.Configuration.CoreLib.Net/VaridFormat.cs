/*
 * Ascii (0, the default) or Binary (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VaridFormat
	{
		Ascii,
		Binary
	}
}
