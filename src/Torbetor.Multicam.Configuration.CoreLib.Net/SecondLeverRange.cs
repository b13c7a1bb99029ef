/*
 * Five lever ranges, from _100100 at 0 to _400400 at 4.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum SecondLeverRange
	{
		_100100,
		_0200,
		_200200,
		_0400,
		_400400
	}
}
