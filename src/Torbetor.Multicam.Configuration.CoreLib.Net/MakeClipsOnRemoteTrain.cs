/*
 * Selects CtrledCams (0) or AllCams (1) for clips made on a remote train.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum MakeClipsOnRemoteTrain
	{
		CtrledCams,
		AllCams
	}
}
