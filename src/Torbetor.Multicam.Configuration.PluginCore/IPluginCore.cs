/*
 * Declares the contract a multicam configuration plugin exposes to its host. Through it the host
 * reads and writes parameters by string ID, checks and applies a configuration, and copies,
 * pastes, imports or exports it. It also switches between online and offline modes and between
 * basic and advanced views. State changes reach subscribers through events, two of whose handler
 * delegates are declared at the end. The interface extends IDisposable, so whoever owns an
 * implementation disposes it.
 */
namespace Torbetor.Multicam.Configuration.PluginCore
{
    using System;
    using System.Collections.ObjectModel;
    using System.Net;
    using Torbetor.Multicam.Configuration.CoreLib.Net;
    using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
    using Torbetor.Multicam.Configuration.PluginCore.Events;
    using Torbetor.Multicam.Configuration.Protocol;
    using Truck.Configuration.IPlugin;
    using Truck.Configuration.Plugin.Events;

    public interface IPluginCore : IDisposable
    {
        event ConfigurationChangedEventHandler ConfigurationChanged;
        event SwitchedToAdvancedViewEventHandler SwitchedToAdvancedView;
        event SwitchedToBasicEventHandler SwitchedToBasicView;
        event TargetedConfigurationLineChangedEventHandler TargetedConfigurationLineChanged;
        event PendingClearVideoDisksOperationChangedEventHandler PendingClearVideoDisksOperationChanged;
        event RuningXTServerApplicationChangedEventHandler RunningApplicationChanged;
        event EventHandler<bool> PluginSynchronized;
        event EventHandler<bool> PluginConnectionStatusChanged;
        event EventHandler<bool> ServerConfigurationLocked;
        event EventHandler<int> LoadedServerConfigurationLineChanged;

        ConfigurationServiceClientDataProxy ConfigurationServiceClientDataProxy { get; }

        IConfiguration Configuration { get; }

        XTServerApplicationState RunningApplication { get; }

        ClearVideoDisksOperation PendingClearVideoDisksOperation { get; }

        bool ApplyTriggersApplicationStart { get; set; }

        void ApplyConfiguration(bool restartIfNeeded);

        /// <summary>
        /// Overload that also takes an IProgress sink, so the caller can receive
        /// ConfigurationApplyProgressState reports while the apply runs.
        /// </summary>
        void ApplyConfiguration(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress);

        /// <summary>
        /// The result is the bool. C# makes an implementation assign errorMessage on every return
        /// path, so callers receive a value whether the check passes or fails.
        /// </summary>
        bool CheckConfiguration(out string errorMessage);

        bool IsConfigurationModified();

        bool IsPluginModified();

        Parameter GetParameterMetadata(string parameterID);

        /// <summary>
        /// The caller chooses T. Parameters are addressed by the same ID string used by
        /// GetParameterMetadata and GetEnumParameterValueText.
        /// </summary>
        T GetParameterValue<T>(string parameterID);

        string GetEnumParameterValueText(string parameterID);

        void SetParameterValue<T>(string parameterID, T parameterValue);

        void RefreshConfiguration();

        void SetConfiguration(TruckConfiguration truckConfiguration);

        void SetConfigurationLineNumber(int configLine);

        string[] GetConfigurationLineNames();

        void CopyConfig();

        /// <summary>
        /// The options are strings, the same element type that GetPasteOptions returns in a
        /// read-only collection.
        /// </summary>
        void PasteConfig(System.Collections.Generic.IEnumerable<string> pasteOptions);

        ReadOnlyCollection<string> GetPasteOptions();

        void ExportConfigFile(string filePath);

        void ImportConfigFile(string filePath, bool importInfrastructureParameters);

        string GetProductType();

        Version GetProductVersion();

        bool HasAdvancedView();

        void SwitchToOnlineMode(IPAddress ipAddress);

        /// <summary>
        /// Overload without an address. The other overload takes an explicit IPAddress, and
        /// IsOnline reports the current mode.
        /// </summary>
        void SwitchToOnlineMode();

        void SwitchToOfflineMode();

        bool IsOnline();

        void SwitchToBasicView();

        void SwitchToAdvancedView();

        void SetClearVideoDisksOperation(ClearVideoDisksOperation operation);

        void StartMulticam();

        /// <summary>
        /// Custom commands come from two sources, the plugin and the setup, and either kind is
        /// passed to ExecuteCustomCommand.
        /// </summary>
        ReadOnlyCollection<CustomCommand> GetPluginCustomCommands();

        ReadOnlyCollection<CustomCommand> GetSetupCustomCommands();

        void ExecuteCustomCommand(CustomCommand customCommand);
    }
}

namespace Torbetor.Multicam.Configuration.PluginCore.Events
{
    /// <summary>
    /// Uses the standard sender-plus-arguments event signature, as does the delegate below.
    /// </summary>
    public delegate void TargetedConfigurationLineChangedEventHandler(object sender, TargetedConfigurationLineChangedEventArgs e);

    public delegate void PendingClearVideoDisksOperationChangedEventHandler(object sender, PendingClearVideoDisksOperationChangedEventArgs e);
}
