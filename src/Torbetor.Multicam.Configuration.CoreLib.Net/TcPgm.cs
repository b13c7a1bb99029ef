/*
 * Five sources, from Off (0) to Tc0 (4), with Off as the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TcPgm
	{
		Off,
		In,
		Ltc,
		User,
		Tc0
	}
}
