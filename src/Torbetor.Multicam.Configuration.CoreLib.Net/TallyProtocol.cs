/*
 * Off (0, the default) or Tsl5 (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TallyProtocol
	{
		Off,
		Tsl5
	}
}
