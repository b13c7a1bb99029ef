/*
 * Adapts the configuration host's plug-in contract to a Multicam plug-in core. Most public
 * overrides log the call, forward it to the IPluginCore, and log then rethrow any failure. Long
 * operations set IsPluginBusy true around the core call. That flag is combined with two
 * server-state flags held on the PluginViewModel into one cached IsBusy value, and each change of
 * that value is announced through the PluginIsBusy and PluginIsReady events. Host subscriptions to
 * configuration and view events attach straight to the core, while core events are handled here to
 * update the view model and, after a failed online switch, to retry it once the connection
 * returns. Volatile parameter identifiers are written and read as a JSON sidecar next to exported
 * and imported configuration files.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Drawing;
using NLog;
using Truck.Configuration.IPlugin;
using Truck.Configuration.IPlugin.InterProductRules;
using Truck.Configuration.Plugin.Events;
using Truck.Configuration.TruckSetup;
using Torbetor.Multicam.Configuration.Protocol;
using System.Configuration;
using Torbetor.Multicam.Configuration.PluginCore;
using Torbetor.Multicam.Configuration.PluginCore.Events;
using Torbetor.Multicam.Configuration.UIEngine;
using System.Net;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using Torbetor.Multicam.Configuration.PluginUI;
using Newtonsoft.Json;
using ApplicationRestartRequiredException = Truck.Configuration.IPlugin.ApplicationRestartRequiredException;
using InvalidConfigurationException = Truck.Configuration.IPlugin.InvalidConfigurationException;
using UnableToRetrieveConfigurationException = Truck.Configuration.IPlugin.UnableToRetrieveConfigurationException;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    public class Plugin : PluginBase
    {
        /// <summary>
        /// Multicam plug-in main class.
        /// </summary>

        #region Private Fields

        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Cached result of the last UpdateIsBusyStatus: true while any of IsPluginBusy,
        /// IsWaitingForCompatibleApplication or IsMulticamShuttingDown is true. The new aggregate
        /// is compared against it, so PluginIsBusy and PluginIsReady fire only on a transition and
        /// not on every flag write.
        /// </summary>
        private bool _isBusy = false;
        /// <summary>
        /// Stored only; UpdateTruckSetupNetworks reads it through the TruckSetupGateway property
        /// when the configuration panel becomes visible.
        /// </summary>
        private ITruckSetupGateway _truckSetupGateway;
        /// <summary>
        /// Set once by Dispose(bool), so a second call, whether from Dispose or the finalizer,
        /// returns before touching the core again.
        /// </summary>
        private bool _disposed = false;
        private IPluginCore _pluginCore;
        private DockPanel _pluginContainer;
        private PluginView _pluginView;
        /// <summary>
        /// Starts as a one-element array in Init and is replaced through the ConfigurationNames
        /// setter whenever the core's line names are re-read.
        /// </summary>
        private string[] _configLineNames;
        /// <summary>
        /// Set when an online switch or retry throws, and cleared on success or by
        /// SwitchToOfflineMode. OnPluginConnectionStatusChanged reads it to decide whether a
        /// restored connection should trigger RetrySwitchToOnlineMode.
        /// </summary>
        private bool _lastSwitchToOnlineModeFailed = false;

        #endregion Private Fields

        #region Internal Properties

        /// <summary>
        /// Created in Init before the view and before any core event subscription, because the flag
        /// properties below and every core event handler read and write through it.
        /// </summary>
        public PluginViewModel PluginViewModel { get; private set; }

        /// <summary>
        /// Reads and writes the view model directly. Unlike the three busy-related flags below,
        /// changing it does not recompute IsBusy.
        /// </summary>
        public bool IsAdvancedMode
        {
            get
            {
                return PluginViewModel.IsAdvancedMode;
            }
            private set
            {
                PluginViewModel.IsAdvancedMode = value;
            }
        }

        #endregion Internal Properties

        #region Public Properties

        /// <summary>
        /// Returns the cached aggregate rather than recomputing it, so it matches the last value
        /// announced through PluginIsBusy or PluginIsReady.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                return _isBusy;
            }
        }

        /// <summary>
        /// The setter goes through SetPluginIsBusy, so each write also recomputes the aggregate
        /// IsBusy. Operations set it true before calling the core and false in a finally block, so
        /// an exception still releases it.
        /// </summary>
        public bool IsPluginBusy
        {
            get
            {
                return PluginViewModel.IsPluginBusy;
            }
            private set
            {
                SetPluginIsBusy(value);
            }
        }

        /// <summary>
        /// Driven by OnRunningApplicationChanged and cleared by SwitchToOfflineMode. The setter
        /// recomputes IsBusy, so the host stays busy while the server runs no compatible
        /// application.
        /// </summary>
        public bool IsWaitingForCompatibleApplication
        {
            get
            {
                return PluginViewModel.IsWaitingForCompatibleApplication;
            }
            private set
            {
                SetIsWaitingForCompatibleApplication(value);
            }
        }

        /// <summary>
        /// Set after a restart-requesting apply leaves no application running. Any
        /// running-application change or SwitchToOfflineMode clears it, and the setter recomputes
        /// IsBusy.
        /// </summary>
        public bool IsMulticamShuttingDown
        {
            get
            {
                return PluginViewModel.IsMulticamShuttingDown;
            }
            private set
            {
                SetIsMulticamShuttingDown(value);
            }
        }

        /// <summary>
        /// Mirrors the outcome of the core's last synchronization as reported through
        /// OnPluginSynchronized; it has no effect on IsBusy.
        /// </summary>
        public bool HasLastSyncFailed
        {
            get
            {
                return PluginViewModel.HasLastSyncFailed;
            }
            private set
            {
                PluginViewModel.HasLastSyncFailed = value;
            }
        }

        public string[] ConfigurationNames
        {
            get
            {
                return _configLineNames;
            }

            internal set
            {
                // Equals on arrays compares references, so any array freshly returned by the core
                // counts as a change and is pushed to the view model, even when it holds the same
                // names.
                if(!_configLineNames.Equals(value))
                {
                    _configLineNames = value;
                    PluginViewModel.SetConfigLineNames(value);
                }
            }
        }

        /// <summary>
        /// Read live from the core on every access. ApplyConfigurationImpl reads it right after the
        /// apply to decide whether to enter the shutting-down state.
        /// </summary>
        public XTServerApplicationState RunningApplication
        {
            get
            {
                return _pluginCore.RunningApplication;
            }
        }

        public override ITruckSetupGateway TruckSetupGateway
        {
            get
            {
                return _truckSetupGateway;
            }

            set
            {
                _truckSetupGateway = value;
            }
        }

        internal ConfigurationServiceClientDataProxy ConfigurationServiceClientDataProxy
        {
            get
            {
                return _pluginCore.ConfigurationServiceClientDataProxy;
            }
        }

        internal Torbetor.Multicam.Configuration.CoreLib.Net.IConfiguration Configuration
        {
            get
            {
                return _pluginCore.Configuration;
            }
        }
        #endregion Internal Properties

        #region Public Events

        /// <summary>
        /// Subscriptions attach to the core's event and are not stored here, so the core raises it
        /// and chooses the sender and arguments. The other forwarding events below work the same
        /// way.
        /// </summary>
        public override event ConfigurationChangedEventHandler ConfigurationChanged
        {
            add
            {
                _pluginCore.ConfigurationChanged += value;
            }

            remove
            {
                _pluginCore.ConfigurationChanged -= value;
            }
        }

        public override event SwitchedToAdvancedViewEventHandler SwitchedToAdvancedView
        {
            add
            {
                _pluginCore.SwitchedToAdvancedView += value;
            }

            remove
            {
                _pluginCore.SwitchedToAdvancedView -= value;
            }
        }

        public override event SwitchedToBasicEventHandler SwitchedToBasicView
        {
            add
            {
                _pluginCore.SwitchedToBasicView += value;
            }

            remove
            {
                _pluginCore.SwitchedToBasicView -= value;
            }
        }

        public event RuningXTServerApplicationChangedEventHandler RunningApplicationChanged
        {
            add
            {
                _pluginCore.RunningApplicationChanged += value;
            }

            remove
            {
                _pluginCore.RunningApplicationChanged -= value;
            }
        }

        public event EventHandler<bool> ServerConfigurationLocked
        {
            add
            {
                _pluginCore.ServerConfigurationLocked += value;
            }

            remove
            {
                _pluginCore.ServerConfigurationLocked -= value;
            }
        }

        /// <summary>
        /// Occurs when the loaded configuration line set in the server has changed.
        /// </summary>
        public event EventHandler<int> LoadedServerConfigurationLineChanged
        {
            add
            {
                _pluginCore.LoadedServerConfigurationLineChanged += value;
            }

            remove
            {
                _pluginCore.LoadedServerConfigurationLineChanged -= value;
            }
        }

        /// <summary>
        /// Initialized with an empty delegate so the invocation list is never empty, which lets
        /// NotifyIsBusy enumerate it without a null check even before any host subscribes.
        /// </summary>
        public override event PluginIsBusyEventHandler PluginIsBusy = delegate { };

        public override event PluginIsReadyEventHandler PluginIsReady = delegate { };

        #endregion Public Events

        #region Public Constructors

        /// <summary>
        /// Builds the production core with its object factories. The internal constructor accepts
        /// any IPluginCore, and both constructors end in Init.
        /// </summary>
        public Plugin()
            :this(new PluginCore.PluginCore(new PluginCore.ObjectFactories())) 
                
        {
        }

        internal Plugin(IPluginCore pluginCore)
        {
            Init(pluginCore);
        }

        /// <summary>
        /// Order matters here. The core is stored before SetPluginSettings writes to it. The view
        /// model exists before the view and before the handlers that use it are subscribed.
        /// _configLineNames is non-null before any ConfigurationNames write compares against it.
        /// </summary>
        private void Init(IPluginCore pluginCore)
        {
            _logger.Info("Initializing Multicam plug-in...");

            _pluginCore = pluginCore;

            SetPluginSettings();

            PluginViewModel = new PluginViewModel(this);
            _pluginView = new PluginView(PluginViewModel);

            _pluginContainer = new DockPanel();
            _pluginContainer.LastChildFill = true;
            _pluginContainer.Children.Add(_pluginView);

            _configLineNames = new string[1];

            _pluginCore.RunningApplicationChanged += new RuningXTServerApplicationChangedEventHandler(OnRunningApplicationChanged);
            _pluginCore.TargetedConfigurationLineChanged += new TargetedConfigurationLineChangedEventHandler(OnTargetedConfigurationLineChanged);
            _pluginCore.PluginSynchronized += new EventHandler<bool>(OnPluginSynchronized);
            _pluginCore.PluginConnectionStatusChanged += new EventHandler<bool>(OnPluginConnectionStatusChanged);
            _pluginCore.PendingClearVideoDisksOperationChanged += new PendingClearVideoDisksOperationChangedEventHandler(OnPendingClearVideoDisksChanged);

            _isBusy = false;
            // Calls NotifyIsBusy(false) directly, bypassing the change check in
            // UpdateIsBusyStatus, so PluginIsReady is raised to whatever listeners exist at this
            // point.
            NotifyIsBusy(_isBusy);

            _logger.Info("Plug-in initialized.");
        }

        /// <summary>
        /// Reads DisableMulticamStartAtApply from the appSettings of this assembly's own .config
        /// file. A value of "true" sets ApplyTriggersApplicationStart to false and "false" sets it
        /// to true. A value that bool.TryParse rejects leaves the core's current value unchanged.
        /// </summary>
        private void SetPluginSettings()
        {
            try
            {
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
                AppSettingsSection section = (AppSettingsSection)config.GetSection("appSettings");

                String setting = GetApplicationConfigSetting(section, "DisableMulticamStartAtApply");
                bool disableMulticamStartAtApply;

                if (bool.TryParse(setting, out disableMulticamStartAtApply))
                    _pluginCore.ApplyTriggersApplicationStart = !disableMulticamStartAtApply;
            }
            catch (Exception exception)
            {
                // Any failure ends here and forces application start on apply. This includes a
                // missing file, or a missing key, where the indexer yields null and reading .Value
                // throws.
                _pluginCore.ApplyTriggersApplicationStart = true;

                _logger.Error("Could not load settings from config file. {0}:{1}",
                    exception.GetType().ToString(), exception.Message);
            }
        }
        #endregion Public Constructors

        #region Public Methods
        /// <summary>
        /// Throws when the key is absent, because the indexer returns null; SetPluginSettings
        /// relies on its catch block for that case.
        /// </summary>
        private string GetApplicationConfigSetting(AppSettingsSection settings, string settingName)
        {
            return settings.Settings[settingName].Value;
        }

        #endregion Public Methods

        ~Plugin()
        {
            // Passes false, so the finalizer path only sets the _disposed flag and never calls
            // into the core.
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public sealed override void Dispose()

        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// An Identity Design implementation of Dispose. Releases both managed and unmanaged
        /// resources.
        /// </summary>
        /// <param name="disposing">True if disposing is being called, false if a finalizer is
        /// active and is just trying to clean up.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Logged before the _disposed check, so repeated calls still produce a log entry.
            _logger.Info("Dispose called.");

            // Check to see if Dispose has already been called.
            if (_disposed)
            {
                return;
            }

            // If disposing equals true, dispose all managed
            // and unmanaged resources.
            if (disposing)
            {
                // Only the explicit Dispose path reaches the core; the finalizer path skips it
                // because the core is another managed object.
                _pluginCore.Dispose();
            }

            _disposed = true;
        }

        #endregion IDisposable Members

        #region Public Methods

        public override void ApplyConfiguration(bool restartIfNeeded)
        {
            // Both overloads share ApplyConfigurationImpl; this one passes a null progress sink.
            ApplyConfigurationImpl(restartIfNeeded, null);
        }

        public override void ApplyConfiguration(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress)
        {
            ApplyConfigurationImpl(restartIfNeeded, progress);
        }

        /// <summary>
        /// Runs UI validation first, so an invalid form never reaches the core. ValidateUI returns
        /// an empty string when the form is valid, and any other text becomes an
        /// InvalidConfigurationException carrying that text. After the core applies, the line names
        /// are re-read. The reporter posts 0, 95 and 100 percent, while the core receives the raw
        /// progress object and reports its own steps in between. Each exception is logged at a
        /// level chosen by its type and rethrown unchanged.
        /// </summary>
        private void ApplyConfigurationImpl(bool restartIfNeeded, IProgress<ConfigurationApplyProgressState> progress)
        {
            _logger.Info("ApplyConfiguration called. restartIfNeeded={0}", restartIfNeeded);
            IsPluginBusy = true;

            // The reporter is created even when progress is null, as it is with the
            // single-argument overload.
            ConfigurationApplyProgressReporter reporter = new ConfigurationApplyProgressReporter(progress);
            reporter.ReportProgress(0, "Starting...");

            try
            {
                string errorMessage = ValidateUI();
                if (errorMessage != "")
                {
                    throw new InvalidConfigurationException(errorMessage);
                }

                _pluginCore.ApplyConfiguration(restartIfNeeded, progress);

                // Set only when a restart was requested and the server now reports no application
                // running. This flag outlives the IsPluginBusy reset in finally, so the host stays busy
                // until OnRunningApplicationChanged reports the next application state.
                IsMulticamShuttingDown = restartIfNeeded && RunningApplication == XTServerApplicationState.NoApplicationRunning;
                reporter.ReportProgress(95, "Refreshing configuration lines.");
                ConfigurationNames = _pluginCore.GetConfigurationLineNames();

                reporter.ReportProgress(100, "Finished.");
            }
            catch (InvalidConfigurationException ex)
            {
                _logger.Error("InvalidConfigurationException caught ! Message={0}, ErrorCode={1}", ex.Message, ex.ErrorCode);
                throw;
            }
            catch (ApplicationRestartRequiredException ex)
            {
                _logger.Error("ApplicationRestartRequiredException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (UnableToApplyConfigurationToProductException ex)
            {
                _logger.Error("UnableToApplyConfigurationToProductException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Validates the UI before asking the core. When the UI check fails, it returns false with
        /// the UI message and never contacts the core. Unlike apply, it leaves IsPluginBusy
        /// untouched.
        /// </summary>
        public override bool CheckConfiguration(out string errorMessage)
        {
            _logger.Info("CheckConfiguration called.");

            try
            {
                string uiValidationError = ValidateUI();
                if (uiValidationError != "")
                {
                    errorMessage = uiValidationError;
                    return false;
                }

                return _pluginCore.CheckConfiguration(out errorMessage);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// An empty string means the UI has no validation errors; callers compare against "" rather
        /// than null.
        /// </summary>
        private string ValidateUI()
        {
            return PluginViewModel.UIEngineServices.UIValidationService.ValidateUI();
        }

        /// <summary>
        /// Wraps the core copy in the busy bracket; the finally block releases busy whether the
        /// copy succeeds or throws.
        /// </summary>
        public override void CopyConfig()
        {
            _logger.Info("CopyConfig called.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.CopyConfig();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// pasteOptions is passed to the core as received. UnrecognizedConfigurationException and
        /// PluginException are logged as errors and anything else as fatal; all are rethrown.
        /// </summary>
        public override void PasteConfig(Collection<string> pasteOptions)
        {
            _logger.Info("PasteConfig called.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.PasteConfig(pasteOptions);
            }
            catch (UnrecognizedConfigurationException ex)
            {
                _logger.Error("UnrecognizedConfigurationException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (PluginException ex)
            {
                _logger.Error("PluginException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        public override bool CanCopyPaste()
        {
            _logger.Info("CanCopyPaste called.");
            
            // Always reports that copy and paste are supported, without asking the core.
            return true;
        }

        public override Collection<string> GetPasteOptions()
        {
            _logger.Info("GetPasteOptions called.");

            try
            {
                return new Collection<string>(_pluginCore.GetPasteOptions());
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The core file is written first and the volatile-parameter sidecar second. If the core
        /// export throws, no sidecar is written; if the sidecar write throws, the main file is
        /// already on disk.
        /// </summary>
        public override void ExportConfigFile(string filePath)
        {
            _logger.Info("ExportConfigFile called. filePath={0}", filePath);
            try
            {
                _pluginCore.ExportConfigFile(filePath);
                ExportVolatileParametersFile(filePath);
            }
            catch (IOException ex)
            {
                _logger.Error("IOException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Serializes the view model's volatile parameter identifiers to JSON and overwrites any
        /// existing sidecar at the derived path.
        /// </summary>
        private void ExportVolatileParametersFile(string filePath)
        {
            var json = JsonConvert.SerializeObject(PluginViewModel.UIEngineServices.VolatileParametersService.VolatileParameterIdentifiers);
            File.WriteAllText(GetVolatileParametersFilePath(filePath), json);
        }

        /// <summary>
        /// Derives the sidecar path from the configuration path. If ConfigurationFilesHelper gives
        /// directory D, base name N and extension E, the result is D combined with N +
        /// "_volatileParameters" + E, so the sidecar keeps the main file's extension.
        /// </summary>
        private string GetVolatileParametersFilePath(string filePath)
        {
            var helper = new ConfigurationFilesHelper(filePath);
            return Path.Combine(helper.DirectoryPath, helper.FileNameWithoutExtension + "_volatileParameters" + helper.FileExtension);
        }

        /// <summary>
        /// When infrastructure parameters are not imported, the user may first be asked to confirm
        /// the overwrite. A refusal returns without importing, and the finally still clears
        /// IsPluginBusy. Volatile parameters are restored from the sidecar only when infrastructure
        /// parameters are imported, and only after the core import succeeds.
        /// </summary>
        public override void ImportConfigFile(string filePath, bool importInfrastructureParameters)
        {
            _logger.Info("ImportConfigFile called. filePath={0} importInfrastructureParameters={1}", filePath, importInfrastructureParameters);
            IsPluginBusy = true;

            try
            {
                if (!importInfrastructureParameters && IsImportCancelled())
                {
                    return;
                }

                _pluginCore.ImportConfigFile(filePath, importInfrastructureParameters);

                if (importInfrastructureParameters)
                {
                    // GetVolatileParametersFromFile returns null when the sidecar is missing or
                    // unreadable, and that null is passed on as is.
                    PluginViewModel.UIEngineServices.VolatileParametersService.SetVolatileParameters(GetVolatileParametersFromFile(filePath));
                }
            }
            catch (IOException ex)
            {
                _logger.Error("IOException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (UnrecognizedConfigurationException ex)
            {
                _logger.Error("UnrecognizedConfigurationException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Every read or JSON failure is logged and turned into null instead of an exception, so an
        /// import with no sidecar still completes.
        /// </summary>
        private IEnumerable<string> GetVolatileParametersFromFile(string filePath)
        {
            try
            {
                var json = File.ReadAllText(GetVolatileParametersFilePath(filePath));
                return JsonConvert.DeserializeObject<IEnumerable<string>>(json);
            }
            catch (Exception exception)
            {
                _logger.Error("Exception caught while reading volatile parameters from file !", exception);
                return null;
            }
        }

        /// <summary>
        /// Prompts only when the plug-in is in advanced mode or has pending changes, and returns
        /// true only if the user declines. Because of short-circuit evaluation, advanced mode skips
        /// the pending-changes query, which can throw.
        /// </summary>
        private bool IsImportCancelled()
        {
            if (IsAdvancedMode || AreConfigurationChangesPending())
            {
                if (!ConfirmationMessageBoxProvider.ShowMessageBox("Importing this configuration will overwrite your current configuration. Continue ?"))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns the same DockPanel built in Init on every call, so the host always receives one
        /// shared view instance.
        /// </summary>
        public override FrameworkElement GetConfigurationPanel()
        {
            _logger.Info("GetConfigurationPanel called.");

            try
            {
                return _pluginContainer;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads the embedded PNG resource, decodes it and re-encodes it as PNG bytes. If the
        /// resource name is not found, GetManifestResourceStream returns null, and the resulting
        /// failure is logged and rethrown. The using declarations keep the stream and image alive
        /// until the method returns, after the bytes are copied out.
        /// </summary>
        public override byte[] GetProductIcon()
        {
            _logger.Info("GetProductIcon called.");
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using Stream fileStream = assembly.GetManifestResourceStream("Torbetor.Multicam.Configuration.PluginUI.Resource.images.xt3_6u_64.png");
                using System.Drawing.Image img = System.Drawing.Image.FromStream(fileStream);
                using (MemoryStream ms = new MemoryStream())
                {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Follows the same path as GetProductIcon, but for the embedded .ico resource, which is
        /// written back out through Icon.Save.
        /// </summary>
        public override byte[] GetFileIcon()
        {
            _logger.Info("GetFileIcon called.");
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using Stream fileStream = assembly.GetManifestResourceStream("Torbetor.Multicam.Configuration.PluginUI.Resource.images.Multicam.ico");
                using Icon icon = new Icon(fileStream);
                using (MemoryStream ms = new MemoryStream())
                {
                    icon.Save(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        public override string GetProductType()
        {
            _logger.Info("GetProductType called.");
            try
            {
                return _pluginCore.GetProductType();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        public override Version GetProductVersion()
        {
            _logger.Info("GetProductVersion called.");
            try
            {
                return _pluginCore.GetProductVersion();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        public override bool HasAdvancedView()
        {
            _logger.Info("HasAdvancedView called.");
            try
            {
                return _pluginCore.HasAdvancedView();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Asks the core's IsPluginModified. AreConfigurationChangesPending, used by the import
        /// prompt, asks the core's IsConfigurationModified instead.
        /// </summary>
        public override bool IsConfigurationModified()
        {
            _logger.Info("IsConfigurationModified called.");

            try
            {
                return _pluginCore.IsPluginModified();
            }
            catch (UnableToRetrieveConfigurationException ex)
            {
                _logger.Error("UnableToRetrieveConfigurationException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Line names are re-read only after the core refresh succeeds, so a failed refresh leaves
        /// ConfigurationNames as it was.
        /// </summary>
        public override void RefreshConfiguration()
        {
            _logger.Info("RefreshConfiguration called.");
            IsPluginBusy = true;
            try
            {
                _pluginCore.RefreshConfiguration();
                ConfigurationNames = _pluginCore.GetConfigurationLineNames();
            }
            catch (UnableToRetrieveConfigurationException ex)
            {
                _logger.Error("UnableToRetrieveConfigurationException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Wraps the host's Configuration content in a TruckConfiguration before passing it on. The
        /// log call and busy flag sit inside the try, so a failure there is also logged and
        /// rethrown.
        /// </summary>
        public override void SetConfiguration(FirstLevelConfiguration truckConfiguration)
        {
            try
            {
                _logger.Info("SetConfiguration called.");
                IsPluginBusy = true;

                TruckConfiguration newConfig = new TruckConfiguration(truckConfiguration.Configuration);

                _pluginCore.SetConfiguration(newConfig);
            }
            catch (InvalidConfigurationException ex)
            {
                _logger.Error("InvalidConfigurationException caught ! Message={0}, ErrorCode={1}", ex.Message, ex.ErrorCode);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Plug-in-local parameters are answered first, without asking the core for metadata.
        /// Otherwise the metadata's runtime type picks the typed read. int and bool values come
        /// back through ToString, so a bool yields "True" or "False". Strings are returned as is,
        /// and enums return the core's text form. Any other metadata type raises
        /// InvalidParameterException, which is logged and rethrown. Reads set no busy flag.
        /// </summary>
        public override string GetParameterValue(string parameterID)
        {
            _logger.Info("GetParameterValue called. parameterID={0}", parameterID);

            if (IsPluginParameter(parameterID))
            {
                return GetPluginParameterValue(parameterID);
            }

            Parameter parameter;

            try
            {
                parameter = _pluginCore.GetParameterMetadata(parameterID);
                if (parameter is Parameter<int>)
                {
                    return _pluginCore.GetParameterValue<int>(parameterID).ToString();
                }
                if (parameter is Parameter<string>)
                {
                    return _pluginCore.GetParameterValue<string>(parameterID);
                }
                if (parameter is Parameter<bool>)
                {
                    return _pluginCore.GetParameterValue<bool>(parameterID).ToString();
                }
                if (parameter is Parameter<Enum>)
                {
                    return _pluginCore.GetEnumParameterValueText(parameterID);
                }

                throw new InvalidParameterException("Parameter type not supported.");
            }
            catch (InvalidParameterException ex)
            {
                _logger.Error("InvalidParameterException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        #region Plugin Parameters

        /// <summary>
        /// Only this one identifier is handled locally; every other identifier goes to the core.
        /// </summary>
        private bool IsPluginParameter(string parameterID)
        {
            if (parameterID == "/status/disks/video/clearrequest")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns "True" while the core reports any pending clear operation other than Unknown,
        /// and "False" otherwise. GetParameterValue calls it only after IsPluginParameter matched,
        /// so the throw covers other callers.
        /// </summary>
        private string GetPluginParameterValue(string parameterID)
        {
            if (parameterID == "/status/disks/video/clearrequest")
            {
                return (_pluginCore.PendingClearVideoDisksOperation != ClearVideoDisksOperation.Unknown).ToString();
            }

            throw new UnkownParameterException() { Parameter = parameterID };
        }

        #endregion Plugin Parameters

        /// <summary>
        /// Picks the typed write from the parameter's metadata and parses the text to match. For an
        /// int parameter, "abc" throws FormatException, which becomes
        /// InvalidConfigurationException("Invalid value type."). "99999999999" throws
        /// OverflowException instead, which matches neither mapped type, so it reaches the general
        /// catch and is rethrown unchanged. bool.Parse accepts "true" or "False" in any case but
        /// rejects "1".
        /// </summary>
        public override void SetParameterValue(string parameterId, string parameterValue)
        {
            _logger.Info("SetParameterValue called. parameterID={0}, parameterValue={1}", parameterId, parameterValue);

            IsPluginBusy = true;

            try
            {
                Parameter parameter = _pluginCore.GetParameterMetadata(parameterId);

                if (parameter is Parameter<int>)
                {
                    _pluginCore.SetParameterValue<int>(parameterId, int.Parse(parameterValue));
                }
                else if (parameter is Parameter<string>)
                {
                    _pluginCore.SetParameterValue<string>(parameterId, parameterValue);
                }
                else if (parameter is Parameter<bool>)
                {
                    _pluginCore.SetParameterValue<bool>(parameterId, bool.Parse(parameterValue));
                }
                else if (parameter is Parameter<Enum>)
                {
                    // Enum values need the concrete enum type at run time, so they go through
                    // reflection instead of a direct generic call.
                    SetEnumParameterValue(parameter, parameterValue);
                }
                else
                {
                    throw new InvalidParameterException("Parameter type not supported.");
                }
            }
            catch (InvalidConfigurationException ex)
            {
                _logger.Error("InvalidConfigurationException caught ! Message={0}, ErrorCode={1}", ex.Message, ex.ErrorCode);
                throw;
            }
            catch (InvalidParameterException ex)
            {
                _logger.Error("InvalidParameterException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (ArgumentException ex)
            {
                _logger.Error("ArgumentException caught ! Message={0}. Throwing InvalidConfiguraitonException.", ex.Message);
                throw new InvalidConfigurationException("Invalid value type.");
            }
            catch (FormatException ex)
            {
                _logger.Error("FormatException caught ! Message={0}. Throwing InvalidConfiguraitonException.", ex.Message);
                throw new InvalidConfigurationException("Invalid value type.");
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Reads the concrete enum type from the metadata and parses the text with Enum.Parse,
        /// which takes case-sensitive names or a numeric string. It then builds
        /// IPluginCore.SetParameterValue&lt;T&gt; for that type and invokes it with the metadata's
        /// UriSubPath. An unknown name throws ArgumentException, which SetParameterValue maps to
        /// InvalidConfigurationException.
        /// </summary>
        private void SetEnumParameterValue(Parameter parameter, string parameterValue)
        {
            try
            {
                Type enumType = ((parameter as Parameter<Enum>).Metadata as EnumParameterMetadata).EnumType;
                object enumValue = Enum.Parse(enumType, parameterValue);

                MethodInfo method = typeof(IPluginCore).GetMethod("SetParameterValue").MakeGenericMethod(enumType);
                method.Invoke(_pluginCore, new object[] { parameter.UriSubPath, enumValue });
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps whatever the core throws. Rethrowing the inner exception lets
                // SetParameterValue's typed catch blocks see the core's own exception type.
                if (ex.InnerException != null)
                    throw ex.InnerException;
                throw;
            }
        }

        /// <summary>
        /// Returns the embedded XML resource as text; the reader and its stream are disposed when
        /// the method returns.
        /// </summary>
        public override string GetFirstLevelParameterValuesFile()
        {
            _logger.Info("GetFirstLevelParameterValuesFile called.");
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                using StreamReader reader = new StreamReader(assembly.GetManifestResourceStream("Torbetor.Multicam.Configuration.PluginUI.Resource.FirstLevelConfigurationValues.xml"));
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Switches the plug-in to online mode.
        /// </summary>
        /// <param name="ipAddress">IP Address that will be used for multicam requests.</param>
        /// <param name="subNetMask">Not used</param>
        public override void SwitchToOnlineMode(IPAddress ipAddress, IPAddress subNetMask)
        {
            _logger.Info("SwitchToOnlineMode called. ipAddress={0}, subNetMask={1}", ipAddress, subNetMask);
            SwitchToOnlineModeImpl(ipAddress, subNetMask);
        }

        /// <summary>
        /// On success, the core goes online, volatile parameters are reset from the core's
        /// configuration and then disabled, line names are re-read, and the failure flag is
        /// cleared. A core ConfigurationException becomes a PluginException with the same message,
        /// and anything else is rethrown as is. Both failure paths set the flag that lets a later
        /// connection-restored event retry. The finally block mirrors the core's online state into
        /// the view model whether or not the switch worked.
        /// </summary>
        internal void SwitchToOnlineModeImpl(IPAddress ipAddress, IPAddress subNetMask)
        {
            IsPluginBusy = true;

            try
            {
                _pluginCore.SwitchToOnlineMode(ipAddress);

                PluginViewModel.UIEngineServices.VolatileParametersService.ResetVolatileParameters(_pluginCore.Configuration);
                PluginViewModel.UIEngineServices.VolatileParametersService.DisableVolatileParameters();

                ConfigurationNames = _pluginCore.GetConfigurationLineNames();

                _lastSwitchToOnlineModeFailed = false;
            }
            catch (Torbetor.Multicam.Configuration.CoreLib.Net.ConfigurationException ex)
            {
                _logger.Fatal("ConfigurationException caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                _lastSwitchToOnlineModeFailed = true;
                throw new PluginException(ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                _lastSwitchToOnlineModeFailed = true;
                throw;
            }
            finally
            {
                PluginViewModel.IsPluginOnline = _pluginCore.IsOnline();
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Retries switching the plug-in to online mode.
        /// </summary>
        internal void RetrySwitchToOnlineMode()
        {
            // Uses the same steps and failure handling as SwitchToOnlineModeImpl, but calls the
            // core's parameterless SwitchToOnlineMode, so no address is supplied here. It is
            // called from OnPluginConnectionStatusChanged, so an exception propagates to whatever
            // raised the core's connection event.
            _logger.Info("Internal RetrySwitchToOnlineMode called.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.SwitchToOnlineMode();

                PluginViewModel.UIEngineServices.VolatileParametersService.ResetVolatileParameters(_pluginCore.Configuration);
                PluginViewModel.UIEngineServices.VolatileParametersService.DisableVolatileParameters();

                ConfigurationNames = _pluginCore.GetConfigurationLineNames();

                _lastSwitchToOnlineModeFailed = false;
            }
            catch (Torbetor.Multicam.Configuration.CoreLib.Net.ConfigurationException ex)
            {
                _logger.Fatal("ConfigurationException caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                _lastSwitchToOnlineModeFailed = true;
                throw new PluginException(ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                _lastSwitchToOnlineModeFailed = true;
                throw;
            }
            finally
            {
                PluginViewModel.IsPluginOnline = _pluginCore.IsOnline();
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Whatever the core does, the finally block clears the failure flag and both server-state
        /// flags before releasing busy. IsPluginBusy is still true while the other two are cleared,
        /// so the aggregate stays true until the last line and the host gets a single ready
        /// notification.
        /// </summary>
        public override void SwitchToOfflineMode()
        {
            _logger.Info("SwitchToOfflineMode called.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.SwitchToOfflineMode();
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                PluginViewModel.IsPluginOnline = _pluginCore.IsOnline();
                _lastSwitchToOnlineModeFailed = false;
                IsWaitingForCompatibleApplication = false;
                IsMulticamShuttingDown = false;
                IsPluginBusy = false;
            }
        }

        public override int GetHeartBeatCount()
        {
            // Taken from the view, not from the core.
            return _pluginView.GetHeartBeatCount();
        }

        internal bool IsOnline()
        {
            return _pluginCore.IsOnline();
        }

        /// <summary>
        /// An UnableToRetrieveConfigurationException is logged only: the caller gets no exception
        /// and the line names are not re-read. Other exceptions are rethrown.
        /// </summary>
        internal void SetConfigurationLineNumber(int configLine)
        {
            IsPluginBusy = true;
            try
            {
                _pluginCore.SetConfigurationLineNumber(configLine);
                ConfigurationNames = _pluginCore.GetConfigurationLineNames();
            }
            catch (UnableToRetrieveConfigurationException ex)
            {
                _logger.Error("UnableToRetrieveConfigurationException caught ! Message={0}", ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        internal bool AreConfigurationChangesPending()
        {
            _logger.Info("AreConfigurationChangesPending called.");
            try
            {
                return _pluginCore.IsConfigurationModified();
            }
            catch (UnableToRetrieveConfigurationException ex)
            {
                _logger.Error("UnableToRetrieveConfigurationException caught ! Message={0}", ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
        }

        /// <summary>
        /// An UnableToRetrieveConfigurationException from the core is logged and swallowed; other
        /// failures are rethrown.
        /// </summary>
        internal void SwitchToBasicView()
        {
            _logger.Info("Switching to basic view.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.SwitchToBasicView();
            }
            catch (UnableToRetrieveConfigurationException ex)
            {
                _logger.Error("UnableToRetrieveConfigurationException caught ! Message={0}", ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Here an UnableToApplyConfigurationToProductException is logged and swallowed; other
        /// failures are rethrown.
        /// </summary>
        internal void SwitchToAdvancedView()
        {
            _logger.Info("Switching to advanced view.");
            IsPluginBusy = true;

            try
            {
                _pluginCore.SwitchToAdvancedView();
            }
            catch (UnableToApplyConfigurationToProductException ex)
            {
                _logger.Error("UnableToApplyConfigurationToProductException caught ! Message={0}", ex.Message);
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }

        /// <summary>
        /// Any application change ends the shutting-down state. If no application or Mulboot runs,
        /// waiting takes over. For example, a restart followed by no application keeps the
        /// host busy without a gap; a compatible state releases it.
        /// </summary>
        private void OnRunningApplicationChanged(object sender, RunningXTServerApplicationChangedEventArgs e)
        {
            if (e.NewRunningApplication == XTServerApplicationState.NoApplicationRunning || e.NewRunningApplication == XTServerApplicationState.Mulboot)
            {
                IsWaitingForCompatibleApplication = true;
            }
            else
            {
                IsWaitingForCompatibleApplication = false;
            }
            IsMulticamShuttingDown = false;

            PluginViewModel.UpdateBusyIndication();
        }

        private void OnPluginSynchronized(object sender, bool syncSucceeded)
        {
            // A false syncSucceeded marks the last sync as failed, and the next successful sync
            // clears the mark.
            HasLastSyncFailed = !syncSucceeded;
        }

        /// <summary>
        /// e is true when the connection is healthy, since the issue flag is set to its negation.
        /// The outer test passes only when the status actually changes. With the issue flag true
        /// and e true, the flag becomes false and, if the last online switch failed, the switch is
        /// retried. Repeated events with the same status do nothing.
        /// </summary>
        private void OnPluginConnectionStatusChanged(object sender, bool e)
        {
            if (PluginViewModel.IsConnectionIssueDetected == e)
            {
                PluginViewModel.IsConnectionIssueDetected = !e;

                if (e == true)
                {
                    if (_lastSwitchToOnlineModeFailed)
                    {
                        RetrySwitchToOnlineMode();
                    }
                }
            }
        }

        private void OnTargetedConfigurationLineChanged(object sender, TargetedConfigurationLineChangedEventArgs e)
        {
            PluginViewModel.SetSelectedConfigurationLineNumber(e.TargetedConfigurationLine);
        }

        private void OnPendingClearVideoDisksChanged(object sender, PendingClearVideoDisksOperationChangedEventArgs e)
        {
            PluginViewModel.SetPendingClearVideoDisksWarning(e.Operation);
        }

        /// <summary>
        /// Reports that no GbE connections are needed for any connection type; the recorder variant
        /// below does the same.
        /// </summary>
        public override int GetRequiredGbeConnectionsPerXTServer(string connectionType)
        {
            _logger.Info("GetRequiredGbeConnectionsPerXTServer called. connectionType={0}", connectionType);

            return 0;
        }

        public override int GetRequiredGbeConnectionsPerXTServerRecorder(string connectionType)
        {
            _logger.Info("GetRequiredGbeConnectionsPerXTServerRecorder called. connectionType={0}", connectionType);

            return 0;
        }

        /// <summary>
        /// This method and the two unique-value methods below always return empty read-only
        /// collections, so the plug-in adds no required or unique values.
        /// </summary>
        public override ReadOnlyCollection<RequiredValue> GetRequiredValues()
        {
            _logger.Info("GetRequiredValues called.");

            return new List<RequiredValue>().AsReadOnly();
        }

        public override ReadOnlyDictionary<string, string> GetUniqueValuePairs()
        {
            _logger.Info("GetUniqueValuePairs called.");

            Dictionary<string, string> list = new Dictionary<string, string>();
            return new ReadOnlyDictionary<string, string>(list);
        }

        public override ReadOnlyCollection<string> GetUniqueValues()
        {
            _logger.Info("GetUniqueValues called.");

            return new List<string>().AsReadOnly();
        }

        public override bool MustAccessAllNetworks()
        {
            _logger.Info("MustAccessAllNetworks called.");

            return false;
        }

        /// <summary>
        /// A command with empty confirmation text runs without prompting. Otherwise a declined
        /// prompt returns early without contacting the core, and the finally still clears busy.
        /// </summary>
        public override void ExecuteCustomCommand(CustomCommand customCommand)
        {
            _logger.Info("ExecuteCustomCommand called. customCommand.Command={0} .Text={1}", customCommand.Command, customCommand.Text);
            IsPluginBusy = true;
            try
            {
                string confirmationMessage = GetConfirmationMessage(customCommand);
                if (confirmationMessage != "" && !ConfirmationMessageBoxProvider.ShowMessageBox(confirmationMessage))
                {
                    return;
                }

                _pluginCore.ExecuteCustomCommand(customCommand);
            }
            catch (PluginException ex)
            {
                _logger.Error("PluginException caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                throw;
            }
            finally
            {
                IsPluginBusy = false;
            }
        }



        private string GetConfirmationMessage(CustomCommand customCommand)
        {
            return CustomCommandsConfirmationMessages.GetMessage(customCommand);
        }

        private void SetClearVideoDisksOperation(ClearVideoDisksOperation operation)
        {
            _pluginCore.SetClearVideoDisksOperation(operation);
        }

        /// <summary>
        /// This method and GetSetupCustomCommands return the core's collections directly, without
        /// the log-and-rethrow wrapper the other overrides use.
        /// </summary>
        public override ReadOnlyCollection<CustomCommand> GetPluginCustomCommands()
        {
            _logger.Info("GetPluginCustomCommands called.");
            return _pluginCore.GetPluginCustomCommands();
        }

        public override ReadOnlyCollection<CustomCommand> GetSetupCustomCommands()
        {
            _logger.Info("GetSetupCustomCommands called.");
            return _pluginCore.GetSetupCustomCommands();
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Each of the three flag setters writes the view model first and then recomputes the
        /// aggregate, so UpdateIsBusyStatus reads the new value.
        /// </summary>
        private void SetPluginIsBusy(bool isBusy)
        {
            PluginViewModel.IsPluginBusy = isBusy;
            UpdateIsBusyStatus();
        }

        private void SetIsWaitingForCompatibleApplication(bool value)
        {
            PluginViewModel.IsWaitingForCompatibleApplication = value;
            UpdateIsBusyStatus();
        }

        private void SetIsMulticamShuttingDown(bool value)
        {
            PluginViewModel.IsMulticamShuttingDown = value;
            UpdateIsBusyStatus();
        }

        /// <summary>
        /// Aggregates the three flags and notifies only on a change. Setting IsPluginBusy true
        /// makes the aggregate true and raises PluginIsBusy. Then setting
        /// IsWaitingForCompatibleApplication true keeps it true with no event, and so does setting
        /// IsPluginBusy back to false. Only when waiting is also cleared does the aggregate drop to
        /// false and raise PluginIsReady.
        /// </summary>
        private void UpdateIsBusyStatus()
        {
            bool isBusy = IsPluginBusy || 
                          IsWaitingForCompatibleApplication || 
                          IsMulticamShuttingDown;
            if (isBusy != _isBusy)
            {
                _isBusy = isBusy;
                NotifyIsBusy(isBusy);
            }
        }

        /// <summary>
        /// Invokes each listener separately with BeginInvoke, passing this instance's runtime type
        /// name and no callback, so the caller does not wait for handlers. The empty default
        /// delegates keep GetInvocationList from failing when the host has not subscribed.
        /// </summary>
        private void NotifyIsBusy(bool isBusy)
        {            
            if (isBusy)
            {
                foreach (Delegate listener in PluginIsBusy.GetInvocationList())
                {
                    PluginIsBusyEventHandler handler = (PluginIsBusyEventHandler)listener;
                    handler.BeginInvoke(this.GetType().Name, null, null);
                }
            }
            else
            {
                foreach (Delegate listener in PluginIsReady.GetInvocationList())
                {
                    PluginIsReadyEventHandler handler = (PluginIsReadyEventHandler)listener;
                    handler.BeginInvoke(this.GetType().Name, null, null);
                }
            }
        }

        /// <summary>
        /// Rebuilds the UI engine's network list from the truck setup. Any failure is logged and
        /// swallowed, leaving the previously set networks in place; this includes a null gateway or
        /// a setup that fails to deserialize.
        /// </summary>
        private void UpdateTruckSetupNetworks()
        {
            try
            {
                Truck.Configuration.TruckSetup.TruckSetup truckSetup = Truck.Configuration.TruckSetup.TruckSetup.Deserialize(TruckSetupGateway.GetSetup());

                List<NetworkConfiguration> networks = new List<NetworkConfiguration>();

                foreach (Truck.Configuration.TruckSetup.Network network in truckSetup.Networks)
                {
                    networks.Add(ToUIEngineNetwork(network));
                }

                PluginViewModel.UIEngineServices.NetworksService.SetNetworks(networks);
            }
            catch (Exception ex)
            {
                _logger.Error("Exception caught ! {0}:{1}",
                    ex.GetType().ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Copies only the name, subnet mask and default gateway into the UI engine type.
        /// </summary>
        private NetworkConfiguration ToUIEngineNetwork(Truck.Configuration.TruckSetup.Network network)
        {
            return new NetworkConfiguration()
            {
                Name = network.Name,
                SubnetMask = network.SubnetMask,
                DefaultGateway = network.DefaultGateway
            };
        }

        /// <summary>
        /// Only a ConfigurationException from the name lookup becomes "Unknown parameter"; any
        /// other exception propagates to the host.
        /// </summary>
        public override string GetUserFriendlyParameterName(string parameterID)
        {
            _logger.Info("GetUserFriendlyParameterName called. parameterID={0}", parameterID);
            try
            {
                return ParameterNames.GetName(parameterID);
            }
            catch (Torbetor.Multicam.Configuration.CoreLib.Net.ConfigurationException ex)
            {
                _logger.Fatal("Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                return "Unknown parameter";
            }
        }

        public override void OnConfigurationPanelHidden()
        {
            _logger.Info("OnConfigurationPanelHidden called.");
        }

        /// <summary>
        /// Refreshes the network list each time the host shows the panel, so changes to the truck
        /// setup appear without rebuilding the plug-in.
        /// </summary>
        public override void OnConfigurationPanelVisible()
        {
            _logger.Info("OnConfigurationPanelVisible called.");
            UpdateTruckSetupNetworks();
        }

        #endregion Private Methods
    }
}
