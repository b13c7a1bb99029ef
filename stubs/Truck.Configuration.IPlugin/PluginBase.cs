// Stand-in for the host program's plug-in API: the base class that the host loads plug-ins through.
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows;
using Truck.Configuration.IPlugin.InterProductRules;
using Truck.Configuration.Plugin.Events;

namespace Truck.Configuration.IPlugin
{
    /// <summary>
    /// What the host asks of a product plug-in: its panel, its configuration and the server it configures.
    /// </summary>
    public abstract class PluginBase : IDisposable
    {
        public abstract bool IsBusy { get; }
        public abstract ITruckSetupGateway TruckSetupGateway { get; set; }

        public abstract event ConfigurationChangedEventHandler ConfigurationChanged;
        public abstract event SwitchedToAdvancedViewEventHandler SwitchedToAdvancedView;
        public abstract event SwitchedToBasicEventHandler SwitchedToBasicView;
        public abstract event PluginIsBusyEventHandler PluginIsBusy;
        public abstract event PluginIsReadyEventHandler PluginIsReady;

        public abstract void Dispose();

        public abstract void ApplyConfiguration(bool restartIfNeeded);
        public abstract void ApplyConfiguration(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress);
        public abstract bool CheckConfiguration(out string errorMessage);
        public abstract void CopyConfig();
        public abstract void PasteConfig(Collection<string> pasteOptions);
        public abstract bool CanCopyPaste();
        public abstract Collection<string> GetPasteOptions();
        public abstract void ExportConfigFile(string filePath);
        public abstract void ImportConfigFile(string filePath, bool importInfrastructureParameters);
        public abstract FrameworkElement GetConfigurationPanel();
        public abstract byte[] GetProductIcon();
        public abstract byte[] GetFileIcon();
        public abstract string GetProductType();
        public abstract Version GetProductVersion();
        public abstract bool HasAdvancedView();
        public abstract bool IsConfigurationModified();
        public abstract void RefreshConfiguration();
        public abstract void SetConfiguration(FirstLevelConfiguration truckConfiguration);
        public abstract string GetParameterValue(string parameterID);
        public abstract void SetParameterValue(string parameterId, string parameterValue);
        public abstract string GetFirstLevelParameterValuesFile();
        public abstract void SwitchToOnlineMode(IPAddress ipAddress, IPAddress subNetMask);
        public abstract void SwitchToOfflineMode();
        public abstract int GetHeartBeatCount();
        public abstract int GetRequiredGbeConnectionsPerXTServer(string connectionType);
        public abstract int GetRequiredGbeConnectionsPerXTServerRecorder(string connectionType);
        public abstract ReadOnlyCollection<RequiredValue> GetRequiredValues();
        public abstract ReadOnlyDictionary<string, string> GetUniqueValuePairs();
        public abstract ReadOnlyCollection<string> GetUniqueValues();
        public abstract bool MustAccessAllNetworks();
        public abstract void ExecuteCustomCommand(CustomCommand customCommand);
        public abstract ReadOnlyCollection<CustomCommand> GetPluginCustomCommands();
        public abstract ReadOnlyCollection<CustomCommand> GetSetupCustomCommands();
        public abstract string GetUserFriendlyParameterName(string parameterID);
        public abstract void OnConfigurationPanelHidden();
        public abstract void OnConfigurationPanelVisible();
    }
}
