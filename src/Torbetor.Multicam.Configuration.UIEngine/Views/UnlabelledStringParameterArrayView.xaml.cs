/*
 * Shows a string parameter array as a vertical list of UnlabelledStringParameterView editors, one
 * per parameter in model order. Unlike ParameterTableView, it assigns no tab indices, so tabbing
 * follows the panel's default order.
 */
namespace Torbetor.Multicam.Configuration.UIEngine.Views {
    using Torbetor.Multicam.Configuration.UIEngine.Models;

    public partial class UnlabelledStringParameterArrayView : System.Windows.Controls.UserControl {
        private Torbetor.Multicam.Configuration.UIEngine.Models.StringParameterArrayModel _model;

        public UnlabelledStringParameterArrayView(StringParameterArrayModel model) {
            this._model = model;
            this.InitializeComponent();
            foreach (StringParameterModel parameter in model.ParameterModels) {
                this.ParametersPanel.Children.Add(new UnlabelledStringParameterView(parameter));
            }
        }
    }
}
