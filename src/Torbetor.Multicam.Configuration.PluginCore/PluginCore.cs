/*
 * Adapts an IConfiguration model and a configuration service client into the IPluginCore
 * interface. Each public operation takes _syncRoot and, where a server is needed, checks the
 * online state. It then delegates to the model or the client and turns library exceptions into the
 * plugin's own exception types. The plugin is offline while _configServiceClient is null:
 * SwitchToOnlineMode creates the client and loads hardware, option codes, server metadata and the
 * reference configuration, and SwitchToOfflineMode disposes it. Edits stay in _config until
 * ApplyConfiguration validates, commits, refreshes and possibly starts the server application. In
 * advanced mode, _config is pulled from the client's cache before check, copy and export, and
 * pushed back after paste and import.
 */
namespace Torbetor.Multicam.Configuration.PluginCore {
    using NLog;
    using Torbetor.Multicam.Configuration.CoreLib.Net;
    using Torbetor.Multicam.Configuration.Protocol;
    using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
    using Torbetor.Multicam.Configuration.PluginCore.Events;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Threading;
    using Truck.Configuration.Plugin.Events;
    using Truck.Configuration.IPlugin;
    using IPlugin = Truck.Configuration.IPlugin;
    using Parameter = CoreLib.Net.Parameters.Parameter;

    /// <summary>
    /// Public members lock _syncRoot and call a private ...Impl twin; code that already holds the
    /// lock calls the Impl methods directly, and where a public method is called from inside the
    /// lock the Monitor is simply re-entered by the same thread.
    /// </summary>
    public class PluginCore : IPluginCore, IDisposable
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved against the assembly's directory by BuildRelativePath and loaded in the
        /// constructor, giving a hardware description to work with before any server supplies its
        /// own.
        /// </summary>
        internal static readonly string _defaultHardwareFile =
            @"Resources\DefaultHardwareConfiguration.lin";

        /// <summary>
        /// Forwarded to SwitchedToAdvancedView subscribers inside SwitchedToAdvancedViewEventArgs;
        /// nothing else here reads these sizes.
        /// </summary>
        private const int _advancedViewWidth = 1000;
        private const int _advancedViewHeight = 200;

        /// <summary>
        /// Every event starts with an empty delegate, so raising it or calling GetInvocationList
        /// never meets null; ConfigurationChanged, SwitchedToAdvancedView and SwitchedToBasicView
        /// are fanned out with BeginInvoke, the rest run synchronously on the calling thread.
        /// </summary>
        public event ConfigurationChangedEventHandler ConfigurationChanged = delegate { };
        public event SwitchedToAdvancedViewEventHandler SwitchedToAdvancedView = delegate{ };
        public event SwitchedToBasicEventHandler SwitchedToBasicView = delegate{ };
        public event TargetedConfigurationLineChangedEventHandler TargetedConfigurationLineChanged = delegate{};
        public event PendingClearVideoDisksOperationChangedEventHandler PendingClearVideoDisksOperationChanged = delegate{};
        public event RuningXTServerApplicationChangedEventHandler RunningApplicationChanged = delegate {};
        /// <summary>
        /// Raised with true after a successful server read or mode switch and with false when one
        /// fails; SwitchToOfflineModeImpl also raises true.
        /// </summary>
        public event EventHandler<bool> PluginSynchronized = delegate { };
        public event EventHandler<bool> PluginConnectionStatusChanged = delegate { };
        public event EventHandler<bool> ServerConfigurationLocked = delegate { };
        public event EventHandler<int> LoadedServerConfigurationLineChanged = delegate { };

        public IConfiguration Configuration
        {
            get{ return _config; }
        }

        public ConfigurationServiceClientDataProxy ConfigurationServiceClientDataProxy
        {
            get
            {
                // Only the online check runs under the lock; a new proxy wrapping this core is
                // built on every get.
                lock(_syncRoot)
                {
                    if (!IsOnline())
                    {
                        throw new PluginException("Can't retrieve configuration service client data when Plug-In is offline.");
                    }

                	return new ConfigurationServiceClientDataProxy(this);
                }
            }
        }

        public XTServerApplicationState RunningApplication
        {
            get
            {
                // Offline, the core reports Multicam, so IsPluginModified does not count an
                // offline core as running another application.
                if (_configServiceClient == null)
                {
                    return XTServerApplicationState.Multicam;
                }

                return _configServiceClient.RunningApplication;
            }
        }

        internal IConfigurationServiceClient ConfigurationServiceClient
        {
            get{ return _configServiceClient; }
        }

        public ClearVideoDisksOperation PendingClearVideoDisksOperation
        {
            get{ return _pendingClearVideoDisksOperation; }
            // Assigning here stores the value only; unlike SetPendingClearVideoDisksOperation it
            // raises no events.
            internal set{ _pendingClearVideoDisksOperation = value; }
        }
  
        /// <summary>
        /// Set to true in the constructor; while true and the server runs Mulsetup, an apply ends
        /// by starting the application.
        /// </summary>
        public bool ApplyTriggersApplicationStart { get; set; }

        public PluginCore(IObjectFactories objectFactories)
        {
            _objectFactories = objectFactories;
            // Runs before the configuration object is created; InitializeHardwareFromServer later
            // replaces this default description with the server's through the same static call.
            CreateHardware(BuildRelativePath(_defaultHardwareFile), "");

            _config = _objectFactories.ConfigurationFactory.CreateConfiguration();
            _logger.Info("Plug-in version: {0}", _config.GetVersion().ToString(3));
            // Both model events funnel into NotifyConfigurationChanged, so single parameter edits
            // also reach ConfigurationChanged subscribers.
            _config.ConfigurationChanged += OnConfigurationChanged;
            _config.ParameterChanged += OnConfigurationChanged;
            // CustomCommands is given the same _config instance that this class edits and
            // refreshes.
            _customCommands = new CustomCommands(_config);
            ApplyTriggersApplicationStart = true;
        }

        ~PluginCore()
        {
            // Finalizer path: disposing is false, so managed objects are left alone and only the
            // disposed flag is set.
            Dispose(false);
        }
        
