using System;
using System.Collections.Generic;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Services
{
    public class NetworksService
    {
        public void SetNetworks(IEnumerable<NetworkConfiguration> networks)
        {
            if (!AreNetworksEqual(networks))
            {
                // Copied so later changes to the caller's sequence are not seen.
                _networks = new List<NetworkConfiguration>(networks);
                // Raised with null event arguments.
                NetworksChanged(this, null);
            }
        }

        /// <summary>
        /// Compares by count, names, masks and gateways; order is ignored. Each stored network
        /// matches one new network only, so new {A, A} against stored {A, B} differs.
        /// </summary>
        private bool AreNetworksEqual(IEnumerable<NetworkConfiguration> networks)
        {
            if (networks != null && networks.Count() != _networks.Count) return false;

            var unmatchedNetworks = new List<NetworkConfiguration>(_networks);
            foreach (var network in networks)
            {
                bool networkExists = false;

                foreach (var existingNetwork in unmatchedNetworks)
                {
                    if (existingNetwork.Name == network.Name && existingNetwork.SubnetMask == network.SubnetMask && existingNetwork.DefaultGateway == network.DefaultGateway)
                    {
                        networkExists = true;
                        unmatchedNetworks.Remove(existingNetwork);
                        break;
                    }
                }

                if (!networkExists) return false;
            }

            return true;
        }

        public IReadOnlyCollection<NetworkConfiguration> Networks
        {
            get
            {
                return _networks.AsReadOnly();
            }
        }

        private List<NetworkConfiguration> _networks = new List<NetworkConfiguration>();

        /**
         * @brief sent when the networks have changed.
         * If not equal, Networks will be set to the new networks and the event will be sent.
         * **/
        public event EventHandler NetworksChanged = delegate { };
    }
}
