/*
 * Hosts an IntegerParameterModel as the DataContext, set before InitializeComponent so the
 * bindings resolve on load, and passes the requested tab position to the named Control.
 */
using System.Diagnostics.CodeAnalysis;
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for IntegerParameterView.xaml
    /// </summary>
    public partial class IntegerParameterView
    {
        public IntegerParameterView(IntegerParameterModel model)
        {
            DataContext = model;

            InitializeComponent();
        }

        public override void SetNavigationTabIndex(int index)
        {
            Control.TabIndex = index;
        }
    }
}
