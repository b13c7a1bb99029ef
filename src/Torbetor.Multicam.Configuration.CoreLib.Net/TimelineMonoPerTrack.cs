/*
 * Track counts are coded 1 to 6 by position, so _62 equals 6.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TimelineMonoPerTrack
	{
		_1 = 1,
		_2,
		_4,
		_8,
		_26,
		_62
	}
}
