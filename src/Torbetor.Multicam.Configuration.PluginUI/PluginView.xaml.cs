/*
 * Builds the plugin's configuration screen in code and switches it between a basic parameter form
 * and an advanced web page. The constructor fills _configPanel with parameter views, each bound
 * through the view model's UIEngineServices to a path-like parameter id and grouped as Server,
 * Channels and Network. View-model events are queued onto this control's dispatcher. Switching to
 * advanced mode navigates _advancedPanel to the proxy's ConfigurationUri. After that page loads,
 * or when the configuration changes while online and in advanced mode, the page's InitTruckManager
 * script receives the session id and configuration line. A one-second DispatcherTimer counts ticks
 * that outside code can read as a heartbeat of the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.PluginCore;
using Torbetor.Multicam.Configuration.PluginUI.Themes;
using Torbetor.Multicam.Configuration.UIEngine.Controls;
using Torbetor.Multicam.Configuration.UIEngine.Models;
using Truck.Configuration.Plugin.Events;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    /// <summary>
    /// Interaction logic for PluginView.xaml
    /// </summary>
    public partial class PluginView : UserControl
    {
        /// <summary>
        /// Static, so every PluginView instance shares one logger; it records failures of the page
        /// navigation and script calls below.
        /// </summary>
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once in the constructor and also installed as DataContext. Handlers read it both
        /// directly and through DataContext, which assumes the two remain the same object.
        /// </summary>
        private PluginViewModel _pluginViewModel;

        /// <summary>
        /// Thickness takes left, top, right, bottom. Each section gets 2 pixels at the sides, 7
        /// above and none below, so the top margin alone spaces consecutive sections within a
        /// group.
        /// </summary>
        private readonly Thickness _sectionThickness = new Thickness(2.0, 7.0, 2.0, 0.0);
        /// <summary>
        /// Groups are inset 8.4 pixels at the sides and 4.2 above and below, so two stacked groups
        /// end up 8.4 pixels apart.
        /// </summary>
        private readonly Thickness _groupThickness = new Thickness(8.4, 4.2, 8.4, 4.2);

        /// <summary>
        /// Incremented once per timer tick on the dispatcher thread and read from outside through
        /// GetHeartBeatCount.
        /// </summary>
        private int _heartBeatCount;

        /// <summary>
        /// Order matters here. The view model and DispatcherHolder receive this control's
        /// Dispatcher before any view is created. InitializeComponent must precede
        /// CreateConfigurationView and the subscriptions, because _configPanel and _advancedPanel
        /// are XAML elements that are null until it runs. Handlers are attached last, so events
        /// raised earlier in construction are not handled.
        /// </summary>
        public PluginView(PluginViewModel pluginViewModel)
        {
            StyleLoader.instance.LoadStyle(this);
            _pluginViewModel = pluginViewModel;
            DataContext = _pluginViewModel;
            _pluginViewModel.Dispatcher = Dispatcher;
            DispatcherHolder.Dispatcher = Dispatcher;

            InitializeComponent();
            CreateConfigurationView();
            UnlockVolatileParameters();
            // Starts the heartbeat; no code in this class stops the timer once it is running.
            InitCrashProofTimer();

            _pluginViewModel.SwitchedToBasicView += OnPluginSwitchedToBasicView;
            _pluginViewModel.SwitchedToAdvancedView += OnPluginSwitchedToAdvancedView;
            // Navigated is raised when a new document starts loading and LoadCompleted when it has
            // finished. As a result, the silencing in OnAdvancedPanelNavigated precedes the script
            // call made from OnAdvancedPanelLoaded.
            _advancedPanel.LoadCompleted += OnAdvancedPanelLoaded;
            _advancedPanel.Navigated += OnAdvancedPanelNavigated;
            _pluginViewModel.ConfigurationChanged += OnConfigurationChanged;
            Loaded += this.PluginView_Loaded;
        }

        private void PluginView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Forwards every selection change to the view model's command with a null parameter, so
        /// the command receives nothing about the selection from this handler.
        /// </summary>
        private void OnConfigurationLineSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _pluginViewModel.ConfigurationLineUISelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// BeginInvoke queues the mode change onto this control's dispatcher and returns at once,
        /// so the handler works from whichever thread raises the event; the sender argument is
        /// ignored.
        /// </summary>
        private void OnPluginSwitchedToBasicView(string sender)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                (DataContext as PluginViewModel).IsAdvancedMode = false;
            }));
        }

        private void OnPluginSwitchedToAdvancedView(string sender, SwitchedToAdvancedViewEventArgs args)
        {
            // The proxy is read when the event arrives, not when the queued action runs, so the
            // navigation uses the proxy current at switch time.
            var proxy = _pluginViewModel.ConfigurationServiceClientDataProxy;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                (DataContext as PluginViewModel).IsAdvancedMode = true;
                // Only starts navigation. The page's session setup follows in
                // OnAdvancedPanelLoaded once loading completes, since a script can only be invoked
                // on a loaded document.
                UpdateAdvancedPanel(proxy);
            }));
        }

        /// <summary>
        /// Raised by _advancedPanel after each page load, including the one started by
        /// UpdateAdvancedPanel. The queued call hands the freshly loaded page its session data.
        /// </summary>
        private void OnAdvancedPanelLoaded(object sender, EventArgs args)
        {
            var proxy = _pluginViewModel.ConfigurationServiceClientDataProxy;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SetWebPageSessionIdAndConfigLine(proxy);
            }));
        }

        private void OnConfigurationChanged(string sender)
        {
            // While the plugin is offline, configuration changes are not pushed to the page at
            // all, even in advanced mode.
            if (_pluginViewModel.IsPluginOnline == false)
            {
                return;
            }

            var proxy = _pluginViewModel.ConfigurationServiceClientDataProxy;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Checked inside the queued action, so the mode in effect when it runs decides. In
                // basic mode the page is left untouched and gets the proxy's values again on its
                // next load.
                if ((DataContext as PluginViewModel).IsAdvancedMode)
                {
                    SetWebPageSessionIdAndConfigLine(proxy);
                }
            }));
        }

        /// <summary>
        /// Does nothing for a null proxy. Otherwise it calls the page script InitTruckManager with
        /// two strings: the session id and the configuration line in its ToString form.
        /// </summary>
        private void SetWebPageSessionIdAndConfigLine(ConfigurationServiceClientDataProxy proxy)
        {
            if (proxy != null)
            {
                // Any exception from the script call, such as a page lacking that function, is
                // logged and swallowed so it does not propagate out of the dispatcher callback.
                try
                {
                    _advancedPanel.InvokeScript("InitTruckManager", new string[] { proxy.SessionID, proxy.ConfigurationLine.ToString() });
                }
                catch (Exception e)
                {
                    _logger.Error("Exception caught while calling WebBrowser.InvokeScirpt !", e);
                }
            }
        }

        /// <summary>
        /// Does nothing for a null proxy. Otherwise it starts navigation of _advancedPanel to the
        /// proxy's ConfigurationUri, logging and swallowing any exception the call throws.
        /// </summary>
        private void UpdateAdvancedPanel(ConfigurationServiceClientDataProxy proxy)
        {
            if (proxy != null)
            {
                try
                {
                    _advancedPanel.Navigate(proxy.ConfigurationUri);
                }
                catch (Exception e)
                {
                    _logger.Error("Exception caught while calling WebBrowser.Navigate !", e);
                }
            }
        }

        /// <summary>
        /// Builds the basic form once, appending to _configPanel in a fixed order: the machine name
        /// field, then the Server, Channels and Network groups. The last step builds views that are
        /// not added to it.
        /// </summary>
        private void CreateConfigurationView()
        {
            var items = _configPanel.Children;

            // Name of the machine
            {
                var stringParameterView = new UIEngine.Views.StringParameterView(new StringParameterModel(_pluginViewModel.UIEngineServices, "/name"));
                // The name field uses a fixed 150-pixel label and lets the input take the
                // remaining width as a star size.
                stringParameterView.LabelWidth = new GridLength(150.0, GridUnitType.Pixel);
                stringParameterView.ControlWidth = new GridLength(100.0, GridUnitType.Star);
                stringParameterView.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
                items.Add(stringParameterView);
            }
            CreateVideoConfigurationView();
            CreateChannelsConfigurationView();
            CreateNetworkConfigurationView();
            CreateInvisibleInfrastructureView();
        }

        /// <summary>
        /// Adds the Server group: a Video section with field rate and resolution side by side, and
        /// a Codec Intra section with codec and bitrate.
        /// </summary>
        private void CreateVideoConfigurationView()
        {
            //// -> Server 
            ////   -> Video
            ////     -> FieldRate
            ////     -> Resolution 
            ////   -> Codec Intra
            ////     -> Codec
            ////     -> Bitrate
            {
                // Server stack panel is a vertical list and will contain video, codec intra
                var serverStackPanel = new StackPanel { Orientation = Orientation.Vertical };

                // Video model - parameter view for FieldRate and Resolution
                var video = new UIEngine.Views.DoubleVerticalStackPanel();
                video.AddToColumn1(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/video/fieldrate")));
                video.AddToColumn2(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/video/resolution")));

                // As star sizes the two columns split the available width 65:35, so out of 400
                // pixels the codec column gets 260 and the bitrate column 140.
                var codecIntra = new UIEngine.Views.DoubleVerticalStackPanel
                {
                    ColumnWidth1 = new GridLength(65.0, GridUnitType.Star),
                    ColumnWidth2 = new GridLength(35.0, GridUnitType.Star)
                };
                codecIntra.AddToColumn1(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/video/codecs/intra/codec")));
                // The bitrate view narrows its label to 80 pixels to fit the smaller column.
                codecIntra.AddToColumn2(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/video/codecs/intra/bitrate"))
                {
                    LabelWidth = new GridLength(80.0, GridUnitType.Pixel),
                    ControlWidth = new GridLength(100.0, GridUnitType.Star)
                });

                serverStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Video",
                    Content = video,
                    Margin = _sectionThickness
                });
                serverStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Codec Intra",
                    Content = codecIntra,
                    Margin = _sectionThickness
                });
                _configPanel.Children.Add(new UIEngine.Views.ParameterGroupView
                {
                    Title = "Server",
                    Margin = _groupThickness,
                    Content = serverStackPanel
                });
            }
        }

        /// <summary>
        /// Adds the Channels group with its five sections in the order listed above. The port and
        /// table sections take their ids from the generated id lists below.
        /// </summary>
        private void CreateChannelsConfigurationView()
        {
            //// -> Channel
            ////   -> Base settings
            ////   -> SLSM settings
            ////   -> Audio Settings
            ////   -> Port settings
            ////   -> Channel and controller settings (table)
            {
                // Channels stack panel is a vertical list and will contain the channel sections
                var channelsStackPanel = new StackPanel { Orientation = Orientation.Vertical };

                var baseSettings = new StackPanel { Orientation = Orientation.Vertical };
                var inputOutputCount = new UIEngine.Views.DoubleVerticalStackPanel();
                // Input and output counts sit side by side. The same count ids are also passed as
                // the count parameter to the channel tables' array models below.
                inputOutputCount.AddToColumn1(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/channels/inputs/count")));
                inputOutputCount.AddToColumn2(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/channels/outputs/count")));
                baseSettings.Children.Add(inputOutputCount);
                baseSettings.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/baseconfig")));
                baseSettings.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/uhdformat")));
                baseSettings.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/interface")));
                baseSettings.Children.Add(new UIEngine.Views.BoolParameterView(new BoolParameterModel(_pluginViewModel.UIEngineServices, "/channels/duallsm")));

                var slsmrec = new StackPanel { Orientation = Orientation.Vertical };
                slsmrec.Children.Add(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/channels/inputs/slsmrec/cameracount")));
                slsmrec.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/inputs/slsmrec/speed")));
                slsmrec.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/inputs/slsmrec/parity")));
                slsmrec.Children.Add(new UIEngine.Views.BoolParameterView(new BoolParameterModel(_pluginViewModel.UIEngineServices, "/channels/inputs/slsmrec/on3gsdi")));


                var portsStackPanel = new StackPanel { Orientation = Orientation.Vertical };
                // The port array model receives ids for every port up to MaxRs422PortsCount, its
                // column title, and the id of the port count parameter, which lives under
                // /hardware rather than /channels.
                var portSettings = new UIEngine.Views.EnumParameterArrayView(new EnumParameterArrayModel(_pluginViewModel.UIEngineServices, GetRs422PortSettingsParameterIds(), "Port settings", "/hardware/ports/rs422/count"));
                portsStackPanel.Children.Add(portSettings);

                var channelsStackPanelTable = new StackPanel { Orientation = Orientation.Vertical };
                var channelsOutputsTableView = new UIEngine.Views.ParameterTableView(GetChannelsOutputsTableModel());
                // Both tables carry the same three column titles. Only the outputs table, placed
                // first, shows its column names; the inputs table stacked below it hides them.
                var channelsInputsTableView = new UIEngine.Views.ParameterTableView(GetChannelsInputsTableModel()) { ColumnNamesVisible = false };
                channelsStackPanelTable.Children.Add(channelsOutputsTableView);
                channelsStackPanelTable.Children.Add(channelsInputsTableView);

                var audioSettings = new StackPanel { Orientation = Orientation.Vertical };
                audioSettings.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/audio/tracksperchannel")));


                channelsStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Base settings",
                    Content = baseSettings,
                    Margin = _sectionThickness
                });
                channelsStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "SLSM settings",
                    Content = slsmrec,
                    Margin = _sectionThickness
                });
                channelsStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Audio settings",
                    Content = audioSettings,
                    Margin = _sectionThickness
                });
                channelsStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Port settings",
                    Content = portsStackPanel,
                    Margin = _sectionThickness
                });
                channelsStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
                {
                    Title = "Channel and control settings",
                    Content = channelsStackPanelTable,
                    Margin = _sectionThickness
                });

                _configPanel.Children.Add(new UIEngine.Views.ParameterGroupView
                {
                    Title = "Channels",
                    Margin = _groupThickness,
                    Content = channelsStackPanel
                });
            }
        }

        /// <summary>
        /// Combines three parallel array models into a table of names, main controllers and
        /// controller ports. Each model has ids for outputs 1 to MaxOutputsCount and is tied to
        /// /channels/outputs/count. The entry at index k of each list refers to output k+1.
        /// </summary>
        private ParameterTableModel GetChannelsOutputsTableModel()
        {
            var channelsOutputNames = new StringParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsOutputNameParameterIds(), "Name", "/channels/outputs/count");
            var channelsOutputControllers = new EnumParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsOutputsControllersParameterIds(), "Main ctrl", "/channels/outputs/count");
            var channelsOutputPorts = new EnumParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsOutputsControllersPortParameterIds(), "Port", "/channels/outputs/count");

            var parameterModels = new List<ParameterArrayModel>() { channelsOutputNames, channelsOutputControllers, channelsOutputPorts };
            return new UIEngine.Models.ParameterTableModel(parameterModels);
        }

        /// <summary>
        /// Same layout as the outputs table, built from the input ids and tied to
        /// /channels/inputs/count.
        /// </summary>
        private ParameterTableModel GetChannelsInputsTableModel()
        {
            var channelsInputNames = new StringParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsInputNameParameterIds(), "Name", "/channels/inputs/count");
            var channelsInputControllers = new EnumParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsInputsControllersParameterIds(), "Main ctrl", "/channels/inputs/count");
            var channelsInputPorts = new EnumParameterArrayModel(_pluginViewModel.UIEngineServices, GetChannelsInputsControllersPortParameterIds(), "Port", "/channels/inputs/count");

            var parameterModels = new List<ParameterArrayModel>() { channelsInputNames, channelsInputControllers, channelsInputPorts };
            return new UIEngine.Models.ParameterTableModel(parameterModels);
        }

        /// <summary>
        /// IDs are numbered from 1 up to and including the maximum. With a maximum of 6 this gives
        /// "/channels/outputs/1/name" through "/channels/outputs/6/name".
        /// </summary>
        private List<string> GetChannelsOutputNameParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
                res.Add($"/channels/outputs/{i}/name");

            return res;
        }

        /// <summary>
        /// Same 1-based, inclusive numbering as the name ids, here for the main controller of each
        /// output.
        /// </summary>
        private List<string> GetChannelsOutputsControllersParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
                res.Add($"/channels/outputs/{i}/controllers/main/controller");

            return res;
        }

        /// <summary>
        /// Port of each output's main controller, numbered like the other output ids.
        /// </summary>
        private List<string> GetChannelsOutputsControllersPortParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
                res.Add($"/channels/outputs/{i}/controllers/main/port");

            return res;
        }

        /// <summary>
        /// Input ids run from 1 to MaxInputsCount inclusive. With a maximum of 2, the list is
        /// "/channels/inputs/1/name", "/channels/inputs/2/name"; a maximum below 1 gives an empty
        /// list.
        /// </summary>
        private List<string> GetChannelsInputNameParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
                res.Add($"/channels/inputs/{i}/name");

            return res;
        }

        /// <summary>
        /// Main controller id of each input, in the same order as the input names so table rows
        /// line up.
        /// </summary>
        private List<string> GetChannelsInputsControllersParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
                res.Add($"/channels/inputs/{i}/controllers/main/controller");

            return res;
        }

        /// <summary>
        /// Controller port id of each input, again index k for input k+1.
        /// </summary>
        private List<string> GetChannelsInputsControllersPortParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
                res.Add($"/channels/inputs/{i}/controllers/main/port");

            return res;
        }

        /// <summary>
        /// One id per port, "/channels/rs422/1" up to the maximum. Unlike the channel ids, these
        /// have no trailing field name.
        /// </summary>
        private List<string> GetRs422PortSettingsParameterIds()
        {
            var res = new List<string>();
            for (int i = 1; i <= ConfigurationConstants.MaxRs422PortsCount; i++)
                res.Add($"/channels/rs422/{i}");

            return res;
        }

        /// <summary>
        /// Adds the Network group. Its SDTI section shows speed and type in the first column and
        /// name and number in the second. Its Gigabit IP section uses a view that takes
        /// UIEngineServices directly instead of a single parameter model.
        /// </summary>
        private void CreateNetworkConfigurationView()
        {
            //// -> Network
            ////   -> SDTI
            ////   -> Gigabit IP configuration

            var networkStackPanel = new StackPanel { Orientation = Orientation.Vertical };

            var sdti = new UIEngine.Views.DoubleVerticalStackPanel();
            sdti.AddToColumn1(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/network/sdti/speed")));
            sdti.AddToColumn1(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/network/sdti/type")));
            sdti.AddToColumn2(new UIEngine.Views.StringParameterView(new StringParameterModel(_pluginViewModel.UIEngineServices, "/network/sdti/name")));
            sdti.AddToColumn2(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/network/sdti/number")));

            var ipConfigurationStackPanel = new StackPanel { Orientation = Orientation.Vertical };
            ipConfigurationStackPanel.Children.Add(new UIEngine.Views.GigabitIPConfigurationView(_pluginViewModel.UIEngineServices));

            networkStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
            {
                Title = "SDTI",
                Content = sdti,
                Margin = _sectionThickness
            });
            networkStackPanel.Children.Add(new UIEngine.Views.ParameterSectionView
            {
                Title = "Gigabit IP configuration",
                Content = ipConfigurationStackPanel,
                Margin = _sectionThickness
            });
            _configPanel.Children.Add(new UIEngine.Views.ParameterGroupView
            {
                Title = "Network",
                Margin = _groupThickness,
                Content = networkStackPanel
            });
        }

        /// <summary>
        /// Creates a parameter model and view for each listed id. The stack panel is not added to
        /// _configPanel or any other element, so none of these views is displayed, although each
        /// model is still constructed with UIEngineServices.
        /// </summary>
        private void CreateInvisibleInfrastructureView()
        {
            var invisibleInfrastructureViews = new StackPanel { Orientation = Orientation.Vertical };
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/j1")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/sdedgeenhancement")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/channels/audio/connectortype")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/video/phasedefinition/hdtosd")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/video/genlock")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.IntegerParameterView(new IntegerParameterModel(_pluginViewModel.UIEngineServices, "/video/phasedefinition/sd")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.BoolParameterView(new BoolParameterModel(_pluginViewModel.UIEngineServices, "/video/interpolation/fourlines")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.BoolParameterView(new BoolParameterModel(_pluginViewModel.UIEngineServices, "/video/interpolation/vertical")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/sdaspectratio")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/db15output")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/hdoutput")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/network/gbe/physicalinterface")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/network/gbe/linkaggregation")));
            invisibleInfrastructureViews.Children.Add(new UIEngine.Views.EnumParameterView(new EnumParameterModel(_pluginViewModel.UIEngineServices, "/monitoring/aspectratio")));
        }

        /// <summary>
        /// A DispatcherTimer created this way ticks on the current thread's dispatcher, here the UI
        /// thread, every second (0 h, 0 min, 1 s). Ticks only run while that thread processes its
        /// queue, so a count that stops rising between two reads means the UI thread is blocked.
        /// </summary>
        private void InitCrashProofTimer()
        {
            var dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            _heartBeatCount++;
        }

        /// <summary>
        /// Returns the ticks counted since construction. Two calls made n seconds apart differ by
        /// about n on a responsive UI thread, and by less if ticks were held up.
        /// </summary>
        public int GetHeartBeatCount()
        {
            return _heartBeatCount;
        }

        /// <summary>
        /// Runs after every navigation of _advancedPanel, so the silent setting is applied again
        /// for each page rather than only once.
        /// </summary>
        private void OnAdvancedPanelNavigated(object sender, NavigationEventArgs e)
        {
            WebBrowserSilencer.SetSilent(_advancedPanel, true);
        }

        /// <summary>
        /// Called from the constructor right after the form is built; it clears the locked flag on
        /// the view model's volatile parameters service.
        /// </summary>
        private void UnlockVolatileParameters()
        {
            _pluginViewModel.UIEngineServices.VolatileParametersService.AreVolatileParametersLocked = false;
        }
    }
}
