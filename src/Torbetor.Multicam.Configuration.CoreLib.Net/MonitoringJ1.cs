/*
 * Two J1 monitoring outputs: Cvbs is 0 and Sdi is 1.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum MonitoringJ1
	{
		Cvbs,
		Sdi
	}
}
