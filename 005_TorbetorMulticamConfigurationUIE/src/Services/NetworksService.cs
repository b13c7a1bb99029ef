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
        /// Compares by count and names only. Order and other fields are ignored, so a preset whose
        /// mask changes under the same name raises no event. Duplicates can also hide a difference:
        /// new {A, A} against stored {A, B} counts as equal.
        /// </summary>
        private bool AreNetworksEqual(IEnumerable<NetworkConfiguration> networks)
        {
            if (networks != null && networks.Count() != _networks.Count) return false;

            foreach (var network in networks)
            {
                bool networkExists = false;

                foreach (var existingNetwork in _networks)
                {
                    if (existingNetwork.Name == network.Name)
                    {
                        networkExists = true;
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
        public event EventHandler NetworksChanged = new EventHandler((object param0, EventArgs param1) => { });
    }
}
