/*
 * Factory contract with one parameterless call that returns an IConfiguration.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net.Native;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public interface IConfigurationFactory
	{
		IConfiguration CreateConfiguration();
	}
}
