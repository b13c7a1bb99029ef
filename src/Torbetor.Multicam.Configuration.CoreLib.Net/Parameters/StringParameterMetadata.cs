/*
 * String parameter metadata that adds MaxLength, which ParameterFactory requires to be
 * non-negative.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public class StringParameterMetadata : ParameterMetadata<string>
    {
        public int MaxLength { get; set; }
    }
}
