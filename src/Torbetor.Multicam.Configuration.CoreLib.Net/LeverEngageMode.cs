/*
 * Two lever engage modes: CurrentSpeed is 0 and Direct is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum LeverEngageMode
	{
		CurrentSpeed,
		Direct
	}
}
