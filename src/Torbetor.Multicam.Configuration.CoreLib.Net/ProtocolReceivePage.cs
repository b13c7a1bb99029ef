/*
 * Ten pages, _0 to _9, and each member's value equals its digit.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum ProtocolReceivePage
	{
		_0,
		_1,
		_2,
		_3,
		_4,
		_5,
		_6,
		_7,
		_8,
		_9
	}
}
