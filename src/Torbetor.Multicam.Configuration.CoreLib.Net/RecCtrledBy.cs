/*
 * Primary (0) or Secondary (1) as the record controller.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum RecCtrledBy
	{
		Primary,
		Secondary
	}
}
