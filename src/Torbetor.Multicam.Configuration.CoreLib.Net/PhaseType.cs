/*
 * Phase types are numbered from 1, so a default value of 0 matches no member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PhaseType
	{
		BlackBurst = 1,
		TriLevel
	}
}
