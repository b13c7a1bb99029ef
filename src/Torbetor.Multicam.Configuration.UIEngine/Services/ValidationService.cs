/*
 * Collects parameter models and validates their current UI values on request. It returns one
 * combined message, or an empty string when every value passes.
 */
using Torbetor.Multicam.Configuration.UIEngine.Models;
using System.Collections.Generic;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Services
{
    public class ValidationService
    {
        /// <summary>
        /// Appends without checking, so a model registered twice is validated and reported twice.
        /// </summary>
        internal void Register(Models.ParameterModel model)
        {
            _parameters.Add(model);
        }
        private List<ParameterModel> _parameters = new List<ParameterModel>();

        public string ValidateUI()
        {
            string errorMsg;
            List<string> validationErrors = new List<string>();

            foreach (var parameter in _parameters)
            {
                errorMsg = parameter.ValidateParameterUIValue();
                // Only an empty result counts as valid.
                if (errorMsg != "")
                {
                    validationErrors.Add(parameter.ParameterName + ": " + errorMsg);
                }
            }
            // The early return also keeps Aggregate, which throws on an empty sequence, from
            // running when there are no errors.
            if (validationErrors.Count == 0) return string.Empty;

            return CreateErrorMessage(validationErrors);
        }

        private string CreateErrorMessage(List<string> errors)
        {
            // Each error is indented by three spaces and joined with newlines. For example, two
            // errors give "Invalid parameters:\n   A: x\n   B: y".
            string listOfErrors = errors.Select(x => "   " + x).Aggregate((a, b) => a + "\n" + b);
            return "Invalid parameters:\n" + listOfErrors;
        }
    }
}
