/*
 * PlayThrough (0, the default) or Freeze (1) for record train out.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RecordTrainOut
	{
		PlayThrough,
		Freeze
	}
}
