/*
 * Serializable holder of an XT server's serial number, chassis type and Multicam version strings.
 */
using System;

namespace Torbetor.Multicam.Configuration.PluginCore
{
    [Serializable]
    class XTServerMetadataDto
    {
        public string SerialNumber { get; set; }
        public string ChassisType { get; set; }
        public string MulticamVersion { get; set; }
    }
}
