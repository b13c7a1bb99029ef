/*
 * Binds one string configuration parameter and checks its length. The metadata supplies
 * MaximumLength and the parameter supplies the value; both are reloaded whenever the refresh
 * overrides run.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using System;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class StringParameterModel : ParameterModel<string>
    {
        private Int32 _maximumLength;
        public Int32 MaximumLength
        {
            get
            {
                return _maximumLength;
            }
            private set
            {
                SetProperty(ref _maximumLength, value);
            }
        }

        public StringParameterModel(Services.Services services, string parameterID) : base(services, parameterID)
        {
            // Metadata is read first, so MaximumLength is set before the value is loaded.
            RefreshMetadata();
            RefreshValue();
        }

        protected override string Validate(string propertyName)
        {
            // Only the validated property is checked, and the limit is inclusive. For example,
            // with a maximum of 16, 16 characters pass and 17 return "Value length exceeds max
            // length : 16". An empty string means no error.
            if (propertyName == ValidatedPropertyName && ParameterValue.Length > MaximumLength)
            {
                return "Value length exceeds max length : " + MaximumLength;
            }
            return string.Empty;
        }

        protected override void RefreshParameterMetadata()
        {
            RefreshMetadata();
        }

        protected override void RefreshParameterValue()
        {
            RefreshValue();
        }

        private void RefreshMetadata()
        {
            // The cast throws InvalidCastException if the metadata is not StringParameterMetadata,
            // so this model fits only string parameters.
            MaximumLength = ((StringParameterMetadata)ParameterMetadata).MaxLength;
        }

        private void RefreshValue()
        {
            ParameterValue = Parameter.Value;
        }
    }
}
