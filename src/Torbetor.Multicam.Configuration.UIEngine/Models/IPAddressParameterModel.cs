/*
 * Keeps an IP address parameter in two forms that stay in step: the integer ParameterValue from
 * the base model and a dotted text form for editing. A change to the integer raises
 * PropertyChanged, which rebuilds the text through the converter. Edited text is written back to
 * the integer only when it passes the format check. Validation covers both the text format and the
 * Minimum to Maximum range.
 */
using Torbetor.Multicam.Configuration.UIEngine.Converters;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using System;
using System.ComponentModel;
using System.Text;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class IPAddressParameterModel : IntegerParameterModel
    {

        /// <summary>
        /// Holds the dotted text; set from ParameterValue in the constructor, so it starts filled
        /// rather than null.
        /// </summary>
        private string _formattedParameterValue ;
        public string FormattedParameterValue
        {
            get
            {
                return this._formattedParameterValue;
            }
            set
            {
                // Prism's SetProperty returns false for an equal value, so writing back the same
                // text does not trigger another conversion.
                if (this.SetProperty(ref this._formattedParameterValue, value))
                {
                    this.OnFormattedParameterValueChanged();
                }
            }
        }
        public int MaximumTextLength
        {
            get
            {
                return 15;
            }
        }

        private IntToIPAddressStringConverter _converter = new IntToIPAddressStringConverter();
        private StringIPAddressValidator _validator = new StringIPAddressValidator();

        public IPAddressParameterModel(Services.Services services, string parameterID)
            : base(services, parameterID)
        {
            // Subscribed before the first refresh; the C# field initializers above have already
            // run, so the converter exists at this point.
            this.PropertyChanged += this.OnPropertyChanged;
            this.RefreshFormattedParameterValue();
        }

        private void OnFormattedParameterValueChanged()
        {
            if ( this.IsFormattedParameterValueValid() )
            {
                // Invalid text is left in the text property, and ParameterValue keeps its last
                // valid value.
                this.ParameterValue = (int)this._converter.ConvertBack(this._formattedParameterValue,typeof(int),null,null);
            }
        }
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.ParameterValue))
            {
                this.RefreshFormattedParameterValue();
            }
        }

       protected override string Validate(string propertyName)
        {
            switch ( propertyName )
            {
                case nameof(FormattedParameterValue):
                    if (!this._validator.Validate(this._formattedParameterValue))
                    {
                        return "Invalid IP address format.";
                    }
                    break;

                case nameof(ParameterValue):

                    // The casts to uint make the comparisons unsigned, so an int of -1 becomes
                    // 4294967295 and values with the top bit set compare above positive ones.
                    var min = (uint) this.Minimum;
                    var max = (uint)this.Maximum;
                    var pVal = (uint)this.ParameterValue;
                    if(min >  pVal )
                    {
                        return "IP address value is smaller than min value : "+min;
                    }
                    if( max < pVal)
                    {
                        return "IP address value is greater than max value : " + max;
                    }
                    break;
            }

            return string.Empty;
        }

        public override string ValidateParameterUIValue()
        {
            return Validate(nameof(FormattedParameterValue));
        }

        public bool IsFormattedParameterValueValid()
        {
            return Validate(nameof(FormattedParameterValue)) == string.Empty;
        }

        public void Touch()
        {
            this.DisableVolatileState();
        }

        private void RefreshFormattedParameterValue()
        {
            this.FormattedParameterValue = (string)this._converter.Convert(this.ParameterValue,typeof(string),null,null);
        }

    }
}
