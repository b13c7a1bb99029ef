/*
 * Conditional is 0, which makes it the default, and Always is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum LoadPlaylistMode
	{
		Conditional,
		Always
	}
}
