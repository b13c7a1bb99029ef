/*
 * Sets the playlist insertion position: Before is 0 and After is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum InsertInPlaylistMode
	{
		Before,
		After
	}
}
