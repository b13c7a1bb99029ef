/*
 * Builds an editable table on a Grid from a ParameterTableModel. Column names go in row 0 and row
 * labels go in column 0. Each remaining cell holds an unlabelled editor for one parameter, one
 * column per parameter array. The constructor must create the column and row definitions before
 * filling cells. Tab order runs left to right across a row, then down. ColumnNamesVisible hides or
 * shows the header row by resizing the first row definition.
 */
namespace Torbetor.Multicam.Configuration.UIEngine.Views {
    using System.Linq;
    using Torbetor.Multicam.Configuration.UIEngine.Models;

    public partial class ParameterTableView : System.Windows.Controls.UserControl {
        private Torbetor.Multicam.Configuration.UIEngine.Models.ParameterTableModel _model;

        private bool _columnNamesVisible = true;

        public bool ColumnNamesVisible {
            get {
                return this._columnNamesVisible;
            }
            set {
                if (this._columnNamesVisible != value) {
                    this._columnNamesVisible = value;
                    // The header height is touched only on an actual change, so the initial true
                    // value leaves the first row as built.
                    this.UpdateColumnNamesVisibility();
                }
            }
        }

        public ParameterTableView(ParameterTableModel model) {
            this._model = model;
            this.DataContext = model;
            this.InitializeComponent();
            System.Windows.Input.KeyboardNavigation.SetTabNavigation(this.ParameterTable, System.Windows.Input.KeyboardNavigationMode.Local);
            // Definitions and headers come first, then row labels, then cells; cells use indices
            // starting at 1, which assume those definitions exist.
            this.InitColumns();
            this.InitRows();
            this.FillTable();
        }

        private void InitRows() {
            int row = 1;
            foreach (LabelModel rowName in this._model.RowNames) {
                System.Windows.Controls.RowDefinition definition = new System.Windows.Controls.RowDefinition();
                // Auto height sizes each row to its tallest cell.
                definition.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
                this.ParameterTable.RowDefinitions.Add(definition);
                LabelView label = new LabelView(rowName);
                label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // The 3-pixel left margin keeps row labels off the table edge.
                label.Margin = new System.Windows.Thickness(3, 0, 0, 0);
                this.InsertElement(label, row, 0);
                row++;
            }
        }

        private void InitColumns() {
            int column = 1;
            foreach (string columnName in this._model.ColumnNames) {
                System.Windows.Controls.ColumnDefinition definition = new System.Windows.Controls.ColumnDefinition();
                // Every data column is 1 star, so all parameter columns share the width equally.
                definition.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                this.ParameterTable.ColumnDefinitions.Add(definition);
                System.Windows.Controls.TextBlock header = new System.Windows.Controls.TextBlock();
                header.Text = columnName;
                header.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                this.InsertElement(header, 0, column);
                column++;
            }
        }

        private void InsertElement(System.Windows.UIElement element, int row, int column) {
            System.Windows.Controls.Grid.SetRow(element, row);
            System.Windows.Controls.Grid.SetColumn(element, column);
            this.ParameterTable.Children.Add(element);
        }

        private void FillTable() {
            int column = 1;
            // The column count is the number of arrays, and it is used as the row stride in tab
            // indices.
            int columnCount = this._model.ArrayModels.Count;
            foreach (ParameterArrayModel arrayModel in this._model.ArrayModels) {
                // Arrays are paired with ColumnNames by position: the n-th array fills grid column
                // n.
                this.FillColumn(arrayModel, column, columnCount);
                column++;
            }
        }

        private void FillColumn(ParameterArrayModel array, int column, int columnCount) {
            // Only string and enum arrays produce editors; any other array type leaves its column
            // empty.
            if (array is StringParameterArrayModel) {
                this.FillStringColumn((StringParameterArrayModel)array, column, columnCount);
                return;
            }
            if (array is EnumParameterArrayModel) {
                this.FillEnumColumn((EnumParameterArrayModel)array, column, columnCount);
            }
        }

        private void FillStringColumn(StringParameterArrayModel array, int column, int columnCount) {
            int row = 1;
            foreach (StringParameterModel parameter in array.ParameterModels) {
                UnlabelledStringParameterView view = new UnlabelledStringParameterView(parameter);
                // With 3 columns, row 2 column 3 gets (2-1)*3+(3-1) = 5, which follows row 2
                // column 2 at 4.
                view.SetNavigationTabIndex((row - 1) * columnCount + (column - 1));
                this.InsertElement(view, row, column);
                row++;
            }
        }

        private void FillEnumColumn(EnumParameterArrayModel array, int column, int columnCount) {
            int row = 1;
            foreach (EnumParameterModel parameter in array.ParameterModels) {
                UnlabelledEnumParameterView view = new UnlabelledEnumParameterView(parameter);
                // Same across-then-down tab numbering as string cells, so mixed column types
                // interleave correctly.
                view.SetNavigationTabIndex((row - 1) * columnCount + (column - 1));
                this.InsertElement(view, row, column);
                row++;
            }
        }

        private void UpdateColumnNamesVisibility() {
            if (this._columnNamesVisible) {
                // Auto sizing lets the header row grow back to fit its text; the 0 value is
                // ignored for Auto.
                this.ParameterTable.RowDefinitions.First().Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Auto);
                return;
            }
            // A zero-pixel height collapses the header row while its TextBlocks stay in the grid.
            // First() throws if the table has no row definitions.
            this.ParameterTable.RowDefinitions.First().Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
        }
    }
}
