/*
 * Holds the name and the address settings of a network. When no address has been set, IPAddress is
 * derived from the subnet mask and the gateway.
 */
using System;
using System.Linq;
using System.Text;

namespace Torbetor.Multicam.Configuration.UIEngine
{
    public class NetworkConfiguration
    {
        private string _ipAddress = "";

        public string Name { get; set; }

        public string IPAddress
        {
            get
            {
                // Setting IPAddress back to an empty string returns the getter to the derived
                // default.
                if (_ipAddress == "")
                    return CreateDefaultIPAddress();
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }
        private string CreateDefaultIPAddress()
        {
            try
            {
                var numericStr = SubnetMask.Split('.');
                var vals = numericStr.Select(x => byte.Parse(x)).ToArray<byte>();
                // GetBytes below gives back the bytes in the same order, so smBits and netBits
                // follow the octet order of the text.
                Int32 sm = BitConverter.ToInt32(vals, 0);
                numericStr = DefaultGateway.Split('.');
                vals = numericStr.Select(x => byte.Parse(x)).ToArray<byte>();
                Int32 dg = BitConverter.ToInt32(vals, 0);
                var network = dg & sm;
                byte[] smBits = BitConverter.GetBytes(sm);
                byte[] netBits = BitConverter.GetBytes(network);
                string result = "";
                int i = 3;
                for (; i >= 0; i--)
                    if (smBits[i] != 0) break;

                while (i >= 0)
                {
                    if (i == 3)
                        result += netBits[3];
                    else
                        result = netBits[i] + "." + result;
                    i--;
                }
                return result;
            }
            catch (Exception)
            {
                // A null or unparsable mask or gateway, or one with fewer than four octets, gives
                // an empty string here.
                return "";
            }
        }
        public string SubnetMask { get; set; }

        public string DefaultGateway { get; set; }
    }
}
