/*
 * Sdti is 0, Gbe is 1, and SdtiGbe is 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PushTarget
	{
		Sdti,
		Gbe,
		SdtiGbe
	}
}
