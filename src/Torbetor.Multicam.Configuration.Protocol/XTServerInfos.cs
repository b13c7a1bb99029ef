using System;

namespace Torbetor.Multicam.Configuration.Protocol
{
    /// <summary>
    /// Identity of the server, as reported by MulticamInfoJS.
    /// </summary>
    public class XTServerInfos
    {
        internal XTServerInfos(MulticamInfoDto infos)
        {
            Version = Version.Parse(infos.Version);
            SerialNumber = infos.SN;
            Chassis = infos.Chassis;
            // The line the server has loaded: the selected one under Mulsetup, the launched one under Multicam.
            SelectedConfigurationLine = infos.SharedNumLineLoaded;
        }

        public Version Version { get; private set; }
        public string SerialNumber { get; private set; }
        public string Chassis { get; private set; }
        public int SelectedConfigurationLine { get; private set; }
    }
}
