/*
 * Base for a grid of parameter models. Each constructor stores the services, lets the subclass
 * build the models from the IDs, then derives one row label per model from its ParameterLabel. The
 * overload that takes a size parameter ID also creates a ParameterArrayVisibilityController for
 * this array once the models exist.
 */
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public abstract class ParameterArrayModel : BindableBase
    {
        protected List<ParameterModel> _parameterModels;
        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers cannot add or remove
        /// models.
        /// </summary>
        public ReadOnlyCollection<ParameterModel> ParameterModels { get { return _parameterModels.AsReadOnly(); } }
        public string ArrayName { get; set; }

        private List<LabelModel> _rowLabelModels;
        public ReadOnlyCollection<LabelModel> RowLabelModels { get { return _rowLabelModels.AsReadOnly(); } }

        protected ParameterArrayVisibilityController _visibilityController;
        protected Services.Services _services;

        public ParameterArrayModel (Services.Services services, IEnumerable<string> parameterIds, string arrayName)
        {
            _services = services;
            // The abstract call dispatches to the subclass before the subclass's own constructor
            // body runs, so an override may rely only on _services and the IDs.
            InitParameterModels(parameterIds);
            InitRowLabelModels();

            ArrayName = arrayName;
        }

        /// <summary>
        /// Creates a new parameter's array model, with custom visibility condition based on another parameter's value.
        /// </summary>
        /// <param name="sizeSourceParameterId">The Uri of the array size parameter.</param>
        public ParameterArrayModel(Services.Services services, IEnumerable<string> parameterIds, string arrayName, string sizeSourceParameterId)
        {
            _services = services;
            InitParameterModels(parameterIds);
            InitRowLabelModels();

            ArrayName = arrayName;

            _visibilityController = new ParameterArrayVisibilityController (_services, this, sizeSourceParameterId);
        }

        private void InitRowLabelModels ()
        {
            _rowLabelModels = (
                from x in _parameterModels
                select new LabelModel (x.ParameterLabel)
            ).ToList();
        }

        protected abstract void InitParameterModels(IEnumerable<string> parameterIds);
    }
}
