/*
 * Four parameter states, from Editable (0, the default) to Hidden (3).
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
	public enum StateType
	{
		Editable,
		ReadOnly,
		Disabled,
		Hidden
	}
}
