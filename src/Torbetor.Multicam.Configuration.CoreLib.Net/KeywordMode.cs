/*
 * Two keyword modes: List is 0 and Value is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum KeywordMode
	{
		List,
		Value
	}
}
