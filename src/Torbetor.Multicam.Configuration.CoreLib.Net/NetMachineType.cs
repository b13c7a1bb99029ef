/*
 * Machine roles are numbered from 1, so a default value of 0 names no member.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public enum NetMachineType
	{
		Client = 1,
		Server,
		Master
	}
}
