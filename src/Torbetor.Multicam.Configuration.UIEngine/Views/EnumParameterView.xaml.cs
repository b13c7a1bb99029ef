using System.Diagnostics.CodeAnalysis;
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for EnumParameterView.xaml
    /// </summary>
    public partial class EnumParameterView
    {
        /// <summary>
        /// The model is bound first, so the drop-down's items are already in place by the time of
        /// the refresh call below.
        /// </summary>
        public EnumParameterView(EnumParameterModel model)
        {
            DataContext = model;

            InitializeComponent();

            // Once drop down has been filled-up, force update & refresh...
            model.UpdateAndRefreshParameter();
        }

        public override void SetNavigationTabIndex(int index)
        {
            // The tab index goes on the inner combo box.
            Control.TabIndex = index;
        }
    }
}
