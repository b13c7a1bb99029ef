/*
 * Creates a configuration service client for a given target IP address.
 */
using System.Net;

namespace Torbetor.Multicam.Configuration.Protocol
{
    public interface IConfigurationServiceClientFactory
    {
        IConfigurationServiceClient CreateConfigurationServiceClient(IPAddress target);
    }
}
