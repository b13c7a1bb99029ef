/*
 * The same Primary and Secondary pair, used for play OSD control as its own type.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PlayOsdCtrledBy
	{
		Primary,
		Secondary
	}
}
