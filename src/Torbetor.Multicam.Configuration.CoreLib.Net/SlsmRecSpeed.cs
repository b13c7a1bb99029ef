/*
 * Seven speeds coded 0 to 6, so _16x equals 6, not 16.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SlsmRecSpeed
	{
		_2x,
		_3x,
		_4x,
		_6x,
		_8x,
		_10x,
		_16x
	}
}
