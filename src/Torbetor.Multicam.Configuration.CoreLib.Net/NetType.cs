/*
 * Three network settings, with Off as 0 and therefore the default.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum NetType
	{
		Off,
		NoRelay1485,
		NoRelay2970
	}
}
