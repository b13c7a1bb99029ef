/*
 * Metadata base holding a parameter's state, typed default value and infrastructure flag; the
 * boolean form adds whether true and false are each allowed.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public abstract class ParameterMetadata<T>
    {
        public StateType State { get; set; }
        public T Default { get; set; }
        public bool IsInfrastructure { get; set; }
    }

    public class BooleanParameterMetadata : ParameterMetadata<bool>
    {
        public bool TrueAllowed { get; set; }
        public bool FalseAllowed { get; set; }
    }
}
