/*
 * Integer parameter model that mirrors the configuration's min, max and step as bindable
 * properties and rejects values outside the min–max range. Metadata is loaded before the value, at
 * construction and on each base refresh, so the range check sees the current bounds.
 */
using System.Windows;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class IntegerParameterModel : ParameterModel<int>
    {
        private int _minimum;
        public int Minimum
        {
            get { return _minimum; }
            private set { SetProperty(ref _minimum, value ); }
        }

        private int _maximum;
        public int Maximum
        {
            get { return _maximum; }
            private set { SetProperty(ref _maximum, value); }
        }

        private int _valueStep;
        public int ValueStep
        {
            get { return _valueStep; }
            private set { SetProperty(ref _valueStep, value); }
        }

        public IntegerParameterModel(Services.Services services, string parameterID) : base(services, parameterID)
        {
            // Order matters: setting ParameterValue runs the base change handler, which calls
            // Validate, and Minimum and Maximum stay 0 until metadata is loaded.
            RefreshMetadata();
            RefreshValue();
        }

        protected override string Validate(string propertyName)
        {
            // Only the validated property is range-checked. With Min 0 and Max 100, 150 returns
            // the max message and -5 the min message; any other property name returns empty.
            if (propertyName == ValidatedPropertyName)
            {
                if (ParameterValue > Maximum)
                {
                    return "Value is greater than max value : " + Maximum;
                } else if (ParameterValue < Minimum)
                {
                    return "Value is smaller than min value : " + Minimum;
                } 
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
            var metadata = (IntegerParameterMetadata)ParameterMetadata;
            
            Minimum = metadata.Min;
            Maximum = metadata.Max;
            ValueStep = metadata.Step;
        }

        private void RefreshValue()
        {
            ParameterValue = Parameter.Value;
        }
    }
}
