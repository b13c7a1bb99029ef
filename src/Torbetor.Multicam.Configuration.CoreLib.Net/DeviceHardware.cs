/*
 * Passes a file name and serialized hardware text unchanged to the native configuration wrapper's
 * CreateHardware through a public static entry point.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net.Native;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public static class DeviceHardware
    {
        public static void CreateHardware(string filename, string serializedHardware)
        {
            ConfigurationCoreLib.CreateHardware(filename, serializedHardware);
        }
    }
}
