/*
 * Exclusive (0) or Parallel (1), with the same layout as SecondaryMode.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PlaySecondaryMode
	{
		Exclusive,
		Parallel
	}
}
