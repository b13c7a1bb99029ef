/*
 * Six grid layouts numbered 1 to 6 in order, so _21 equals 6.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsGridlayout
	{
		_22 = 1,
		_33,
		_42,
		_332,
		_1,
		_21
	}
}
