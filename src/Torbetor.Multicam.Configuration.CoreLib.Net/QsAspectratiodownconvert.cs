/*
 * Three downconvert ratios numbered 1 to 3, so a default value of 0 matches none.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum QsAspectratiodownconvert
	{
		_169Anamorphic = 1,
		_43Crop,
		_43LetterBox
	}
}
