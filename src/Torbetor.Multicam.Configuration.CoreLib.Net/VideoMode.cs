/*
 * Five modes, from Sd (0) to Uhdtv4k (4).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VideoMode
	{
		Sd,
		_720p,
		_1080i,
		_1080p,
		Uhdtv4k
	}
}