        private void CreateHardware(string hardwareFile, string serializedHardware)
        {
            // The hardware description is held by DeviceHardware rather than by a field of this
            // instance.
            DeviceHardware.CreateHardware(hardwareFile, serializedHardware);
        }

        private void OnConfigurationChanged(object sender, EventArgs args)
        {
            NotifyConfigurationChanged();
        }

        private void OnConfigServiceClientRunningApplicationChanged(
            object sender, 
            RunningXTServerApplicationChangedEventArgs e)
        {
            // The running application feeds RunningApplication, IsPluginModified and the restart
            // decisions, so configuration listeners are told as well.
            RunningApplicationChanged(sender, e);
            NotifyConfigurationChanged();
        }

        private void OnServerConfigurationLockedChanged(object sender, bool e)
        {
            // Cached so ApplyConfigurationImpl can refuse to apply while the server reports its
            // configuration as locked.
            _isConfigurationLocked = e;
            ServerConfigurationLocked(sender, e);
        }

        private void OnLoadedServerConfigurationLineChanged(object sender, int e)
        {
            // Stored from the client's notification and forwarded with this core, not the client,
            // as sender.
            _loadedServerConfigurationLine = e;
            LoadedServerConfigurationLineChanged(this, e);
        }

        private void OnConfigurationServiceConnectionDown()
        {
            _logger.Error("Plug-in connection is down !");
            // The client object is kept; only the connection status is reported to subscribers.
            PluginConnectionStatusChanged(this, false);
        }

        private void OnConfigurationServiceConnectionUp()
        {
            _logger.Error("Plug-in connection is up !");
            PluginConnectionStatusChanged(this, true);
        }

