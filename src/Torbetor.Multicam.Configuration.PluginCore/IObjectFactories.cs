/*
 * Bundles a configuration factory, a configuration service client factory and a clipboard behind
 * one interface so all three can be passed together.
 */
namespace Torbetor.Multicam.Configuration.PluginCore
{
    using Torbetor.Multicam.Configuration.CoreLib.Net;
    using Torbetor.Multicam.Configuration.Protocol;

    public interface IObjectFactories
    {
        IConfigurationFactory ConfigurationFactory { get; }

        IConfigurationServiceClientFactory ConfigurationServiceClientFactory { get; }

        IClipboard Clipboard { get; }
    }
}
