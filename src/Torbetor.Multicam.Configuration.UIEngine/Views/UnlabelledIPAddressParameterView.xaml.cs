/*
 * Binds an IPAddressParameterModel with no label. SetNavigationTabIndex here is a plain method
 * rather than an override, and it sets the Control's TabIndex.
 */
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    public partial class UnlabelledIPAddressParameterView
    {
        public UnlabelledIPAddressParameterView(IPAddressParameterModel model)
        {
            DataContext = model;

            InitializeComponent();
        }

        public void SetNavigationTabIndex(int index)
        {
            Control.TabIndex = index;
        }
    }
}
