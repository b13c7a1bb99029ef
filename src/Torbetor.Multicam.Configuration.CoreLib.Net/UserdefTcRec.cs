/*
 * AtcVitc (0, the default), AtcLtc (1) or Ltc (2).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum UserdefTcRec
	{
		AtcVitc,
		AtcLtc,
		Ltc
	}
}
