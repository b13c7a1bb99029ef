/*
 * Holds the list of networks offered for selection and the current choice. The list always starts
 * with a built-in "Custom" entry. Whenever NetworksService raises NetworksChanged, the service's
 * networks are copied in after that entry on the dispatcher captured at construction, so the
 * collection is only changed on that thread. Setting SelectedNetwork raises SelectedNetworkChanged
 * only when the value actually changes.
 */
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class NetworkSelectorModel : BindableBase
    {
        /// <summary>
        /// When NetworksChanged event is handled, the handling function changes this property
        /// to the networks in the service which are available.
        /// </summary>
        public ObservableCollection<NetworkConfiguration> Networks { get; private set; }

        public NetworkConfiguration SelectedNetwork {
            get {
                return _selectedNetwork;
            }
            set {
                // A null is ignored, so the selection can never be cleared and keeps its last
                // value.
                if (value == null) return;

                // Prism's SetProperty returns false when the new value equals the stored one, so
                // reselecting the same network raises neither PropertyChanged nor
                // SelectedNetworkChanged.
                if (SetProperty<NetworkConfiguration>(ref _selectedNetwork, value))
                {
                    SelectedNetworkChanged(this, _selectedNetwork);
                }
            }
        }

        private NetworkConfiguration _selectedNetwork;

        private NetworkConfiguration _defaultNetwork = new NetworkConfiguration()
        {
            Name = "Custom",
            SubnetMask = "",
            DefaultGateway = ""
        };
        public NetworkConfiguration DefaultNetwork {
            get {
                return _defaultNetwork;
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler<NetworkConfiguration> SelectedNetworkChanged = (param, network) => { };
        private Dispatcher _dispatcher;
        private Services.Services _services;

        public NetworkSelectorModel(Services.Services services)
        {
            _services = services;
            _services.NetworksService.NetworksChanged += OnNetworksChanged;

            // Captures the dispatcher of the constructing thread, so the model must be created on
            // the thread that owns the bound UI.
            _dispatcher = Dispatcher.CurrentDispatcher;

            // Runs the setter, which raises SelectedNetworkChanged only to the empty default
            // handler, since no one can have subscribed yet.
            SelectedNetwork = _defaultNetwork;

            Networks = new ObservableCollection<NetworkConfiguration>();
            Networks.Add(_defaultNetwork);
        }

        private void OnNetworksChanged(object sender, EventArgs e)
        {
            SetNetworks(_services.NetworksService.Networks);
        }

        private void SetNetworks(IEnumerable<NetworkConfiguration> networks)
        {
            Action action = () => {
                // Walks backwards so that RemoveAt does not shift entries not yet visited. Entries
                // are matched by Name, so any entry named like the default entry is kept.
                for (int i = Networks.Count - 1; i >= 0; --i)
                {
                    if (Networks[i].Name != _defaultNetwork.Name)
                    {
                        Networks.RemoveAt(i);
                    }
                }

                foreach (NetworkConfiguration network in networks)
                {
                    Networks.Add(network);
                }
            };

            // Queued asynchronously, so the service's networks are enumerated when the action
            // runs, not when the event fires.
            _dispatcher.BeginInvoke(action);
        }
    }
}
