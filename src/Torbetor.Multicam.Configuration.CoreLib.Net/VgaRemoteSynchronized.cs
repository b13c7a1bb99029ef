/*
 * Off (0), On (1) or Srv (2), with Off as the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VgaRemoteSynchronized
	{
		Off,
		On,
		Srv
	}
}
