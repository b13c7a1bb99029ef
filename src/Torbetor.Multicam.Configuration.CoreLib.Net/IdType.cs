/*
 * Two identifier kinds: Lsm is 0 and Umid is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum IdType
	{
		Lsm,
		Umid
	}
}
