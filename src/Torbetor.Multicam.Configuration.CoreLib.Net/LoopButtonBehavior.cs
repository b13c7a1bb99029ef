/*
 * Four loop button behaviors numbered 0 to 3, so Disabled is the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum LoopButtonBehavior
	{
		Disabled,
		InternalLoop,
		LoopClip,
		LoopClipBounce
	}
}
