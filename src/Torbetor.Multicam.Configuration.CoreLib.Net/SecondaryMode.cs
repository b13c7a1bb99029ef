/*
 * Exclusive (0) or Parallel (1), matching the play and record variants.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SecondaryMode
	{
		Exclusive,
		Parallel
	}
}
