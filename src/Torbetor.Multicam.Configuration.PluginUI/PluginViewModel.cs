using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Torbetor.Multicam.Configuration.PluginCore;
using Torbetor.Multicam.Configuration.Protocol;
using Microsoft.Practices.Prism.Mvvm;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using NLog;
using IConfiguration = Torbetor.Multicam.Configuration.CoreLib.Net.IConfiguration;
using Torbetor.Multicam.Configuration.PluginUI.Themes;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using System.Windows.Threading;
using System.Windows.Controls;
using Truck.Configuration.Plugin.Events;



namespace Torbetor.Multicam.Configuration.PluginUI
{
    /// <summary>
    /// View model behind the settings panel. It mirrors the plugin's state into bindable properties
    /// and turns the operator's line choice and basic/advanced toggle into calls on the plugin.
    /// </summary>
    public class PluginViewModel : BindableBase
    {
        #region Constructor, destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plugin"></param>
        public PluginViewModel(Plugin plugin)
        {
            _plugin = plugin;

            // These three subscriptions are never removed, so the plugin keeps this view model
            // alive for as long as the plugin itself lives.
            _plugin.RunningApplicationChanged += OnRunningApplicationChanged;
            _plugin.ServerConfigurationLocked += OnServerConfigurationLocked;
            _plugin.LoadedServerConfigurationLineChanged += OnLoadedServerConfigurationLineChanged;

            _uiEngineServices = new Services(_plugin.Configuration);

            // The view model listens to its own PropertyChanged so that setting
            // SelectedConfigurationLineIndex from anywhere also pushes the line to the server.
            PropertyChanged += OnPropertyChanged;
            ConfigurationLineUISelectionChangedCommand = new DelegateCommand(OnConfigurationLineUISelectionChanged);


        }

        #endregion

        #region Events
        /// <summary>
        /// The plug-in's own events, for the view
        /// </summary>
        public event SwitchedToBasicEventHandler SwitchedToBasicView
        {
            add { _plugin.SwitchedToBasicView += value; }
            remove { _plugin.SwitchedToBasicView -= value; }
        }

        public event SwitchedToAdvancedViewEventHandler SwitchedToAdvancedView
        {
            add { _plugin.SwitchedToAdvancedView += value; }
            remove { _plugin.SwitchedToAdvancedView -= value; }
        }

