/*
 * HD outputs are numbered 1 to 3, so a default value of 0 names no member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsHdOutput
	{
		_720p = 1,
		_1080i,
		_1080p
	}
}
