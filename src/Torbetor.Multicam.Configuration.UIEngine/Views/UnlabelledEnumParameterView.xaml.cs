/*
 * Edits a single enum parameter without a label, bound through DataContext, and lets a parent
 * table place its inner Control in a shared tab order.
 */
namespace Torbetor.Multicam.Configuration.UIEngine.Views {
    using Torbetor.Multicam.Configuration.UIEngine.Models;

    public partial class UnlabelledEnumParameterView : System.Windows.Controls.UserControl {

        public UnlabelledEnumParameterView(EnumParameterModel model) {
            this.DataContext = model;
            this.InitializeComponent();
            // This runs after InitializeComponent, so the view's elements already exist when the
            // model is refreshed.
            model.UpdateAndRefreshParameter();
        }

        public void SetNavigationTabIndex(int index) {
            this.Control.TabIndex = index;
        }
    }
}
