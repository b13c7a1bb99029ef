/*
 * Two choices: None is 0 and the default, and Tablet is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum Res232
	{
		None,
		Tablet
	}
}
