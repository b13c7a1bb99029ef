/*
 * Arranges several parameter arrays as a table, with one column per array named by its ArrayName
 * in the given order. Rows take their labels from the first array only, so the other arrays' row
 * labels are not read.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;



namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class ParameterTableModel : BindableBase
    {
        public ReadOnlyCollection<LabelModel> RowNames
        {
            get
            {
                return _rowNames.AsReadOnly();
            }
        }

        public ReadOnlyCollection<string> ColumnNames
        {
            get
            {
                return _columnNames.AsReadOnly();
            }
        }

        public ReadOnlyCollection<ParameterArrayModel> ArrayModels
        {
            get
            {
                return _arrayModels.AsReadOnly();
            }
        }

        private List<LabelModel> _rowNames;
        private List<string> _columnNames;
        private List<ParameterArrayModel> _arrayModels;

        public ParameterTableModel(IEnumerable<ParameterArrayModel> arrayModels)
        {
            _arrayModels = new List<ParameterArrayModel>(arrayModels);
            // First throws InvalidOperationException on an empty sequence, so at least one array
            // must be passed.
            _rowNames = new List<LabelModel>(arrayModels.First().RowLabelModels);
            _columnNames = arrayModels.Select(x => x.ArrayName).ToList();
        }
    }
}
