/*
 * Edits the IP address, subnet mask and default gateway of two gigabit interfaces, keeping each
 * set of three parameter models in step with that interface's network selector. An edit to a
 * parameter's FormattedParameterValue is copied into the selector's SelectedNetwork. Choosing a
 * network in a selector writes its three values back into the parameters and touches them. The
 * constructor builds all models first, then loads the XAML, then places six unlabelled address
 * views in the Grid, and finally seeds both selectors with the current parameter values.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Torbetor.Multicam.Configuration.UIEngine.Controls;
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for GigabitIPConfigurationView.xaml
    /// </summary>
    public partial class GigabitIPConfigurationView
    {
        public GigabitIPConfigurationView(Services.Services services)
        {
            // Each interface gets its own selector built from the same services. A selection
            // change on selector 1 updates only the interface 1 parameters, and selector 2 updates
            // only interface 2.
            NetworkSelector1 = new NetworkSelectorModel(services);
            NetworkSelector2 = new NetworkSelectorModel(services);
            NetworkSelector1.SelectedNetworkChanged += OnSelectedNetwork1Changed;
            NetworkSelector2.SelectedNetworkChanged += OnSelectedNetwork2Changed;

            // The paths differ only in the interface number, 1 or 2. Each model is constructed
            // with the services and the path it represents.
            IPAddress1 = new IPAddressParameterModel(services, "/network/gbe/1/ipaddress");
            SubnetMask1 = new IPAddressParameterModel(services, "/network/gbe/1/subnetmask");
            DefaultGateway1 = new IPAddressParameterModel(services, "/network/gbe/1/defaultgateway");

            IPAddress2 = new IPAddressParameterModel(services, "/network/gbe/2/ipaddress");
            SubnetMask2 = new IPAddressParameterModel(services, "/network/gbe/2/subnetmask");
            DefaultGateway2 = new IPAddressParameterModel(services, "/network/gbe/2/defaultgateway");

            // Copies each edit into the selector's current network. The handler filters on the
            // property name as a string, so renaming FormattedParameterValue would silently stop
            // the copying. SelectedNetwork must be non-null whenever any of these handlers fire.
            IPAddress1.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector1.SelectedNetwork.IPAddress = IPAddress1.FormattedParameterValue;
                    }
                };

            SubnetMask1.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector1.SelectedNetwork.SubnetMask = SubnetMask1.FormattedParameterValue;
                    }
                };

            DefaultGateway1.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector1.SelectedNetwork.DefaultGateway = DefaultGateway1.FormattedParameterValue;
                    }
                };


            IPAddress2.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector2.SelectedNetwork.IPAddress = IPAddress2.FormattedParameterValue;
                    }
                };

            SubnetMask2.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector2.SelectedNetwork.SubnetMask = SubnetMask2.FormattedParameterValue;
                    }
                };

            DefaultGateway2.PropertyChanged += delegate( object o, PropertyChangedEventArgs e )
                {
                    if (e.PropertyName == "FormattedParameterValue")
                    {
                        NetworkSelector2.SelectedNetwork.DefaultGateway = DefaultGateway2.FormattedParameterValue;
                    }
                };

            // The models are created before InitializeComponent so they already exist when the
            // XAML loads. The Grid element used below exists only after this call.
            InitializeComponent();

            // Local mode makes the TabIndex values set below apply within this Grid rather than
            // across the whole window.
            KeyboardNavigation.SetTabNavigation(Grid, KeyboardNavigationMode.Local);

            var ipAddressView1 = new UnlabelledIPAddressParameterView(IPAddress1);
            var subnetMaskView1 = new UnlabelledIPAddressParameterView(SubnetMask1);
            var defaultGatewayView1 = new UnlabelledIPAddressParameterView(DefaultGateway1);
            var ipAddressView2 = new UnlabelledIPAddressParameterView(IPAddress2);
            var subnetMaskView2 = new UnlabelledIPAddressParameterView(SubnetMask2);
            var defaultGatewayView2 = new UnlabelledIPAddressParameterView(DefaultGateway2);

            // Interface 1 fields take tab stops 1 to 3 and interface 2 fields take 5 to 7, with 4
            // unused by these views. Tabbing therefore runs down the first column before moving to
            // the second.
            ipAddressView1.SetNavigationTabIndex(1);
            subnetMaskView1.SetNavigationTabIndex(2);
            defaultGatewayView1.SetNavigationTabIndex(3);
            ipAddressView2.SetNavigationTabIndex(5);
            subnetMaskView2.SetNavigationTabIndex(6);
            defaultGatewayView2.SetNavigationTabIndex(7);

            // Both interfaces share rows 2 to 4 (address, mask, gateway) and are split by column:
            // column 1 for interface 1, column 2 for interface 2.
            Grid.SetRow(ipAddressView1, 2);
            Grid.SetRow(subnetMaskView1, 3);
            Grid.SetRow(defaultGatewayView1, 4);
            Grid.SetRow(ipAddressView2, 2);
            Grid.SetRow(subnetMaskView2, 3);
            Grid.SetRow(defaultGatewayView2, 4);

            Grid.SetColumn(ipAddressView1, 1);
            Grid.SetColumn(subnetMaskView1, 1);
            Grid.SetColumn(defaultGatewayView1, 1);
            Grid.SetColumn(ipAddressView2, 2);
            Grid.SetColumn(subnetMaskView2, 2);
            Grid.SetColumn(defaultGatewayView2, 2);

            Grid.Children.Add(ipAddressView1);
            Grid.Children.Add(subnetMaskView1);
            Grid.Children.Add(defaultGatewayView1);
            
            Grid.Children.Add(ipAddressView2);
            Grid.Children.Add(subnetMaskView2);
            Grid.Children.Add(defaultGatewayView2);

            // Pushes the values the parameters hold now into each selector's SelectedNetwork, so
            // the selectors start out matching the parameters.
            UpdateSelectedNetwork1();
            UpdateSelectedNetwork2();
        }

        /// <summary>
        /// Copies the chosen network's three values into the interface 1 parameters, then calls
        /// Touch on each of them.
        /// </summary>
        private void OnSelectedNetwork1Changed(object sender, NetworkConfiguration e)
        {
            IPAddress1.FormattedParameterValue = e.IPAddress;
            SubnetMask1.FormattedParameterValue = e.SubnetMask;
            DefaultGateway1.FormattedParameterValue = e.DefaultGateway;

            IPAddress1.Touch();
            SubnetMask1.Touch();
            DefaultGateway1.Touch();
        }

        /// <summary>
        /// Same as OnSelectedNetwork1Changed, for the interface 2 parameters.
        /// </summary>
        private void OnSelectedNetwork2Changed(object sender, NetworkConfiguration e)
        {
            IPAddress2.FormattedParameterValue = e.IPAddress;
            SubnetMask2.FormattedParameterValue = e.SubnetMask;
            DefaultGateway2.FormattedParameterValue = e.DefaultGateway;

            IPAddress2.Touch();
            SubnetMask2.Touch();
            DefaultGateway2.Touch();
        }

        /// <summary>
        /// Copies all three current parameter values into selector 1's network at once, where the
        /// per-property handlers copy one value at a time.
        /// </summary>
        private void UpdateSelectedNetwork1()
        {
            NetworkSelector1.SelectedNetwork.IPAddress = IPAddress1.FormattedParameterValue;
            NetworkSelector1.SelectedNetwork.SubnetMask = SubnetMask1.FormattedParameterValue;
            NetworkSelector1.SelectedNetwork.DefaultGateway = DefaultGateway1.FormattedParameterValue;
        }

        private void UpdateSelectedNetwork2()
        {
            NetworkSelector2.SelectedNetwork.IPAddress = IPAddress2.FormattedParameterValue;
            NetworkSelector2.SelectedNetwork.SubnetMask = SubnetMask2.FormattedParameterValue;
            NetworkSelector2.SelectedNetwork.DefaultGateway = DefaultGateway2.FormattedParameterValue;
        }

        /// <summary>
        /// Assigned once in the constructor. The private setters stop outside code from replacing a
        /// model that the handlers are attached to.
        /// </summary>
        public NetworkSelectorModel NetworkSelector1 { get; private set; }
        public NetworkSelectorModel NetworkSelector2 { get; private set; }

        public IPAddressParameterModel IPAddress1 { get; private set; }
        public IPAddressParameterModel SubnetMask1 { get; private set; }
        public IPAddressParameterModel DefaultGateway1 { get; private set; }

        public IPAddressParameterModel IPAddress2 { get; private set; }
        public IPAddressParameterModel SubnetMask2 { get; private set; }
        public IPAddressParameterModel DefaultGateway2 { get; private set; }
    }
}
