/*
 * Eight channel pairs, from _12 at 0 to _1516 at 7.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsAudiomonitoringleftright
	{
		_12,
		_34,
		_56,
		_78,
		_910,
		_1112,
		_1314,
		_1516
	}
}
