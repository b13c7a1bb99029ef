/*
 * Bool parameter model that copies its value from the configuration parameter, has no metadata to
 * refresh and never reports a validation error.
 */
using System.Windows;
using Torbetor.Multicam.Configuration.UIEngine.Services;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class BoolParameterModel : ParameterModel<bool>
    {
        public BoolParameterModel(Services.Services services, string parameterID) : base(services, parameterID)
        {
            // The value goes through the base setter, so a true value also runs the base change
            // handling.
            RefreshValue();
        }

        protected override string Validate(string propertyName)
        {
            return string.Empty;
        }

        protected override void RefreshParameterMetadata()
        {
            
        }

        protected override void RefreshParameterValue()
        {
            RefreshValue();
        }

        private void RefreshValue()
        {
            ParameterValue = Parameter.Value;
        }
    }
}
