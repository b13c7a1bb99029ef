/*
 * Tlo (0, the default) or Tle (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum Tle2aGpiOut
	{
		Tlo,
		Tle
	}
}
