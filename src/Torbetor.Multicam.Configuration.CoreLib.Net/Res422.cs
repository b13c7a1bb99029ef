/*
 * Eleven choices, from None (0) to DeprecatedTouchscreen (10).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum Res422
	{
		None,
		Remote,
		Sony,
		Dd35,
		Odetics,
		Vdcp,
		Avsp,
		Ipdp,
		EditRec,
		Linx,
		DeprecatedTouchscreen
	}
}
