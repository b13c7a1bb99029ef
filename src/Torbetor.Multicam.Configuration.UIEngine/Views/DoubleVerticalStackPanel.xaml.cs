/*
 * A two-column layout control. Its column widths are change-notifying properties that both start
 * at equal star sizes. Callers append elements to either column's panel. Each LabelledControl is
 * given a tab index that interleaves the two columns row by row, and tab navigation is kept local
 * to the inner Grid.
 */
namespace Torbetor.Multicam.Configuration.UIEngine.Views {

    public partial class DoubleVerticalStackPanel : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Both defaults are 50 star, so the columns split the width equally. These are mutable
        /// static fields, so changing one affects every instance created afterwards.
        /// </summary>
        public static System.Windows.GridLength DefaultColumnWidth1 = new System.Windows.GridLength(50, System.Windows.GridUnitType.Star);
        
        public static System.Windows.GridLength DefaultColumnWidth2 = new System.Windows.GridLength(50, System.Windows.GridUnitType.Star);
        
        private System.Windows.GridLength _columnWidth1;
        
        private System.Windows.GridLength _columnWidth2;
        
        /// <summary>
        /// Raised when a column width changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        
        public System.Windows.GridLength ColumnWidth1 {
            get {
                return this._columnWidth1;
            }
            set {
                // Notification is raised only when the width actually changes; assigning the same
                // length again is silent.
                if (!value.Equals(this._columnWidth1)) {
                    this._columnWidth1 = value;
                    System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
                    if ((handler != null)) {
                        handler(this, new System.ComponentModel.PropertyChangedEventArgs("ColumnWidth1"));
                    }
                }
            }
        }
        
        public System.Windows.GridLength ColumnWidth2 {
            get {
                return this._columnWidth2;
            }
            set {
                // Same equality guard as ColumnWidth1, raising PropertyChanged with the name
                // "ColumnWidth2".
                if (!value.Equals(this._columnWidth2)) {
                    this._columnWidth2 = value;
                    System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
                    if ((handler != null)) {
                        handler(this, new System.ComponentModel.PropertyChangedEventArgs("ColumnWidth2"));
                    }
                }
            }
        }

        public DoubleVerticalStackPanel() {
            // The backing fields start as default GridLength values, which differ from 50 star, so
            // each of these assignments raises PropertyChanged once before the XAML is loaded.
            this.ColumnWidth1 = DefaultColumnWidth1;
            this.ColumnWidth2 = DefaultColumnWidth2;
            this.InitializeComponent();
            // Local navigation makes the TabIndex values set by SetTabIndex relative to this Grid
            // rather than to the whole window.
            System.Windows.Input.KeyboardNavigation.SetTabNavigation(this.Grid, System.Windows.Input.KeyboardNavigationMode.Local);
        }

        public void AddToColumn1(System.Windows.UIElement element) {
            // The child count before adding becomes the row, so the first element in a column is
            // row 0.
            this.SetTabIndex(element, 0, this._panel1.Children.Count);
            this._panel1.Children.Add(element);
        }

        public void AddToColumn2(System.Windows.UIElement element) {
            this.SetTabIndex(element, 1, this._panel2.Children.Count);
            this._panel2.Children.Add(element);
        }

        private void SetTabIndex(System.Windows.UIElement element, int columnId, int rowId) {
            LabelledControl control = element as LabelledControl;
            if (control != null) {
                // Column 1 gets even indices and column 2 odd ones, so Tab moves across and then
                // down. For example, the third element of column 2 (row 2) gets 2*2+1 = 5, right
                // after the third of column 1 at 4. Elements that are not LabelledControl keep
                // their own tab index.
                control.SetNavigationTabIndex(rowId * 2 + columnId);
            }
        }
    }
}
