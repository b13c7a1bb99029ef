/*
 * A parameter is addressed by UriSubPath. The generic form carries a typed value and metadata,
 * which is left null when the raw data had none.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public abstract class Parameter
    {
        public string UriSubPath { get; set; }
    }


    public class Parameter<T> : Parameter
    {
        public T Value { get; set; }
        public ParameterMetadata<T> Metadata { get; set; }
    }
}
