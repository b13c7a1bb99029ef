/*
 * Intra (0, the default) or IntraLonggop (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TargetCodec
	{
		Intra,
		IntraLonggop
	}
}
