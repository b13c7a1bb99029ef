/*
 * Exclusive (0) or Parallel (1), with the same layout as PlaySecondaryMode.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RecSecondaryMode
	{
		Exclusive,
		Parallel
	}
}
