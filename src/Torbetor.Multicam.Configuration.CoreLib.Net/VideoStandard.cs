/*
 * Pal (0, the default), Ntsc (1) or Ntscj (2).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum VideoStandard
	{
		Pal,
		Ntsc,
		Ntscj
	}
}
