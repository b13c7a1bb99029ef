/*
 * Three formats numbered 0 to 2, matching MonitoringJ4 member for member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum MonitoringJ3
	{
		Sd,
		Hd,
		_3g
	}
}
