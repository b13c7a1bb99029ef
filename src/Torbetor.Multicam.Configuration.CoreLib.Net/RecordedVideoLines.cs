/*
 * Line counts are coded 1 to 6 by position rather than by their numbers, so _608 equals 6.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RecordedVideoLines
	{
		_480 = 1,
		_496,
		_512,
		_576,
		_592,
		_608
	}
}
