/*
 * Three static read-only integer limits for input, output and RS-422 port counts.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public static class ConfigurationConstants
    {
        public static readonly int MaxInputsCount = 12;
        public static readonly int MaxOutputsCount = 6;
        public static readonly int MaxRs422PortsCount = 6;
    }
}
