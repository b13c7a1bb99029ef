/*
 * Pairs one updated parameter with the parameters that depend on it, if any. Contains reports
 * whether a given ID is either of them.
 */
using System.Collections.ObjectModel;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public class ParameterUpdate
    {
        public string UpdatedParameter { get; set; }
        public Collection<string> DependentParameters { get; set; }
        /// <summary>
        /// A null list means no dependents, and Contains treats it the same way as an empty list.
        /// </summary>
        private bool HasDependencies 
        { 
            get 
            { 
                return !(DependentParameters == null); 
            } 
        }
        /// <summary>
        /// Uses ordinal string equality, so matching is case-sensitive. A null argument matches a
        /// null UpdatedParameter.
        /// </summary>
        public bool Contains(string parameter)
        {
            if(parameter == UpdatedParameter)
            {
                return true;
            }

            if(!HasDependencies)
            {
                return false;
            }

            return DependentParameters.Contains(parameter);
        }
    }
}