        public event ConfigurationChangedEventHandler ConfigurationChanged
        {
            add { _plugin.ConfigurationChanged += value; }
            remove { _plugin.ConfigurationChanged -= value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Set the selected configuration-line  number also taking care of the index. This will avoid to have a 16 - 15 != 1 
        /// </summary>
        /// <param name="configurationLineNumber"></param>
        public void SetSelectedConfigurationLineNumber(int configurationLineNumber)
        {
            // The UI works with zero-based indexes and the server with line numbers 1 to 16. For
            // example, line 16 becomes index 15.
            SelectedConfigurationLineIndex = configurationLineNumber - 1;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Set the selected configuration-line to the remote plugin
        /// </summary>
        private void SetPluginSelectedConfigurationLineNumber(int selectedConfigLine)
        {
            // When the plugin is offline nothing is sent and the mismatch flag is not refreshed
            // either.
            if (!_plugin.IsOnline())
            {
                return;
            }

            // The remote call runs on a pool thread so the UI thread does not wait on the network.
            // The mismatch check below runs straight away and does not wait for the call to
            // finish.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    _plugin.SetConfigurationLineNumber(selectedConfigLine);
                }
                catch (Exception ex)
                {
                    // A failure is only logged. The local selection stays at the new line even if
                    // the server never received it.
                    _logger.Error("SetPluginSelectedConfigLine : Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                }
            });

            UpdateIsServerConfigLineDifferent();
        }


        /// <summary>
        /// Message box used to show that user interactions can override modifications.
        /// </summary>
        /// <returns>True if the user wants to overwrite his configuration and not stay on current line</returns>
        private bool CanOverwriteConfiguration()
        {
            try
            {
                // This has to run on the UI thread, because the dialog blocks until the operator
                // answers.
                return ConfirmationMessageBoxProvider.ShowMessageBox("The selected configuration line will overwrite your current configuration. Continue ?");
            }
            catch (Exception ex)
            {
                _logger.Error("Exception caught in OverwritePendingChangesMessageBox.ConfirmOverwritePendingChangesWithConfigLineChang ! Considering user confirms.", ex);
                // If the dialog cannot be shown, the change goes ahead as if the operator had
                // confirmed it.
                return true;  // better for the user experience
            }
        }
        /// <summary>
        /// Advanced mode changed in the UI.
        /// </summary>
        /// <param name="isAdvancedMode">Advanced mode or not</param>
        private void OnIsAdvancedModeChanged(bool isAdvancedMode)
        {
            // The plugin's view switch runs on a pool thread. The panel flags change only after
            // the switch returns without throwing, so a failed switch leaves the panels as they
            // were while IsAdvancedMode already holds the new value.
            if (isAdvancedMode)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        _plugin.SwitchToAdvancedView();

                        BasicAdvancedToggleButtonText = "Basic";
                        IsBasicPanelVisible = false;
                        IsAdvancedPanelVisible = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("SetPluginSelectedConfigLine : Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                    }
                });
            }
            else
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        _plugin.SwitchToBasicView();

                        BasicAdvancedToggleButtonText = "Advanced";
                        IsBasicPanelVisible = true;
                        IsAdvancedPanelVisible = false;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("SetPluginSelectedConfigLine : Exception caught ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                    }
                });
            }
        }


        /// <summary>
        /// Running applicatio changed event handler
        /// </summary>
        private void OnRunningApplicationChanged(object sender, RunningXTServerApplicationChangedEventArgs e)
        {
            SetRunningApplicationState(e.NewRunningApplication);
            UpdateIsServerConfigLineDifferent();
        }


        /// <summary>
        /// Server configuration locked event handler
        /// </summary>
        private void OnServerConfigurationLocked(object sender, bool e)
        {
            SetConfigurationLockedLabel(e);
        }

        /// <summary>
        /// Selected server configuration-line changed event handler
        /// </summary>
        private void OnLoadedServerConfigurationLineChanged(object sender, int e)
        {
            LoadedServerConfigurationLine = e;
        }


        /// <summary>
        /// Configuration-line UI Selection Changed event handler
        /// </summary>
        private void OnConfigurationLineUISelectionChanged()
        {
            // This returns early when the combo box was reset to the committed index, including
            // the reset made just below, so no second confirmation dialog appears.
            if (SelectedUIConfigurationLineIndex == SelectedConfigurationLineIndex)
            {
                return;
            }

            if (IsSelectionChangedCancelled())
            {
                // On cancel the combo box is put back to the committed line, and nothing is sent
                // to the server.
                SelectedUIConfigurationLineIndex = SelectedConfigurationLineIndex;
                return;
            }

            SelectedConfigurationLineIndex = SelectedUIConfigurationLineIndex;
        }
        /// <summary>
        /// Generic Property Changed event handler
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The index is converted back to a one-based line number before it goes to the
                // plugin.
                case "SelectedConfigurationLineIndex": SetPluginSelectedConfigurationLineNumber(SelectedConfigurationLineIndex + 1); break;
                case "IsPluginOnline":
                case "ConfigurationLocked": UpdateIsAdvancedButtonEnabled(); break;
            }
        }


        /// <summary>
        /// Checks if the configuration-line change should be done
        /// </summary>
        /// <returns></returns>
        private bool IsSelectionChangedCancelled()
        {
            // An out-of-range index always cancels. A valid index asks for confirmation only in
            // advanced mode or while plugin changes are pending, and it cancels only if the
            // operator declines.
            if (!IsConfigurationLineIndexValid(SelectedUIConfigurationLineIndex) ||
                ((IsAdvancedMode || _plugin.AreConfigurationChangesPending()) && !CanOverwriteConfiguration()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the list of configuration-line names
        /// </summary>
        /// <param name="configLinesArray">Collection of configuration line names</param>
        public void SetConfigLineNames(string[] configLinesArray)
        {
            // Entries are numbered from 1, for example "3 - name" for the third element. A null
            // array throws before anything is added, after the old list has already been cleared.
            _configurationLineNames.Clear();
            for (int i = 0; i < configLinesArray.Length; i++)
            {
                string configLine = (i + 1).ToString() + " - " + configLinesArray[i];
                _configurationLineNames.Add(configLine);
            }

            // ConfigurationLineNames builds a new collection on each read, so this notification
            // makes the binding fetch a fresh copy.
            OnPropertyChanged("ConfigurationLineNames");
        }


        /// <summary>
        /// Set the current running application
        /// </summary>
        private void SetRunningApplicationState(XTServerApplicationState xTServerApplicationState)
        {
            switch (xTServerApplicationState)
            {
                case XTServerApplicationState.Mulsetup: RunningApplicationState = "Mulsetup is running"; break;
                case XTServerApplicationState.Multicam: RunningApplicationState = "Multicam is running"; break;
                case XTServerApplicationState.Mulboot: RunningApplicationState = "Mulboot is running"; break;
                // Any state other than the three named applications, including unknown values, is
                // shown as no application running.
                default:
                    RunningApplicationState = "No application is running";
                    break;
            }
        }

        /// <summary>
        /// Set the configuration locked label
        /// </summary>
        /// <param name="e"></param>
        private void SetConfigurationLockedLabel(bool e)
        {
            ConfigurationLocked = e;
        }


        /// <summary>
        /// Display warning message to show that record trains will be erased at the next start
        /// </summary>
        public void SetPendingClearVideoDisksWarning(ClearVideoDisksOperation operation)
        {
            // The flag is set first and cleared only for Unknown, no pending operation. An operation not
            // listed here leaves the flag set and keeps the previous warning text.
            IsClearVideoDisksPlanned = true;


            switch (operation)
            {
                case ClearVideoDisksOperation.Unknown:
                    {
                        IsClearVideoDisksPlanned = false;
                        break;
                    }

                case ClearVideoDisksOperation.Infrastructure:
                    {
                        ClearVideoDisksWarningText = "Clear video disks will be performed at next start";
                        break;
                    }

                case ClearVideoDisksOperation.ClearRecordTrains:
                    {
                        ClearVideoDisksWarningText = "Clear record trains will be performed at next start";
                        break;
                    }

                case ClearVideoDisksOperation.ClearIntraClips:
                    {
                        ClearVideoDisksWarningText = "Clear Intra clips will be performed at next start";
                        break;
                    }

                case ClearVideoDisksOperation.ClearLongGOPClips:
                    {
                        ClearVideoDisksWarningText = "Clear LongGOP clips will be performed at next start";
                        break;
                    }
            }
        }


        /// <summary>
        /// Updates whether something is busy
        /// </summary>
        private void UpdateIsBusy()
        {
            // IsBusy is true while any of the three sources is active. Each source setter calls
            // this method only when its own value actually changes.
            IsBusy = _isPluginBusy || _isWaitingForCompatibleApplication || _isMulticamShuttingDown;
            UpdateBusyIndication();
        }

        /// <summary>
        /// Updates the busy indication.
        /// </summary>
        public void UpdateBusyIndication()
        {
            // When several sources are active, shutdown takes precedence over waiting for an
            // application, and waiting takes precedence over the generic message.
            if (_isMulticamShuttingDown)
            {
                BusyIndication = "Multicam is shutting down...";
            }
            else if (_isWaitingForCompatibleApplication)
            {
                BusyIndication = _plugin.RunningApplication == XTServerApplicationState.Mulboot ? "Mulboot is running..." : "No application running...";
            }
            else
            {
                BusyIndication = "Please Wait...";
            }
        }

        /// <summary>
        /// Updates whether the advanced button is enabled
        /// </summary>
        private void UpdateIsAdvancedButtonEnabled()
        {
            // This is recomputed from OnPropertyChanged whenever IsPluginOnline or
            // ConfigurationLocked changes.
            IsAdvancedButtonEnabled = IsPluginOnline && !ConfigurationLocked;
        }


        /// <summary>
        /// Check if a sync is require between server and client
        /// </summary>
        private void UpdateIsServerConfigLineDifferent()
        {
            // A sync is reported as needed when the loaded server line differs from the selected
            // one, for example loaded 3 and index 1 (line 2), or when Multicam is not the running
            // application.
            IsServerConfigLineDifferent = ((LoadedServerConfigurationLine != (SelectedConfigurationLineIndex + 1)) 
                || (_plugin.RunningApplication != XTServerApplicationState.Multicam));
        }


        /// <summary>
        /// Check if the configuration line index is valid (between 0 and 15) 
        /// </summary>
        /// <param name="configurationLineIndex">index of the configuration line</param>
        /// <returns>Return true if the index is valid</returns>
        private bool IsConfigurationLineIndexValid(int configurationLineIndex)
        {
            // Sixteen lines map to indexes 0 to 15.
            if (configurationLineIndex < 0 || configurationLineIndex > 15)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Class members
        private readonly List<string> _configurationLineNames = new List<string>();
        private int _selectedUIConfigurationLineIndex;
        private int _selectedConfigurationLineIndex;
        private bool _isPluginOnline;
        private bool _isAdvancedButtonEnabled;
        private bool _isAdvanced;
        private bool _isAdvancedVisible;
        private bool _isBasicVisible = true;
        private bool _isBusy;

        private bool _isPluginBusy;
        private bool _isServerConfigLineDifferent;
        private int _loadedServerConfigurationLine;
        private bool _isWaitingForCompatibleApplication;
        private bool _isMulticamShuttingDown;
        private bool _hasLastSyncFailed;
        private bool _isConnectionIssueDetected;
        private string _basicAdvancedButtonText = "Advanced";
        private string _busyIndication;
        private string _runningApplicationState;
        private bool _configurationLocked;
        private bool _isClearVideoDisksPlanned;
        private string _clearVideoDisksWarningText;

        private Services _uiEngineServices;

        private Logger _logger = LogManager.GetCurrentClassLogger();
        private Plugin _plugin;

        #endregion

        #region Public properties
        /// <summary>
        /// The list of configuration-line names
        /// </summary>
        public ObservableCollection<string> ConfigurationLineNames { get { return new ObservableCollection<string>(_configurationLineNames); } }

        /// <summary>
        /// Gets or sets the Selected UI configuration-line index
        /// </summary>
        public int SelectedUIConfigurationLineIndex
        {
            get { return _selectedUIConfigurationLineIndex; }
            set { SetProperty(ref _selectedUIConfigurationLineIndex, value); }
        }

        /// <summary>
        /// Gets the combo-box configuration-line Selection Changed command
        /// </summary>
        public ICommand ConfigurationLineUISelectionChangedCommand { get; private set; }

        /// <summary>
        /// Handles the selected configuration-line index
        /// </summary>
        public int SelectedConfigurationLineIndex
        {
            get { return _selectedConfigurationLineIndex; }
            set
            {
                // The combo-box index follows only on a real change, which in turn triggers the
                // server push through OnPropertyChanged.
                if (SetProperty(ref _selectedConfigurationLineIndex, value))
                {
                    SelectedUIConfigurationLineIndex = value;
                }
            }
        }

        /// <summary>
        /// Handles whether the plugin is online
        /// </summary>
        public bool IsPluginOnline
        {
            get { return _isPluginOnline; }
            set { SetProperty(ref _isPluginOnline, value); }
        }

        /// <summary>
        /// Handles whether the advanced button is enabled
        /// </summary>
        public bool IsAdvancedButtonEnabled
        {
            get { return _isAdvancedButtonEnabled; }
            set { SetProperty(ref _isAdvancedButtonEnabled, value); }
        }

        /// <summary>
        /// Handles whether the control is in advanced mode
        /// </summary>
        public bool IsAdvancedMode
        {
            get
            {
                return _isAdvanced;
            }
            set
            {
                // OnIsAdvancedModeChanged starts the plugin switch before the backing field and
                // the notification are updated.
                if (value != _isAdvanced)
                {
                    OnIsAdvancedModeChanged(value);
                    SetProperty(ref _isAdvanced, value);
                }
            }
        }

        /// <summary>
        /// Handles whether the advanced panel is visible
        /// </summary>
        public bool IsAdvancedPanelVisible
        {
            get { return _isAdvancedVisible; }
            set { SetProperty(ref _isAdvancedVisible, value); }
        }

        /// <summary>
        /// Handles whether the basic panel is visible
        /// </summary>
        public bool IsBasicPanelVisible
        {
            get { return _isBasicVisible; }
            set { SetProperty(ref _isBasicVisible, value); }
        }

        /// <summary>
        /// The text of the basic/advanced button
        /// </summary>
        public string BasicAdvancedToggleButtonText
        {
            get { return _basicAdvancedButtonText; }
            private set { SetProperty(ref _basicAdvancedButtonText, value); }
        }

        /// <summary>
        /// Handles whether something is busy
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// Handles whether checking (searching daemons) is busy
        /// </summary>
        public bool IsPluginBusy
        {
            get { return _isPluginBusy; }
            set
            {
                if (value != _isPluginBusy)
                {
                    _isPluginBusy = value;
                    UpdateIsBusy();
                }
            }
        }

        /// <summary>
        /// Handles whether the server configuration-line is different from selected configuration-line
        /// </summary>
        public bool IsServerConfigLineDifferent
        {
            get { return _isServerConfigLineDifferent; }
            set { SetProperty(ref _isServerConfigLineDifferent, value); }
        }

        /// <summary>
        /// Handles the loaded server configuration-line index
        /// </summary>
        public int LoadedServerConfigurationLine
        {
            get { return _loadedServerConfigurationLine; }
            private set
            {
                // An unchanged line number skips the mismatch recheck.
                if (_loadedServerConfigurationLine != value)
                {
                    _loadedServerConfigurationLine = value;
                    UpdateIsServerConfigLineDifferent();
                }
            }
        }

        /// <summary>
        /// Handles whether it is waiting for a compatible application
        /// </summary>
        public bool IsWaitingForCompatibleApplication
        {
            get { return _isWaitingForCompatibleApplication; }
            set
            {
                if (value != _isWaitingForCompatibleApplication)
                {
                    _isWaitingForCompatibleApplication = value;
                    UpdateIsBusy();
                }
            }
        }

        /// <summary>
        /// Handles whether Multicam is shutting down
        /// </summary>
        public bool IsMulticamShuttingDown
        {
            get { return _isMulticamShuttingDown; }
            set
            {
                if (value != _isMulticamShuttingDown)
                {
                    _isMulticamShuttingDown = value;
                    UpdateIsBusy();
                }
            }
        }

        /// <summary>
        /// Handles whether the last sync failed
        /// </summary>
        public bool HasLastSyncFailed
        {
            get { return _hasLastSyncFailed; }
            set { SetProperty(ref _hasLastSyncFailed, value); }
        }


        /// <summary>
        /// Handles whether a connection issue is detected
        /// </summary>
        public bool IsConnectionIssueDetected
        {
            get { return _isConnectionIssueDetected; }
            set { SetProperty(ref _isConnectionIssueDetected, value); }
        }

        /// <summary>
        /// The Busy xaml indicator
        /// </summary>
        public string BusyIndication
        {
            get { return _busyIndication; }
            set { SetProperty(ref _busyIndication, value); }
        }

        /// <summary>
        /// The running application label
        /// </summary>
        public string RunningApplicationState
        {
            get { return _runningApplicationState; }
            set { SetProperty(ref _runningApplicationState, value); }
        }

        /// <summary>
        /// The configuration locked label
        /// </summary>
        public bool ConfigurationLocked
        {
            get { return _configurationLocked; }
            set { SetProperty(ref _configurationLocked, value); }
        }

        /// <summary>
        /// Handles whether video disks clear is planned
        /// </summary>
        public bool IsClearVideoDisksPlanned
        {
            get { return _isClearVideoDisksPlanned; }
            set { SetProperty(ref _isClearVideoDisksPlanned, value); }
        }


        /// <summary>
        /// Clear Video Disks Warning text
        /// </summary>
        public string ClearVideoDisksWarningText
        {
            get { return _clearVideoDisksWarningText; }
            set { SetProperty(ref _clearVideoDisksWarningText, value); }
        }

        /// <summary>
        /// Get the current ConfigurationServiceClientDataProxy
        /// </summary>
        public ConfigurationServiceClientDataProxy ConfigurationServiceClientDataProxy
        {
            get { return _plugin.ConfigurationServiceClientDataProxy; }
        }


        /// <summary>
        /// Get the current configuration
        /// </summary>
        public IConfiguration Configuration
        {
            get { return _plugin.Configuration; }
        }

        /// <summary>
        /// Gets the Services
        /// </summary>
        public Services UIEngineServices
        {
            get { return _uiEngineServices; }
        }

        /// <summary>
        /// Gets the Dispatcher
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        #endregion
    }
}
