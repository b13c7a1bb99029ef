/*
 * NotDefined is 0, and LowState to HighPulse follow as 1 to 4.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum TypeGpiOut
	{
		NotDefined,
		LowState,
		LowPulse,
		HighState,
		HighPulse
	}
}
