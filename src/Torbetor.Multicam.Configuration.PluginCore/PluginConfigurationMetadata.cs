/*
 * Records the plugin version, an XT server's identity and a targeted configuration line,
 * serializable for storing with a configuration. Constructors given no server information fill the
 * server fields with empty strings, and IsMetadataFromSameXTServer reads an empty serial as
 * unknown origin.
 */
using Torbetor.Multicam.Configuration.Protocol;
using System;

namespace Torbetor.Multicam.Configuration.PluginCore
{
    [Serializable]
    class PluginConfigurationMetadata
    {
        public string PluginVersion { get; set; }
        public XTServerMetadataDto XTServerMetadata { get; set; }
        public int TargetedConfigurationLine { get; set; }
        
        public PluginConfigurationMetadata()
        {
            PluginVersion = "";
            XTServerMetadata = new XTServerMetadataDto()
            {
                SerialNumber = "",
                ChassisType = "",
                MulticamVersion = ""
            };
            TargetedConfigurationLine = 1;
        }

        public PluginConfigurationMetadata(Version pluginVersion)
        {
            PluginVersion = pluginVersion.ToString(3);
            XTServerMetadata = new XTServerMetadataDto()
            {
                SerialNumber = "",
                ChassisType = "",
                MulticamVersion = ""
            };
            TargetedConfigurationLine = 1;
        }

        public PluginConfigurationMetadata(Version pluginVersion, XTServerInfos infos, int targetedConfigurationLine)
        {
            PluginVersion = pluginVersion.ToString(3);
            XTServerMetadata = new XTServerMetadataDto()
            {
                SerialNumber = infos.SerialNumber,
                ChassisType = infos.Chassis,
                MulticamVersion = infos.Version.ToString(),
            };
            TargetedConfigurationLine = targetedConfigurationLine;
        }

        public bool IsMetadataFromSameXTServer(PluginConfigurationMetadata metadata)
        {
            // An argument with an empty serial never matches, even when this instance's serial is
            // also empty.
            if (metadata.XTServerMetadata.SerialNumber == "")
            {
                return false;
            }
            // Only serial numbers are compared; chassis type and Multicam version may differ.
            if (metadata.XTServerMetadata.SerialNumber != XTServerMetadata.SerialNumber)
            {
                return false;
            }
            return true;
        }
    }
}
