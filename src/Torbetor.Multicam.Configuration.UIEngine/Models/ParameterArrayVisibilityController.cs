/*
 * Shows only the leading part of a parameter array and its row labels, with the count taken from
 * another configuration parameter. At construction it copies the array's parameter and label
 * models, watches the size parameter through a ParameterObserver, and applies visibility once.
 * Each later change to that parameter, or to the whole configuration, applies it again.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class ParameterArrayVisibilityController : BindableBase
    {

        public ReadOnlyCollection<ParameterModel> ParameterModels
        {
            get
            {
                return _parameterModels.AsReadOnly();
            }
        }

        public ReadOnlyCollection<LabelModel> LabelModels
        {
            get
            {
                return _labelModels.AsReadOnly();
            }
        }

        private string _sizeSourceParameterId;
        private List<ParameterModel> _parameterModels;
        private List<LabelModel> _labelModels;
        private Services.Services _services;
        private ParameterObserver _parameterObserver;

        public ParameterArrayVisibilityController(Services.Services services, ParameterArrayModel model, string sizeSourceParameterId)
        {
            _services = services;
            _parameterModels = new List<ParameterModel>(model.ParameterModels);
            _labelModels = new List<LabelModel>(model.RowLabelModels);
            _sizeSourceParameterId = sizeSourceParameterId;

            _parameterObserver = new ParameterObserver(_services, sizeSourceParameterId);
            _parameterObserver.ParameterChanged += OnParameterChanged;

            UpdateArrayVisibility();
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            UpdateArrayVisibility();
        }

        private void UpdateArrayVisibility()
        {
            int fullSize = _parameterModels.Count;
            // Read from the configuration on every update, so the visible count follows the
            // current value.
            int dataSize = _services.Configuration.GetParameterValue<int>(_sizeSourceParameterId);
            // Clamped to the number of parameters. For example, with 8 parameters a size of 3
            // shows items 0–2 and hides 3–7, a size of 12 shows all 8, and a size of 0 or less
            // shows none.
            int labelActiveSectionSize = Math.Min(dataSize, fullSize);

            int i = 0;
            foreach (ParameterModel model in _parameterModels)
            {
                UpdateParameterVisibility(model, i < labelActiveSectionSize);
                i++;
            }

            i = 0;
            // Labels use the same count as parameters, so a row's label is shown exactly when that
            // row's parameter is.
            foreach (LabelModel model in _labelModels)
            {
                UpdateLabelVisibility(model, i < labelActiveSectionSize);
                i++;
            }
        }

        private void UpdateParameterVisibility(ParameterModel model, bool visible)
        {
            // Sets DesiredVisibility on the model rather than changing the view directly.
            model.DesiredVisibility = visible;
        }

        private void UpdateLabelVisibility(LabelModel model, bool visible)
        {
            model.IsVisible = visible;
        }
    }
}
