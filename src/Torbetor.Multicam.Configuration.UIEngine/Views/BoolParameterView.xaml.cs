/*
 * Shows a BoolParameterModel. The model becomes the DataContext before InitializeComponent so the
 * XAML bindings resolve against it, and the tab position is passed to the named Control.
 */
using System.Diagnostics.CodeAnalysis;
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for BoolParameterView.xaml
    /// </summary>
    public partial class BoolParameterView
    {
        public BoolParameterView(BoolParameterModel model)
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
