/*
 * Each value equals its digits, 8 and 32, so a default value of 0 names neither member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VaridSize
	{
		_8 = 8,
		_32 = 32
	}
}
