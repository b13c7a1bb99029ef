/*
 * Auto (0, the default) or Manual (1) for audio swapping.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SwapAudioMode
	{
		Auto,
		Manual
	}
}
