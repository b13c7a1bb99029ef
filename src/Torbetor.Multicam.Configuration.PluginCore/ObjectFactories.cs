/*
 * Supplies IObjectFactories by creating one configuration factory, one configuration service
 * client factory and a system clipboard in the constructor. The setters are private, so each
 * property returns the same instance for the life of the object.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.Protocol;

namespace Torbetor.Multicam.Configuration.PluginCore
{
  public class ObjectFactories : IObjectFactories
  {
    public IConfigurationFactory ConfigurationFactory { get; private set; }
    public IConfigurationServiceClientFactory ConfigurationServiceClientFactory { get; private set; }
    public IClipboard Clipboard { get; private set; }

    public ObjectFactories()
    {
      ConfigurationFactory              = new ConfigurationFactory();
      ConfigurationServiceClientFactory = new ConfigurationServiceClientFactory();
      Clipboard                         = new SystemClipboard();
    }
  }
}
