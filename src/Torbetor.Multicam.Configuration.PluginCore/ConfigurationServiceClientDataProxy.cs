/*
 * Takes a read-only snapshot of the plugin core's configuration service client: its target
 * address, targeted configuration line, session ID and configuration URI. These are read once when
 * the proxy is built, and the proxy never reads the client again.
 */
using System;
using System.Net;

using Torbetor.Multicam.Configuration.Protocol;

namespace Torbetor.Multicam.Configuration.PluginCore
{
  public class ConfigurationServiceClientDataProxy
  {
    internal ConfigurationServiceClientDataProxy(PluginCore pluginCore)
    {
      // With no client, every property keeps its default: null for the address, session ID and
      // URI, and zero for the line.
      if(pluginCore.ConfigurationServiceClient != null)
      {
        IPAddress = pluginCore.ConfigurationServiceClient.Target;
        ConfigurationLine = pluginCore.ConfigurationServiceClient.TargetedConfigurationLine;
        SessionID = pluginCore.ConfigurationServiceClient.SessionID;
        ConfigurationUri = pluginCore.ConfigurationServiceClient.ConfigurationUri;
      }
    }

    public IPAddress IPAddress { get; private set; }
    public int ConfigurationLine { get; private set; }
    public string SessionID { get; private set; }
    public Uri ConfigurationUri { get; private set; }
  }
}
