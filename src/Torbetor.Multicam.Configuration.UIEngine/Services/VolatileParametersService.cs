/*
 * Tracks which parameter models are currently volatile, keyed by identifier, with dictionary
 * access guarded by a lock. SetVolatileParameters clears the current set and passes the new
 * identifiers to VolatileParametersEnabled subscribers. Models are added through AddParameter and
 * can be reset from the reference configuration. They can be removed one by one only after
 * AreVolatileParametersLocked is set to false.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.UIEngine.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Services
{
    public class VolatileParametersService
    {
        public bool AreVolatileParametersLocked { get; set; }

        public IReadOnlyCollection<string> VolatileParameterIdentifiers
        {
            get
            {
                // Returns a copy of the keys, so callers can enumerate it while the set changes.
                return new List<string>(_volatileParameters.Keys).AsReadOnly();
            }
        }

        /// <summary>
        /// A delegate field rather than an event. It starts with an empty handler so it can be
        /// invoked without a null check.
        /// </summary>
        internal EventHandler<IEnumerable<string>> VolatileParametersEnabled = delegate { };

        private object _syncRoot = new object();
        private Dictionary<string, ParameterModel> _volatileParameters;

        public VolatileParametersService()
        {
            // Starts locked, so RemoveParameter throws until a caller clears this flag.
            AreVolatileParametersLocked = true;
            _volatileParameters = new Dictionary<string, ParameterModel>();
        }

        public bool Contains(string parameterId)
        {
            lock (_syncRoot)
            {
                return _volatileParameters.ContainsKey(parameterId);
            }
        }

        public void AddParameter(ParameterModel model)
        {
            lock (_syncRoot)
            {
                // Dictionary.Add throws ArgumentException if the identifier is already present.
                _volatileParameters.Add(model.ParameterIdentifier, model);
            }
        }

        public void RemoveParameter(string parameterId)
        {
            if (AreVolatileParametersLocked)
            {
                throw new System.InvalidOperationException("Volatile parameters are locked");
            }

            lock (_syncRoot)
            {
                _volatileParameters.Remove(parameterId);
            }
        }

        public void ResetVolatileParameters(Torbetor.Multicam.Configuration.CoreLib.Net.IConfiguration configuration)
        {
            List<string> paramIdentifiers;
            lock (_syncRoot)
            {
                // Keys are copied under the lock and the configuration is called outside it, so
                // the resets do not run while the lock is held.
                paramIdentifiers = _volatileParameters.Keys.ToList();
            }
            foreach (var paramIdentifier in paramIdentifiers)
            {
                configuration.ResetParameterFromReference(paramIdentifier);
            }
        }

        public void DisableVolatileParameters()
        {
            lock (_syncRoot)
            {
                foreach (var model in _volatileParameters.Values)
                {
                    // Each model's flag is cleared before the set is emptied, so no model stays
                    // marked volatile after it leaves the set.
                    model.IsParameterVolatile = false;
                }
                _volatileParameters.Clear();
            }
        }

        public void SetVolatileParameters(IEnumerable<string> parameterIds)
        {
            // Always clears first, so passing null or an empty list just turns volatility off and
            // raises no event.
            DisableVolatileParameters();

            if (parameterIds != null && parameterIds.Count() != 0)
            {
                VolatileParametersEnabled(this, parameterIds);
            }
        }
    }
}
