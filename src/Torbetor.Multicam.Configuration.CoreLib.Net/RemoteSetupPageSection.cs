/*
 * Sections _1 to _7 start at 1, so each value equals its digit.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RemoteSetupPageSection
	{
		_1 = 1,
		_2,
		_3,
		_4,
		_5,
		_6,
		_7
	}
}
