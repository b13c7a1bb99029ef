/*
 * Has the same Sd, Hd and _3g members and values as MonitoringJ3, but is a separate type.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum MonitoringJ4
	{
		Sd,
		Hd,
		_3g
	}
}