        public void Dispose()
        {
            // Suppressing finalization keeps the finalizer from calling Dispose(false) afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose, or the finalizer after Dispose, does nothing.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _config.ConfigurationChanged -= OnConfigurationChanged;
                _config.Dispose();
                // The client exists only while online; offline there is nothing to dispose beyond
                // the model.
                if (_configServiceClient != null)
                {
                    _configServiceClient.Dispose();
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Same as the progress overload with a null progress sink, which is handed to
        /// ConfigurationApplyProgressReporter unchanged.
        /// </summary>
        public void ApplyConfiguration(bool restartIfNeeded)
        {
            lock (_syncRoot)
            {
                ApplyConfigurationImpl(restartIfNeeded, null);
            }
        }

        public void ApplyConfiguration(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress)
        {
            lock (_syncRoot)
            {
                ApplyConfigurationImpl(restartIfNeeded, progress);
            }
        }

        /// <summary>
        /// Steps in order: online and lock checks, consistency check in basic mode only, restart
        /// guard, commit, refresh, optional application start, reset of the pending clear-disks
        /// request, return to basic view. Progress is reported at 10, 30, 70 and 90 percent; 90
        /// appears only when the application is started.
        /// </summary>
        private void ApplyConfigurationImpl(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress)
        {
            if (!IsOnline())
            {
                throw new PluginException("Cannot apply configuration when Plug-In is off-line.");
            }
            if (_isConfigurationLocked)
            {
                throw new PluginException("Cannot apply when configuration is locked.");
            }

            var progressReporter = new ConfigurationApplyProgressReporter(progress);
            // In advanced mode the consistency check is skipped entirely.
            if(!_isInAdvancedMode)
            {
                progressReporter.ReportProgress(10, "Checking configuration consistency.");
                string errorMessage;
                if (!CheckConfigurationImpl(out errorMessage))
                {
                    throw new IPlugin.InvalidConfigurationException(errorMessage);
                }
            }

            // Example: with the server running Mulsetup and ApplyTriggersApplicationStart true,
            // DoesApplyRequiresApplicationRestart returns true, so a call with restartIfNeeded
            // false throws here before anything is sent to the server.
            if (!restartIfNeeded && DoesApplyRequiresApplicationRestart())
            {
                throw new IPlugin.ApplicationRestartRequiredException();
            }

            progressReporter.ReportProgress(30, "Applying configuration to XT server.");
            var triggerApplicationStart = DoesApplyTriggerApplicationStart();
            // When the apply will start the application, the commit is sent with restart false and
            // StartMulticamImpl runs after the refresh; otherwise the caller's restartIfNeeded is
            // passed through unchanged.
            var commitRestart = triggerApplicationStart ? false : restartIfNeeded;
            CommitConfiguration(commitRestart);

            progressReporter.ReportProgress(70, "Refreshing configuration from XT server.");
            // The public RefreshConfiguration re-enters _syncRoot, already held by this thread,
            // and reloads _config from the server after the commit.
            RefreshConfiguration();
            if (triggerApplicationStart)
            {
                progressReporter.ReportProgress(90, "Starting Multicam.");
                StartMulticamImpl();
            }
            if(restartIfNeeded || triggerApplicationStart)
            {
                // Resetting to Unknown raises PendingClearVideoDisksOperationChanged and
                // ConfigurationChanged.
                SetPendingClearVideoDisksOperation(ClearVideoDisksOperation.Unknown);
            }
            // An apply made in advanced mode ends it: the core returns to basic view and notifies
            // subscribers.
            if(_isInAdvancedMode)
            {
                SwitchToBasicViewImpl();
            }
        }

        private bool DoesApplyTriggerApplicationStart()
        {
            // Offline, RunningApplication reports Multicam, so this condition is false.
            if (ApplyTriggersApplicationStart && RunningApplication == XTServerApplicationState.Mulsetup )
            {
                return true;
            }
            return false;
        }

        private bool DoesApplyRequiresApplicationRestart()
        {
            if (DoesApplyTriggerApplicationStart())
            {
                return true;
            }
            if (RunningApplication == XTServerApplicationState.Multicam && IsTargetedConfigLineDifferentFromServerConfigLine())
            {
                return true;
            }
            if (IsClearVideoDisksOperationPending())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Translates client exceptions into plugin exceptions; any exception not listed passes
        /// through unchanged. No online check is made here, so callers check IsOnline first, as
        /// ApplyConfigurationImpl does.
        /// </summary>
        private void CommitConfiguration(bool restartIfNeeded)
        {
            try
            {
                _configServiceClient.CommitConfiguration(_config, restartIfNeeded);
            }
            catch (UnableToCommitConfigurationException e)
            {
                throw new UnableToApplyConfigurationToProductException("Unable to apply configuration to TORBETOR server: " + e.Message);
            }
            catch (Protocol.ApplicationRestartRequiredException)
            {
                throw new IPlugin.ApplicationRestartRequiredException("An application restart is required to perform this operation.");
            }
            catch (ProtocolException e)
            {
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.InvalidConfigurationException e)
            {
                throw new IPlugin.InvalidConfigurationException(e.ErrorMessage);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                throw new PluginException(e.Message);
            }
        }

        /// <summary>
        /// Same exception mapping as CommitConfiguration, but the client writes _config into its
        /// cache instead of committing it; paste and import call this in advanced mode and then
        /// read the cache back.
        /// </summary>
        private void CommitLocalConfigurationToCache()
        {
            if (!IsOnline())
            {
                throw new PluginException("Can't apply configuration when Plug-In is off-line.");
            }

            try
            {
                _configServiceClient.CommitLocalConfigurationToCache(_config);
            }
            catch (UnableToCommitConfigurationException e)
            {
                throw new UnableToApplyConfigurationToProductException("Unable to apply configuration to TORBETOR server: " + e.Message);
            }
            catch (Protocol.ApplicationRestartRequiredException)
            {
                throw new IPlugin.ApplicationRestartRequiredException("An application restart is required to perform this operation.");
            }
            catch (ProtocolException e)
            {
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.InvalidConfigurationException e)
            {
                throw new IPlugin.InvalidConfigurationException(e.ErrorMessage);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                throw new PluginException(e.Message);
            }
        }

        public bool CheckConfiguration(out string errorMessage)
        {
            lock (_syncRoot)
            {
                return CheckConfigurationImpl(out errorMessage);
            }
        }

        /// <summary>
        /// In advanced mode _config is first refreshed from the client's cache, which needs an
        /// online client and raises PluginSynchronized; the model's check result then supplies both
        /// the message and the return value.
        /// </summary>
        private bool CheckConfigurationImpl(out string errorMessage)
        {
            try
            {
                if (_isInAdvancedMode)
                {
                    RefreshLocalConfigurationFromCache();
                }
                var result = _config.CheckConfiguration();
                errorMessage = result.Message;
                return result.IsValid;
            }
            catch (ConfigurationException e)
            {
                throw new PluginException(e.Message);
            }
        }

        public bool IsConfigurationModified()
        {
            lock (_syncRoot)
            {
                return IsConfigurationModifiedImpl();
            }
        }

        /// <summary>
        /// Advanced mode always counts as modified; otherwise the checks short-circuit in this
        /// order: a pending clear-disks request, a targeted line differing from the loaded one,
        /// then the model's own modification state.
        /// </summary>
        private bool IsConfigurationModifiedImpl()
        {
            if (_isInAdvancedMode)
            {
                return true;
            }
            try
            {
                return IsClearVideoDisksOperationPending()
                    || IsTargetedConfigLineDifferentFromServerConfigLine()
                    || _config.IsModified();
            }
            catch(ConfigurationException e)
            {
                throw new PluginException(e.Message);
            }
        }

        private bool IsTargetedConfigLineDifferentFromServerConfigLine()
        {
            // Offline there is no server line to compare with, so no difference is reported.
            if(!IsOnline())
            {
                return false;
            }
            // Both lines are read from the client; example: loaded 2 and targeted 2 gives false,
            // loaded 2 and targeted 4 gives true.
            return _configServiceClient.LoadedConfigurationLine != _configServiceClient.TargetedConfigurationLine;
        }

        private bool IsClearVideoDisksOperationPending()
        {
            // Unknown is the nothing-pending value; every other operation counts as pending.
            return _pendingClearVideoDisksOperation != ClearVideoDisksOperation.Unknown;
        }


        public bool IsPluginModified()
        {
            lock (_syncRoot)
            {
                // Offline, isMulticamOnline stays true and only the configuration state decides;
                // online with any other running application the plugin is always reported as
                // modified.
                bool isMulticamOnline = true;
                if ( IsOnline() && RunningApplication != XTServerApplicationState.Multicam )
                {
                    isMulticamOnline = false;
                }

                return !isMulticamOnline || IsConfigurationModifiedImpl();
            }
        }

        public void RefreshConfiguration()
        {
            lock (_syncRoot)
            {
                RefreshConfigurationImpl();
            }
        }

        /// <summary>
        /// Reloads _config through the client, reports the outcome through PluginSynchronized, and
        /// rethrows failures as plugin exception types.
        /// </summary>
        private void RefreshConfigurationImpl()
        {
            if (!IsOnline())
            {
                throw new PluginException("Can't refresh configuration when Plug-In is off-line.");
            }

            try
            {
                _configServiceClient.RefreshConfiguration(_config);
                PluginSynchronized(this, true);
            }
            catch (Protocol.UnableToRetrieveConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
            }
            catch (ProtocolException e)
            {
                PluginSynchronized(this, false);
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new PluginException(e.Message);
            }
        }

        /// <summary>
        /// Same shape as RefreshConfigurationImpl, but the client's working cache is read into
        /// _config; advanced-mode paths call it before using _config.
        /// </summary>
        private void RefreshLocalConfigurationFromCache()
        {
            if (!IsOnline())
            {
                throw new PluginException("Can't refresh configuration when Plug-In is off-line.");
            }

            try
            {
                _configServiceClient.RefreshWorkConfigurationFromCache(_config);
                PluginSynchronized(this, true);
            }
            catch (Protocol.UnableToRetrieveConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
            }
            catch (ProtocolException e)
            {
                PluginSynchronized(this, false);
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new PluginException(e.Message);
            }
        }

        /// <summary>
        /// Same shape again, but the reference configuration is read; called after the targeted
        /// line is set while connecting and while importing a workflow from this server.
        /// </summary>
        private void RefreshReferenceConfiguration()
        {
            if (!IsOnline())
            {
                throw new PluginException("Can't refresh configuration when Plug-In is off-line.");
            }

            try
            {
                _configServiceClient.RefreshReferenceConfiguration(_config);
                PluginSynchronized(this, true);
            }
            catch (Protocol.UnableToRetrieveConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
            }
            catch (ProtocolException e)
            {
                PluginSynchronized(this, false);
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new PluginException(e.Message);
            }
        }

        /// <summary>
        /// FirstLevelConfigurationParser writes the TruckConfiguration values into _config; nothing
        /// reaches the server until ApplyConfiguration.
        /// </summary>
        public void SetConfiguration(TruckConfiguration truckConfiguration)
        {
            lock (_syncRoot)
            {
                try
                {
                    var parser = new FirstLevelConfigurationParser();
                    parser.SetFirstLevelConfiguration(_config, truckConfiguration);
                }
                catch(CoreLib.Net.InvalidConfigurationException e)
                {
                    throw new IPlugin.InvalidConfigurationException(e.ErrorMessage);
                }
                catch (CoreLib.Net.ConfigurationException e)
                {
                    throw new PluginException(e.Message);
                }
            }
        }

        /// <summary>
        /// Only the local model changes; the server sees the value after the next apply.
        /// </summary>
        public void SetParameterValue<T>(string parameterID, T parameterValue)
        {
            lock (_syncRoot)
            {
                try
                {
                    _config.SetParameterValue(parameterID, parameterValue);
                }
                catch (InvalidParameterTypeException)
                {
                    throw new IPlugin.InvalidParameterException("Parameter type not supported.");
                }
                catch (UnkownParameterException)
                {
                    throw new IPlugin.InvalidParameterException("Unknown parameter ID.");
                }
                catch (CoreLib.Net.InvalidConfigurationException e)
                {
                    throw new IPlugin.InvalidConfigurationException(e.ErrorMessage);
                }
                catch (CoreLib.Net.ConfigurationException e)
                {
                    throw new PluginException(e.Message);
                }
            }
        }

        /// <summary>
        /// Unknown IDs become InvalidParameterException; any other model exception passes through
        /// unchanged.
        /// </summary>
        public Parameter GetParameterMetadata(string parameterID)
        {
            lock (_syncRoot)
            {
                try
                {
                    return _config.GetParameterMetadata(parameterID);
                }
                catch (UnkownParameterException)
                {
                    throw new IPlugin.InvalidParameterException("Unknown parameterID.");
                }
            }
        }

        /// <summary>
        /// A type T the parameter does not support is reported as InvalidParameterException rather
        /// than a cast failure.
        /// </summary>
        public T GetParameterValue<T>(string parameterID)
        {
            lock (_syncRoot)
            {
                try
                {
                    return _config.GetParameterValue<T>(parameterID);
                }
                catch (InvalidParameterTypeException)
                {
                    throw new IPlugin.InvalidParameterException("Parameter type not supported.");
                }
                catch (UnkownParameterException)
                {
                    throw new IPlugin.InvalidParameterException("Unknown parameter ID.");
                }
                catch (CoreLib.Net.ConfigurationException e)
                {
                    throw new PluginException(e.Message);
                }
            }
        }

        public string GetEnumParameterValueText(string parameterID)
        {
            lock (_syncRoot)
            {
                try
                {
                    return _config.GetEnumParameterValueText(parameterID);
                }
                catch (UnkownParameterException)
                {
                    throw new IPlugin.InvalidParameterException("Unknown parameter ID.");
                }
                catch (InvalidParameterTypeException)
                {
                    throw new IPlugin.InvalidParameterException("Parameter is not an enum.");
                }
                catch (CoreLib.Net.InvalidConfigurationException e)
                {
                    // We need to return a value even if the configuration is messed up,
                    // so that the user can fix the configuration.
                    _logger.Error("InvalidConfigurationException caught in GetEnumParameterValueText: {0}. Returning empty value.", e.Message);
                    return "";
                }
                catch (CoreLib.Net.ConfigurationException e)
                {
                    throw new PluginException(e.Message);
                }
            }
        }

        public void SetConfigurationLineNumber(int configLine)
        {
            lock (_syncRoot)
            {
                if (!IsOnline())
                {
                    throw new PluginException("Can't change configuration line when Plug-In is off-line.");
                }

                // Setting the line already targeted does nothing, with no event and no refresh;
                // otherwise the line changes and _config is reloaded through the public
                // RefreshConfiguration, which re-enters the lock.
                if (_configServiceClient.TargetedConfigurationLine != configLine)
                {
                    SetConfigurationLineNumberImpl(configLine);
                    RefreshConfiguration();
                }
            }
        }

        private void SetConfigurationLineNumberImpl(int configLine)
        {
            // Kept in step in three places: the metadata written on export, the client, and
            // subscribers through the event.
            _pluginMetadata.TargetedConfigurationLine = configLine;
            _configServiceClient.TargetedConfigurationLine = configLine;
            TargetedConfigurationLineChanged(
                this, new TargetedConfigurationLineChangedEventArgs(configLine));
        }

        public string[] GetConfigurationLineNames()
        {
            lock (_syncRoot)
            {
                if (!IsOnline())
                {
                    throw new PluginException("Can't retrieve configuration line names when Plug-In is off-line.");
                }

                string[] configLineNames;
                try
                {
                    // Like the refresh methods, this read reports its success or failure through
                    // PluginSynchronized.
                    configLineNames = _configServiceClient.GetConfigurationLineNames();
                    PluginSynchronized(this, true);
                }
                catch (UnableToRetrieveXTServerDataException e)
                {
                    PluginSynchronized(this, false);
                    throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
                }
                catch (ProtocolException e)
                {
                    PluginSynchronized(this, false);
                    throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
                }
                return configLineNames;
            }
        }

        public void CopyConfig()
        {
            lock (_syncRoot)
            {
                // Serialization and the clipboard write both happen under _syncRoot, so other
                // plugin calls wait until the STA thread finishes.
                var serializedConfiguration = GetSerializedConfiguration();
                SetTextToClipboard(serializedConfiguration);
            }
        }

        private string GetSerializedConfiguration()
        {
            // In advanced mode _config is first pulled from the client's cache, so the copied JSON
            // matches that cache.
            if(_isInAdvancedMode)
            {
                RefreshLocalConfigurationFromCache();
            }
            return _config.SerializeToJson();
        }

        /// <summary>
        /// System.Windows.Clipboard needs an STA thread, so the write runs on a new STA thread and
        /// the caller blocks on Join; an exception from the clipboard is carried out of the thread
        /// in caughtException and rethrown on the caller's thread.
        /// </summary>
        private void SetTextToClipboard(string serializedConfiguration)
        {
            Exception caughtException = null;
            var thread = new Thread(() =>
                    {
                        try
                        {
                            System.Windows.Clipboard.SetText(serializedConfiguration);
                        }
                        catch(Exception e)
                        {
                            caughtException = e;
                        }
                    }
                );
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if(caughtException != null)
            {
                throw caughtException;
            }
        }

        public void PasteConfig(IEnumerable<string> pasteOptions)
        {
            lock (_syncRoot)
            {
                // The model turns the option names into category flags; only those categories of
                // the clipboard JSON are loaded into _config.
                CoreLib.Net.ParameterCategories.ParameterCategory category = _config.BuildCategoryFlags(pasteOptions);
                // Zero means no category flag was set, so there would be nothing to paste.
                if(category == 0)
                {
                    throw new PluginException("No paste option provided!");
                }
                try
                {
                    // The text comes from the clipboard object supplied by _objectFactories, while
                    // copying uses System.Windows.Clipboard directly; any model
                    // ConfigurationException is reported as unrecognized content.
                    _config.DeserializeWorkflowConfigurationFromJson(GetClipboardText(), category);
                }
                catch(CoreLib.Net.ConfigurationException)
                {
                    throw new UnrecognizedConfigurationException("Unrecognized pasted configuration.");
                }
                // In advanced mode the pasted values are written to the client's cache and read
                // back, so _config and the cache agree.
                if(_isInAdvancedMode)
                {
                    CommitLocalConfigurationToCache();
                    RefreshLocalConfigurationFromCache();
                }
            }
        }

        public ReadOnlyCollection<string> GetPasteOptions()
        {
            lock (_syncRoot)
            {
                return _config.GetParameterCategories();
            }
        }

        private string GetClipboardText()
        {
            return _objectFactories.Clipboard.GetText();
        }

        /// <summary>
        /// Writes three files named from filePath by ConfigurationFilesHelper: the configuration,
        /// the plugin metadata JSON and an XML summary, in that order. Only ConfigurationException
        /// is translated; file system errors pass through, and a failure part way leaves the
        /// earlier files in place.
        /// </summary>
        public void ExportConfigFile(string filePath)
        {
            lock (_syncRoot)
            {
                try
                {
                    if(_isInAdvancedMode)
                    {
                        RefreshLocalConfigurationFromCache();
                    }

                    _config.SaveConfiguration(filePath);
                    var configFileHelper = new ConfigurationFilesHelper(filePath);
                    SavePluginConfigurationMetadata(configFileHelper.PluginConfigurationMetadataFilePath);
                    SaveConfigurationSummary(configFileHelper.ConfigurationSummaryFilePath);
                }
                catch (ConfigurationException e)
                {
                    throw new PluginException(e.Message);
                }
            }
        }

        /// <summary>
        /// Serializes the current metadata with Newtonsoft.Json; before the first connection this
        /// is a default-constructed PluginConfigurationMetadata.
        /// </summary>
        private void SavePluginConfigurationMetadata(string filePath)
        {
            string jsonMetadata = JsonConvert.SerializeObject(_pluginMetadata);
            File.WriteAllText(filePath, jsonMetadata);
        }

        /// <summary>
        /// Any read or parse failure, including a missing file, is logged and replaced by a default
        /// instance, so a workflow import does not fail because the metadata file is absent or
        /// damaged.
        /// </summary>
        private PluginConfigurationMetadata GetPluginConfigurationMetadataFromFile(string filePath)
        {
            try
            {
                string jsonMetadata = File.ReadAllText(filePath);
                return JsonConvert.DeserializeObject<PluginConfigurationMetadata>(jsonMetadata);
            }
            catch(Exception e)
            {
                _logger.Error("Exception caught while reading Plugin configuration metadata from file !", e);
                return new PluginConfigurationMetadata();
            }
        }

        private void SaveConfigurationSummary(string filePath)
        {
            var configurationSummary = new ConfigurationSummary(
                                            GetProductType(),
                                            GetProductVersion().ToString(3),
                                            _config);
            configurationSummary.SaveToXml(filePath);
        }

        /// <summary>
        /// importInfrastructureParameters true loads the whole file; false takes the workflow-only
        /// path, which may first switch the targeted line. A ConfigurationException from either
        /// path becomes UnrecognizedConfigurationException.
        /// </summary>
        public void ImportConfigFile(string filePath, bool importInfrastructureParameters)
        {
            lock (_syncRoot)
            {
                try
                {
                    if(importInfrastructureParameters)
                    {
                        LoadConfiguration(filePath);
                    }
                    else
                    {
                        LoadWorkflowConfiguration(filePath);
                    }

                    // In advanced mode the imported values are written to the client's cache and
                    // read back, as in PasteConfig.
                    if(_isInAdvancedMode)
                    {
                        CommitLocalConfigurationToCache();
                        RefreshLocalConfigurationFromCache();
                    }
                }
                catch (ConfigurationException)
                {
                    throw new UnrecognizedConfigurationException("Imported configuration does not correspond to a valid configuration for this Plug-in.");
                }
            }
        }

        private void LoadConfiguration(string filePath)
        {
            _config.LoadConfiguration(filePath);
        }

        /// <summary>
        /// The metadata file named beside the configuration decides the order: when it comes from
        /// the same server, the saved targeted line is restored and its reference configuration
        /// fetched before the workflow is loaded on top; otherwise the workflow is loaded into
        /// _config as it stands.
        /// </summary>
        private void LoadWorkflowConfiguration(string filePath)
        {
            var configFilesHelper = new ConfigurationFilesHelper(filePath);
            var configurationMetadata = GetPluginConfigurationMetadataFromFile(configFilesHelper.PluginConfigurationMetadataFilePath);
            
            if(IsConfigurationFromThisServer(configurationMetadata))
            {
                SetConfigurationLineNumberImpl(configurationMetadata.TargetedConfigurationLine);
                // RefreshReferenceConfiguration throws when the plugin is offline.
                RefreshReferenceConfiguration();
            }
            _config.LoadWorkflowConfiguration(filePath);
        }

        /// <summary>
        /// An empty serial number never counts as a match; otherwise _pluginMetadata decides
        /// whether both describe the same server.
        /// </summary>
        private bool IsConfigurationFromThisServer(PluginConfigurationMetadata metadata)
        {
            if(metadata.XTServerMetadata.SerialNumber == "")
            {
                return false;
            }
            if(_pluginMetadata.IsMetadataFromSameXTServer(metadata))
            {
                return true;
            }
            return false;
        }

        public string GetProductType()
        {
            // Fixed value, also written into the exported summary by SaveConfigurationSummary.
            return "Multicam";
        }

        public Version GetProductVersion()
        {
            lock (_syncRoot)
            {
                return _config.GetVersion();
            }
        }

        public bool HasAdvancedView()
        {
            // Always true, since this core implements SwitchToAdvancedView.
            return true;
        }

        public void SwitchToBasicView()
        {
            lock (_syncRoot)
            {
                SwitchToBasicViewImpl();
            }
        }

        /// <summary>
        /// The flag is cleared before the server call, so the core is in basic mode even when that
        /// call fails. Offline there is no server call, but subscribers are still notified and
        /// PluginSynchronized(true) is raised. On failure the finally block still notifies, the
        /// exception propagates, and the final true is skipped.
        /// </summary>
        private void SwitchToBasicViewImpl()
        {
            if(!_isInAdvancedMode)
            {
                return;
            }

            _isInAdvancedMode = false;
            try
            {
                if(IsOnline())
                {
                    _configServiceClient.SwitchToBasicMode(_config);
                }
            }
            catch(Protocol.UnableToRetrieveConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
            }
            catch (ProtocolException e)
            {
                PluginSynchronized(this, false);
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            finally
            {
                NotifySwitchedToBasicView();
            }
            PluginSynchronized(this, true);
        }

        /// <summary>
        /// Each subscriber is started with BeginInvoke and the type name as sender, so this returns
        /// without waiting for handlers; a RemotingException while starting a call is logged and
        /// ends the loop for the remaining handlers.
        /// </summary>
        private void NotifySwitchedToBasicView()
        {
            try
            {
                foreach (var handler in SwitchedToBasicView.GetInvocationList())
                {
                    var ch = (SwitchedToBasicEventHandler)handler;
                    ch.BeginInvoke(GetType().Name, null, null);
                }
            }
            catch (RemotingException remotingException)
            {
                _logger.Error("RemotingException caught ! Message={0}", remotingException.Message);
            }
        }

        /// <summary>
        /// Requires an online client. The flag is set before the server call and stays set if the
        /// call throws; subscribers are notified in the finally block either way, with a 1000 by
        /// 200 view size.
        /// </summary>
        public void SwitchToAdvancedView() 
        {
            lock (_syncRoot)
            {
                if(!IsOnline())
                {
                    throw new PluginException("Can't switch Basic/Advanced modes when Plug-In is off-line.");
                }
                if(_isInAdvancedMode)
                {
                    return;
                }

                _isInAdvancedMode = true;
                try
                {
                    _configServiceClient.SwitchToAdvancedMode(_config);
                    PluginSynchronized(this, true);
                }
                catch (UnableToCommitConfigurationException e)
                {
                    PluginSynchronized(this, false);
                    throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
                }
                catch (ProtocolException e)
                {
                    PluginSynchronized(this, false);
                    throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
                }
                finally
                {
                    NotifySwitchedToAdvancedView();
                }
            }
        }

        private void NotifySwitchedToAdvancedView()
        {
            try
            {
                foreach (var handler in SwitchedToAdvancedView.GetInvocationList())
                {
                    var ch = (SwitchedToAdvancedViewEventHandler)handler;
                    ch.BeginInvoke(
                           GetType().Name,
                           new SwitchedToAdvancedViewEventArgs(_advancedViewWidth,
                            _advancedViewHeight),
                            null,
                            null);
                }
            }
            catch (RemotingException remotingException)
            {
                _logger.Error("RemotingException caught ! Message={0}", remotingException.Message);
            }
        }

        /// <summary>
        /// The server is told first; the local pending value and its events change only after the
        /// call returns, so a ProtocolException leaves local state as it was.
        /// </summary>
        public void SetClearVideoDisksOperation(ClearVideoDisksOperation operation)
        {
            lock (_syncRoot)
            {
                if (!IsOnline())
                {
                    throw new PluginException("Can't plan a clear video disks operation when Plug-in is off-line.");
                }
                try
                {
                    _configServiceClient.SetClearVideoDisksOperation(operation);
                    SetPendingClearVideoDisksOperation(operation);
                }
                catch (ProtocolException e)
                {
                    throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// A pending operation counts as a modification in IsConfigurationModifiedImpl, so
        /// ConfigurationChanged is raised as well.
        /// </summary>
        private void SetPendingClearVideoDisksOperation(ClearVideoDisksOperation operation)
        {
            _pendingClearVideoDisksOperation = operation;            
            PendingClearVideoDisksOperationChanged(this, new PendingClearVideoDisksOperationChangedEventArgs(operation));
            NotifyConfigurationChanged();
        }

        public void StartMulticam()
        {
            lock (_syncRoot)
            {
                StartMulticamImpl();
            }
        }

        /// <summary>
        /// A required record-train clear and an invalid configuration both reach callers as
        /// InvalidConfigurationException; ProcessStartedException and other protocol errors become
        /// ProductOperationFailureException.
        /// </summary>
        private void StartMulticamImpl()
        {
            if (!IsOnline())
            {
                throw new PluginException("Can't start Multicam when Plug-In is off-line.");
            }
            try
            {
                _configServiceClient.StartMulticam();
            }
            catch (ClearRecordTrainsRequiredException e)
            {
                throw new IPlugin.InvalidConfigurationException(e.Message);
            }
            catch (CoreLib.Net.InvalidConfigurationException e)
            {
                throw new IPlugin.InvalidConfigurationException(e.ErrorMessage);
            }
            catch (ProcessStartedException e)
            {
                throw new ProductOperationFailureException(e.Message);
            }
            catch (ProtocolException e)
            {
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
        }


        public void SwitchToOnlineMode(IPAddress ipAddress)
        {
            lock (_syncRoot)
            {
                SwitchToOnlineModeImpl(ipAddress);
            }
        }

        /// <summary>
        /// The address is stored before anything can fail, so the parameterless overload can retry
        /// it. Any previous client is disposed first, then the new client is created and
        /// subscribed, then the server state is loaded; only full success raises both events with
        /// true.
        /// </summary>
        private void SwitchToOnlineModeImpl(IPAddress ipAddress)
        {
            _lastAttemptedIpAddress = ipAddress;
            SwitchToOfflineModeImpl();
            InitConfigurationServiceClient(ipAddress);
            InitConfigurationFromXTServer();
            PluginSynchronized(this, true);
            PluginConnectionStatusChanged(this, true);
        }

        /// <summary>
        /// Reconnects to the last address tried; does nothing if SwitchToOnlineMode(IPAddress) was
        /// never called.
        /// </summary>
        public void SwitchToOnlineMode()
        {
            lock (_syncRoot)
            {
                if(_lastAttemptedIpAddress == null)
                {
                    return;
                }
                SwitchToOnlineModeImpl(_lastAttemptedIpAddress);
            }
        }

        /// <summary>
        /// Overwrites _configServiceClient, so any previous client has to be disposed beforehand,
        /// as SwitchToOnlineModeImpl does through SwitchToOfflineModeImpl.
        /// </summary>
        private void InitConfigurationServiceClient(IPAddress ipAddress)
        {
            _configServiceClient = _objectFactories.ConfigurationServiceClientFactory.CreateConfigurationServiceClient(ipAddress);
            _configServiceClient.ConnectionStatus.ConnectionUp += OnConfigurationServiceConnectionUp;
            _configServiceClient.ConnectionStatus.ConnectionDown += OnConfigurationServiceConnectionDown;
            _configServiceClient.RunningApplicationChanged += OnConfigServiceClientRunningApplicationChanged;
            _configServiceClient.ConfigurationLockedChanged += OnServerConfigurationLockedChanged;
            _configServiceClient.LoadedConfigurationLineChanged += OnLoadedServerConfigurationLineChanged;
        }

        /// <summary>
        /// Order: server hardware, granted option codes, server information, version check,
        /// metadata, targeted line, reference configuration. The server's selected line is recorded
        /// in the metadata and becomes the targeted line before the reference configuration is
        /// fetched.
        /// </summary>
        private void InitConfigurationFromXTServer()
        {
            try
            {
                InitializeHardwareFromServer();
                InitializeOptionCodes();
                var serverInfos = _configServiceClient.GetXTServerInfos();
                // A version mismatch is only logged; the connection continues.
                if(!IsMulticamVersionCompatible(serverInfos.Version))
                {
                    _logger.Error("Incompatible Multicam version ! {0}", serverInfos.Version.ToString(3));
                }
                _pluginMetadata = new PluginConfigurationMetadata(
                        _config.GetVersion(),
                        serverInfos,
                        serverInfos.SelectedConfigurationLine);

                SetConfigurationLineNumberImpl(serverInfos.SelectedConfigurationLine);
                RefreshReferenceConfiguration();
            }
            catch (UnableToRetrieveXTServerDataException e)
            {
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to retrieve configuration from TORBETOR server: " + e.Message);
            }
            catch (ProtocolException e)
            {
                throw new ProductOperationFailureException("The TORBETOR server returned an error: " + e.Message);
            }
            catch (CoreLib.Net.ConfigurationException e)
            {
                PluginSynchronized(this, false);
                throw new PluginException(e.Message);
            }

        }

        private bool IsMulticamVersionCompatible(Version version)
        {
            var pluginVersion = _config.GetVersion();
            var truncatedPluginVersion = new Version(pluginVersion.Major, pluginVersion.Minor, pluginVersion.Build);
            var truncatedXTVersion = new Version(version.Major, version.Minor, version.Build);
            return truncatedPluginVersion.Equals(truncatedXTVersion);
        }

        public void SwitchToOfflineMode()
        {
            lock (_syncRoot)
            {
                SwitchToOfflineModeImpl();
            }
        }

        /// <summary>
        /// Raises the status events, then disposes and drops the client. Advanced mode is left
        /// afterwards, when IsOnline is already false, so SwitchToBasicViewImpl makes no server
        /// call and only notifies.
        /// </summary>
        private void SwitchToOfflineModeImpl()
        {
            if (IsOnline())
            {
                PluginSynchronized(this, true);
                PluginConnectionStatusChanged(this, true);
                _configServiceClient.Dispose();
                _configServiceClient = null;
            }
            if(_isInAdvancedMode)
            {
                SwitchToBasicViewImpl();
            }
        }

        /// <summary>
        /// The client reference is the online flag: it is set by InitConfigurationServiceClient and
        /// cleared by SwitchToOfflineModeImpl.
        /// </summary>
        public bool IsOnline()
        {
            return _configServiceClient != null;
        }

        public ReadOnlyCollection<CustomCommand> GetPluginCustomCommands()
        {
            lock(_syncRoot)
            {
                return _customCommands.GetPluginCustomCommands();
            }
        }

        public ReadOnlyCollection<CustomCommand> GetSetupCustomCommands()
        {
            lock(_syncRoot)
            {
                return _customCommands.GetSetupCustomCommands();
            }
        }

        public void ExecuteCustomCommand(CustomCommand customCommand)
        {
            lock(_syncRoot)
            {
                // Commands reported as unavailable are rejected before dispatch.
                if(!_customCommands.IsCommandAvailable(customCommand))
                {
                    throw new PluginException("This operation is not available.");
                }
                ExecuteCustomCommandImpl(customCommand);
            }
        }

        /// <summary>
        /// Each Global command maps to the same operation as its plain form, and the Cancel forms
        /// set Unknown, clearing the pending request. Unrecognized names return without effect.
        /// Every case goes through the public SetClearVideoDisksOperation, which re-enters the lock
        /// and needs an online client.
        /// </summary>
        private void ExecuteCustomCommandImpl(CustomCommand customCommand)
        {
            switch(customCommand.Command)
            {
                case "ClearVideoDisks":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.Infrastructure);
                    break;

                case "GlobalClearVideoDisks":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.Infrastructure);
                    break;

                case "ClearIntraClips":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearIntraClips);
                    break;

                case "GlobalClearIntraClips":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearIntraClips);
                    break;

                case "ClearLongGOPClips":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearLongGOPClips);
                    break;

                case "GlobalClearLongGOPClips":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearLongGOPClips);
                    break;

                case "ClearRecordTrains":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearRecordTrains);
                    break;

                case "GlobalClearRecordTrains":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearRecordTrains);
                    break;

                case "CancelClearVideoDisks":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.Unknown);
                    break;

                case "GlobalCancelClearVideoDisks":
                    SetClearVideoDisksOperation(ClearVideoDisksOperation.Unknown);
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// A failure while fetching the file path or the serialized hardware is reported as
        /// UnableToRetrieveConfigurationException after PluginSynchronized(false). The file named
        /// by the server is deleted only after the hardware is built from it and the model has
        /// reinitialized its hardware.
        /// </summary>
        private void InitializeHardwareFromServer()
        {
            string serverHardwareFilePath;
            string serializedHardware;
            try
            {
                serverHardwareFilePath = _configServiceClient.GetHardwareConfigurationFile();
                serializedHardware = _configServiceClient.GetSerializedHardware();
            }
            catch(Exception e)
            {
                PluginSynchronized(this, false);
                throw new IPlugin.UnableToRetrieveConfigurationException("Unable to initialize configuration from TORBETOR server: " + e.Message);
            }
            
            CreateHardware(serverHardwareFilePath, serializedHardware);
            _config.InitializeHardware();
            File.Delete(serverHardwareFilePath);
        }

        private void InitializeOptionCodes()
        {
            // No exception mapping here; errors surface through the catch blocks of
            // InitConfigurationFromXTServer.
            var optionCodes = _configServiceClient.GetGrantedOptionCodes();
            _config.InitializeOptionCodes(optionCodes.Codes);
        }

        /// <summary>
        /// The invocation list includes the empty initial delegate; each handler is started with
        /// BeginInvoke and the type name as sender, so this returns without waiting. It is reached
        /// from model events, running-application changes and pending clear-disks changes.
        /// </summary>
        private void NotifyConfigurationChanged()
        {
            try
            {
                foreach (var handler in ConfigurationChanged.GetInvocationList())
                {
                    var ch = (ConfigurationChangedEventHandler)handler;
                    ch.BeginInvoke(GetType().Name, null, null);
                }
            }
            catch (RemotingException remotingException)
            {
                _logger.Error("RemotingException caught ! Message={0}", remotingException.Message);
            }
        }

        /// <summary>
        /// CodeBase is a file URI; UriBuilder gives its path and UnescapeDataString turns escapes
        /// such as %20 back into spaces, then the relative resource path is joined to the
        /// assembly's directory.
        /// </summary>
        private string BuildRelativePath(string defaultHardwareFile)
        {
            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            var uriBuilder = new UriBuilder(codeBase);
            string path = Uri.UnescapeDataString(uriBuilder.Path);
            return Path.Combine(Path.GetDirectoryName(path), defaultHardwareFile);
        }

        /// <summary>
        /// The single model for the core's lifetime; all reads, edits, refreshes and commits act on
        /// this instance.
        /// </summary>
        private IConfiguration _config;
        /// <summary>
        /// Null means offline; see IsOnline.
        /// </summary>
        private IConfigurationServiceClient _configServiceClient;
        /// <summary>
        /// Last lock state reported by the server; ApplyConfigurationImpl refuses to apply while it
        /// is true.
        /// </summary>
        private bool _isConfigurationLocked;
        private int _loadedServerConfigurationLine;
        bool _disposed;
        IObjectFactories _objectFactories;
        /// <summary>
        /// True between SwitchToAdvancedView and SwitchToBasicViewImpl; it changes how check, copy,
        /// export, paste, import and apply treat _config.
        /// </summary>
        bool _isInAdvancedMode;
        /// <summary>
        /// Stored by SwitchToOnlineModeImpl before connecting, so it is kept even when the
        /// connection attempt fails.
        /// </summary>
        IPAddress _lastAttemptedIpAddress;
        CustomCommands _customCommands;
        /// <summary>
        /// Unknown means no clear-disks operation is pending.
        /// </summary>
        private ClearVideoDisksOperation _pendingClearVideoDisksOperation = ClearVideoDisksOperation.Unknown;
        /// <summary>
        /// Default until InitConfigurationFromXTServer fills it from the server;
        /// SetConfigurationLineNumberImpl keeps its targeted line current for export.
        /// </summary>
        PluginConfigurationMetadata _pluginMetadata = new PluginConfigurationMetadata();
        /// <summary>
        /// Guards every public operation; the private Impl methods assume it is already held.
        /// </summary>
        private object _syncRoot = new object();
    }
}
