/*
 * NotDefined is 0, and _1 to _6 hold the values 1 to 6, matching their names.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum PortGpiIn
	{
		NotDefined,
		_1,
		_2,
		_3,
		_4,
		_5,
		_6
	}
}
