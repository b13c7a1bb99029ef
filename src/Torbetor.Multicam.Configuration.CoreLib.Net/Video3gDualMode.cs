/*
 * Eight modes, from None (0) to Xip (7).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum Video3gDualMode
	{
		None,
		_3gLevelb2files,
		Dual2files,
		Dual,
		_3gLevelb,
		_3gLevela,
		_12g,
		Xip
	}
}
