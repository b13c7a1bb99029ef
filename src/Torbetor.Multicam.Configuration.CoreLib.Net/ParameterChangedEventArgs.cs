/*
 * Event data for a parameter change that carries a ParameterUpdate and exposes its
 * UpdatedParameter.
 */
using System;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public class ParameterChangedEventArgs:EventArgs
    {
        public ParameterChangedEventArgs(ParameterUpdate parameterUpdate)
        {
            Update = parameterUpdate;
        }

        public ParameterUpdate Update { get; private set; }
        /// <summary>
        /// Reads through Update, so a null update throws NullReferenceException on access.
        /// </summary>
        public string UpdatedParameter
        {
            get { return Update.UpdatedParameter; }
        }
    }
}
