/*
 * Alternate (0, the default) or Identical (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SlsmRecParity
	{
		Alternate,
		Identical
	}
}
