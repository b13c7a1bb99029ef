/*
 * _2SampleInterleave (0, the default) or SquareDivision (1).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum UhdFormat
	{
		_2SampleInterleave,
		SquareDivision
	}
}
