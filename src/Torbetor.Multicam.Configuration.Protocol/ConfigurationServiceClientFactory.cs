/*
 * Creates a ConfigurationServiceClient bound to the given IP address and returns it through the
 * IConfigurationServiceClient interface.
 */
using System.Net;

namespace Torbetor.Multicam.Configuration.Protocol
{
    public class ConfigurationServiceClientFactory : IConfigurationServiceClientFactory
    {
        public IConfigurationServiceClient CreateConfigurationServiceClient(IPAddress target)
        {
            return new ConfigurationServiceClient(target);
        }
    }
}
