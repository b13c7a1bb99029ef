/*
 * Tests how NetworkConfiguration suggests an IP address and when NetworksService raises
 * NetworksChanged. The first test derives the address from the gateway and mask. The second counts
 * events across a run of SetNetworks calls.
 */
using Torbetor.Multicam.Configuration.UIEngine;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Xunit;

namespace Torbetor.Multicam.Configuration.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void SuggestedAddressIsTheNetworkPartOfTheGateway()
        {
            var network = new NetworkConfiguration { Name = "Replay", SubnetMask = "255.255.255.0", DefaultGateway = "192.168.1.1" };
            Assert.Equal("192.168.1.", network.IPAddress);

            network.SubnetMask = "255.255.0.0";
            Assert.Equal("192.168.", network.IPAddress);

            // A mask that does not parse gives an empty suggestion, not an exception.
            network.SubnetMask = "255.255.x.0";
            Assert.Equal("", network.IPAddress);

            network.IPAddress = "10.0.0.5";
            Assert.Equal("10.0.0.5", network.IPAddress);
        }

        [Fact]
        public void NetworksChangedIsRaisedOnlyForOtherNetworks()
        {
            var service = new NetworksService();
            var changes = 0;
            service.NetworksChanged += (sender, e) => changes++;

            service.SetNetworks(new[] { new NetworkConfiguration { Name = "A" }, new NetworkConfiguration { Name = "B" } });
            service.SetNetworks(new[] { new NetworkConfiguration { Name = "B" }, new NetworkConfiguration { Name = "A" } });
            // Reordering the same names raised no event, so only the first call counted.
            Assert.Equal(1, changes);

            service.SetNetworks(new[] { new NetworkConfiguration { Name = "B", SubnetMask = "255.0.0.0" }, new NetworkConfiguration { Name = "A" } });
            service.SetNetworks(new[] { new NetworkConfiguration { Name = "A" }, new NetworkConfiguration { Name = "A" } });
            service.SetNetworks(new[] { new NetworkConfiguration { Name = "A" }, new NetworkConfiguration { Name = "C" } });
            service.SetNetworks(new NetworkConfiguration[0]);
            // Changing a field, duplicating a name, replacing a name and emptying the list each
            // raise one event.
            Assert.Equal(5, changes);
            Assert.Empty(service.Networks);
        }
    }
}
