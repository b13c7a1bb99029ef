/*
 * Defines a disposable client bound to one target IP address that commits, refreshes and caches
 * configurations, queries server information, line names and option codes, and exposes connection
 * status and the running server application. It raises events when the running application, the
 * configuration lock state or the loaded configuration line changes.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using System;
using System.Net;

namespace Torbetor.Multicam.Configuration.Protocol
{
    public interface IConfigurationServiceClient : IDisposable
    {
        IPAddress Target { get; }
        /// <summary>
        /// Settable, unlike LoadedConfigurationLine, which is read-only and has its own change
        /// event.
        /// </summary>
        int TargetedConfigurationLine { get; set; }
        int LoadedConfigurationLine { get; }
        Uri ConfigurationUri { get; }
        String SessionID { get; }
        XTServerApplicationState RunningApplication { get; set; }


        ConfigurationServiceConnectionStatus ConnectionStatus { get; }

        event RuningXTServerApplicationChangedEventHandler RunningApplicationChanged;
        event EventHandler<bool> ConfigurationLockedChanged;
        event EventHandler<int> LoadedConfigurationLineChanged;

        void CommitConfiguration(IConfiguration config, bool restartIfNeeded);
        void RefreshConfiguration(IConfiguration config);
        void RefreshReferenceConfiguration(IConfiguration config);
        String GetHardwareConfigurationFile();
        String[] GetConfigurationLineNames();
        XTServerInfos GetXTServerInfos();
        String GetSerializedHardware();
        OptionCodes GetGrantedOptionCodes();

        void SetClearVideoDisksOperation(ClearVideoDisksOperation clearClipsMode);
        void StartMulticam();

        void SwitchToBasicMode(IConfiguration config);
        void SwitchToAdvancedMode(IConfiguration config);

        /// <summary>
        /// This and RefreshWorkConfigurationFromCache move a configuration to and from a cache, as
        /// calls separate from CommitConfiguration and RefreshConfiguration.
        /// </summary>
        void CommitLocalConfigurationToCache(IConfiguration config);
        void RefreshWorkConfigurationFromCache(IConfiguration config);
    }
}
