// Stand-in for the host program's plug-in API: the truck setup that the host hands to plug-ins as XML.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Truck.Configuration.TruckSetup
{
    /// <summary>
    /// &lt;TruckSetup&gt;&lt;Networks&gt;&lt;Network Name="..." SubnetMask="..." DefaultGateway="..."/&gt;&lt;/Networks&gt;&lt;/TruckSetup&gt;
    /// </summary>
    public class TruckSetup
    {
        [XmlArray("Networks")]
        [XmlArrayItem("Network")]
        public List<Network> Networks { get; set; }

        public static TruckSetup Deserialize(string setup)
        {
            using (var reader = new StringReader(setup))
            {
                return (TruckSetup)new XmlSerializer(typeof(TruckSetup)).Deserialize(reader);
            }
        }
    }

    public class Network
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string SubnetMask { get; set; }

        [XmlAttribute]
        public string DefaultGateway { get; set; }
    }
}
