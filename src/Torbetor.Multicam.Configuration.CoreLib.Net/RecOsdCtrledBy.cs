/*
 * The same Primary and Secondary pair, used for record OSD control as its own type.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RecOsdCtrledBy
	{
		Primary,
		Secondary
	}
}
