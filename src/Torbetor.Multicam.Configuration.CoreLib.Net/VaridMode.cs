/*
 * Global (0, the default) or Local (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VaridMode
	{
		Global,
		Local
	}
}
