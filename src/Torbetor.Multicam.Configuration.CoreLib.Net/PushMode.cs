/*
 * Short (0, the default) or Long (1) push mode.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PushMode
	{
		Short,
		Long
	}
}
