/*
 * Shows a string parameter array as a vertical list, adding one StringParameterView per parameter
 * to ParametersPanel in the model's order after the XAML is loaded.
 */
namespace Torbetor.Multicam.Configuration.UIEngine.Views {
    using Torbetor.Multicam.Configuration.UIEngine.Models;

    public partial class StringParameterArrayView : System.Windows.Controls.UserControl {
        private Torbetor.Multicam.Configuration.UIEngine.Models.StringParameterArrayModel _model;

        public StringParameterArrayView(StringParameterArrayModel model) {
            this._model = model;
            this.InitializeComponent();
            foreach (StringParameterModel parameter in model.ParameterModels) {
                this.ParametersPanel.Children.Add(new StringParameterView(parameter));
            }
        }
    }
}
