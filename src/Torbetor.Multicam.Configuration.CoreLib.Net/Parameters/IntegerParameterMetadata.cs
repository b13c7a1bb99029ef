/*
 * Integer parameter metadata that adds Min, Max and Step, which ParameterFactory copies from raw
 * metadata.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public class IntegerParameterMetadata : ParameterMetadata<int>
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public int Step { get; set; }
    }
}
