/*
 * Primary (0) or Secondary (1) as the play controller.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PlayCtrledBy
	{
		Primary,
		Secondary
	}
}
