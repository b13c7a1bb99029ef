/*
 * Two clip info choices: LsmId is 0 and NameVarid is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum IpdOsdClipInfo
	{
		LsmId,
		NameVarid
	}
}
