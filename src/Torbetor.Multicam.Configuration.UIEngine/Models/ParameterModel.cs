using System.Windows;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using Microsoft.Practices.Prism.Mvvm;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    /// <summary>
    /// Useful base class for all common things you can do on your parameters
    /// When you deal with specific parameter types, inherit from this class
    /// or the generic ParameterModel
    /// </summary>
    public abstract class ParameterModel : BindableBase
    {
        #region "Non-abstract properties"
        public string ParameterIdentifier { get; protected set; }
        public string ParameterName { get; set; }
        public string ParameterLabel { get; set; }

        public virtual bool IsParameterModified { get; set; }
        public virtual bool IsParameterVisible { get; protected set; }

        public virtual bool IsParameterVolatile
        {
            get; set;
        }

        public virtual bool DesiredVisibility
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Returns an empty string when the current UI value is valid, otherwise the message.
        /// </summary>
        public abstract string ValidateParameterUIValue();
    }

    /// <summary>
    /// Generic typed parameter model
    /// </summary>
    public abstract class ParameterModel<T> : ParameterModel, IDataErrorInfo, INotifyDataErrorInfo
    {
        /// <summary>
        /// The equivalent parameter in Config.
        /// </summary>
        protected Parameter<T> Parameter { get; private set; }

        /// <summary>
        /// The metadata of the parameter
        /// </summary>
        public ParameterMetadata<T> ParameterMetadata
        {
            get { return Parameter.Metadata; }
        }

        /// <summary>
        /// Access to Config services
        /// </summary>
        protected Services.Services _services;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        private T _parameterValue;
        public virtual T ParameterValue
        {
            get { return _parameterValue; }
            set
            {
                // SetProperty returns false for an equal value, so reassigning the same value
                // never reaches Config.
                if (SetProperty(ref _parameterValue, value))
                {
                    OnParameterValueChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether or not this parameter is modified.
        /// </summary>
        private bool _isParameterModified;
        public override bool IsParameterModified
        {
            get { return _isParameterModified; }
            set { SetProperty(ref _isParameterModified, value); }
        }

        /// <summary>
        /// True if the parameter should be visible.
        /// </summary>
        private bool _isParameterVisible;
        public override bool IsParameterVisible { 
            get { return _isParameterVisible; }
            protected set { SetProperty(ref _isParameterVisible, value); }
        }

        private bool _desiredVisibility = true;
        public override bool DesiredVisibility
        {
            get { return _desiredVisibility; }
            set {
                // Recomputes visibility only on change; a Hidden state in Config still wins over
                // this request.
                if (_desiredVisibility != value) {
                    _desiredVisibility = value;
                    UpdateParameterVisibility();
                }
            }
        }

        /// <summary>
        /// True if the parameter should be considered volatile.
        /// </summary>
        private bool _isParameterVolatile;
        public override bool IsParameterVolatile
        {
            get { return _isParameterVolatile; }
            set
            {
                SetProperty(ref _isParameterVolatile, value);
            }
        }

        #region Validation
        /// <summary>
        /// Current validation result (:ValidationResult valid | false)
        /// WPF uses this property to set validation borders
        /// </summary>
        public ValidationResult CurrentValidationResult
        {
            get; private set;
        }

        /// <summary>
        /// Provides access to errors handling in the IDataErrorInfo
        /// By default, uses the parameter value
        /// </summary>
        protected virtual string ValidatedPropertyName { get { return "ParameterValue"; } }

        #endregion

        /// <summary>
        /// Creates the model of the given parameter
        /// </summary>
        public ParameterModel(Services.Services services, string parameterIdentifier)
        {
            _services = services;
            // Registers before the metadata lookup, so a constructor that throws below leaves this
            // model registered.
            _services.UIValidationService.Register(this);
            
            // The cast throws if the identifier belongs to a parameter of another type; a null
            // result reaches the check below.
            Parameter = (Parameter<T>)_services.Configuration.GetParameterMetadata(parameterIdentifier);

            if (ParameterMetadata == null)
            {
                throw new ArgumentException("The given parameter ID doesn't match the control type.");
            }

            // From here on the core's sub-path, not the identifier passed in, is the key for all
            // lookups and change events.
            ParameterIdentifier = Parameter.UriSubPath;

            if (ParameterNames.Exists(Parameter.UriSubPath))
            {
                ParameterName = ParameterNames.GetName(Parameter.UriSubPath);
            } else
            {
                ParameterName = "Unknown parameter name";
            }

            if (ParameterLabels.Exists(Parameter.UriSubPath))
            {
                ParameterLabel = ParameterLabels.GetLabel(Parameter.UriSubPath);
            } else
            {
                ParameterLabel = "Unknown label";
            }

            IsParameterVisible = true;
            // Infrastructure parameters start volatile and are added to the volatile list.
            SetIsVolatile(ParameterMetadata.IsInfrastructure);
            CurrentValidationResult = new ValidationResult(true, null);

            // These subscriptions tie the model's lifetime to Configuration and the volatile
            // service; nothing shown unsubscribes them.
            _services.Configuration.ParameterChanged += OnParameterChanged;
            _services.Configuration.ConfigurationChanged += OnConfigurationChanged;
            _services.Configuration.ConfigurationChecked += OnConfigurationChecked;
            _services.VolatileParametersService.VolatileParametersEnabled += OnVolatileParametersEnabled;

            // Runs last so the Hidden state and the default desired visibility are both in place.
            UpdateParameterVisibility();
        }
        
        /// <summary>
        /// Called when a parameter is updated by Config, refreshes it locally
        /// </summary>
        private void OnParameterChanged(object sender, ParameterChangedEventArgs args)
        {
            // Ignores updates for other parameters; Update is expected to list identifiers in
            // sub-path form.
            if (args.Update.Contains(ParameterIdentifier))
            {
                UpdateAndRefreshParameter();
            }
        }

        /// <summary>
        /// Triggered by a Config load
        /// </summary>
        private void OnConfigurationChanged(object sender, EventArgs args)
        {
            UpdateAndRefreshParameter();
            // A load clears any error shown, though disabled parameters keep their old result.
            UpdateAndRefreshParameterValidation(true, string.Empty);
        }

        /// <summary>
        /// Refreshes the validation state of the parameter. 
        /// If negative, includes display of negative outcome.
        /// </summary>
        /// <param name="args">Run information of the configuration check.</param>
        private void OnConfigurationChecked(object sender, ConfigurationCheckedEventArgs args) {
            UpdateAndRefreshParameterValidation(args.IsValid, args.ErrorMessage);
        }

        /// <summary>
        /// Called when the user changes the parameter value
        /// Determines if the parameter is modified, and sets the new value in Config
        /// </summary>
        private void OnParameterValueChanged() {
                
            // Any edit drops the volatile mark unless the volatile service has locked it.
            DisableVolatileState();

            // Invalid or disabled values stay local and are never sent to Config.
            if (!IsParameterDisabled() && IsParameterValueValid() ) {

                SetCurrentParameterValueToConfig();
                RefreshIsParameterModifiedProperty();

            }
        }
        
        /// <summary>
        /// Event handler for when volatile parameters need to be enabled.
        /// </summary>
        private void OnVolatileParametersEnabled(object sender, IEnumerable<string> enabled) {
            // Only the listed identifiers become volatile; enabling never clears an existing flag.
            if (enabled.Contains(ParameterIdentifier)) {
                SetIsVolatile(true);
            }
        }
        
        private void SetIsVolatile(bool isVolatile) {
            IsParameterVolatile = isVolatile;
            if (isVolatile) {
                _services.VolatileParametersService.AddParameter(this);
            }
        }

        /// <summary>
        /// Switches off the volatile state if edited
        /// </summary>
        protected void DisableVolatileState() {
            if (IsParameterVolatile  &&
                !_services.VolatileParametersService.AreVolatileParametersLocked) {
                IsParameterVolatile = false;
                _services.VolatileParametersService.RemoveParameter(ParameterIdentifier);
            }
        }

        /// <summary>
        /// Refreshes all metadata and parameter value.
        /// </summary>
        public void UpdateAndRefreshParameter()
        {
            UpdateAndRefreshParameterData();
            RefreshIsParameterModifiedProperty();
        }
        
        
        /// <summary>
        /// Resets the parameter model from configuration constraints.
        /// </summary>
        private void UpdateParameterMetadata() {
            
            Parameter = (Parameter<T>)_services.Configuration.GetParameterMetadata(ParameterIdentifier);
        }
        
        /// <summary>
        /// Refreshes parameter constraints.
        /// </summary>
        private void UpdateAndRefreshParameterData() {
            // Metadata is fetched again first so the state checks below see the current state.
            UpdateParameterMetadata();
            UpdateParameterVisibility();

            // Disabled or hidden parameters keep their old value and constraints.
            if (!IsParameterDisabled()) {
                RefreshParameterMetadata();
                RefreshParameterValue();
            }
        }

        #region Modified Parameter Functions

        protected virtual void RefreshIsParameterModifiedProperty()
        {
            if (IsParameterDisabled()) {
                return;
            }

            // A failed query counts as modified, so the field shows as changed rather than hiding
            // an error.
            if (CheckParameterModified())
            {
                IsParameterModified = true;
            } else
            {
                IsParameterModified = false;
            }
        }

        private bool CheckParameterModified() {
            try
            {
                return _services.Configuration.IsParameterModified<T>(ParameterIdentifier);
            } catch (ConfigurationException)
            {
                return true;
            }
        }

        #endregion

        /// <summary>
        /// If the parameter value itself is modified, refresh it in Config
        /// </summary>
        protected virtual void SetCurrentParameterValueToConfig()
        {
            try
            {
                _services.Configuration.SetParameterValue(ParameterIdentifier, ParameterValue);
            } catch (InvalidConfigurationException e) {
                // Config rejected the value: the field shows the core's error while keeping the
                // user's input.
                UpdateAndRefreshParameterValidation(false, e.ErrorMessage );
            } catch (ConfigurationException e) {
                UpdateAndRefreshParameterValidation(false, e.Message);
            }

        }

        #region Validation Section

        public string Error
        {
            // Row-level errors are not used; errors come per property through the indexer.
            get { return string.Empty; }
        }

        /// <summary>
        /// Validates the parameter
        /// </summary>
        /// <param name="columnName">The name of the validated property</param>
        public string this[string columnName]
        {
            get { return Validate(columnName); }
        }

        /// <summary>
        /// Parameter-type dependent validation method
        /// </summary>
        protected abstract string Validate(string propertyName);
        
        /// <summary>
        /// Validates the parameter using Validate
        /// </summary>
        /// <returns>true if the parameter is considered valid / false otherwise</returns>
        public bool IsParameterValueValid()
        {
            // A validator returning null counts as invalid here, since only an empty string
            // passes.
            return Validate(ValidatedPropertyName) == string.Empty; 
        }
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged = delegate { };


        /// <summary>
        /// Returns the current validation result
        /// </summary>
        /// <param name="propertyName">Provided to check if correct</param>
        public virtual IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == ValidatedPropertyName)
            {
                // Always returns the result, valid or not; callers check IsValid.
                return new List<ValidationResult> { CurrentValidationResult };
            }

            return null;
        }

        /// <summary>
        /// Checks if the property has validation errors
        /// </summary>
        public bool HasErrors
        {
            get { return !CurrentValidationResult.IsValid; }
        }

        protected virtual void UpdateAndRefreshParameterValidation(bool isValid, string errorMessage) {
            
            if (IsParameterDisabled()) {
                return;
            }

            // A valid result always clears the error; a failing one shows only if Config also
            // marks this parameter invalidated.
            if (isValid) {

                CurrentValidationResult = new ValidationResult(true, null);
                ErrorsChanged(this, new DataErrorsChangedEventArgs(ValidatedPropertyName));
                                
            } else if (IsParameterInvalidated()) {

                CurrentValidationResult = new ValidationResult(false, errorMessage);
                ErrorsChanged(this, new DataErrorsChangedEventArgs(ValidatedPropertyName));
            
            }
        }

        private bool IsParameterInvalidated() {
            try {
                return _services.Configuration.IsParameterInvalidated(ParameterIdentifier);
            } catch (ConfigurationException) {
                // A failed query shows the error rather than hiding it.
                return true;
            }
        }

        #endregion 

        public override string ValidateParameterUIValue()
        {
            return Validate(ValidatedPropertyName);
        }

        #region Refreshing Functions

        /// <summary>
        /// True if the parameter is not in the enabled state
        /// </summary>
        private bool IsParameterDisabled() {
            // Anything not Editable, Hidden included, blocks value pushes, refreshes and validation
            // updates.
            return ParameterMetadata.State != StateType.Editable;
        }

        /// <summary>
        /// Updates the visibility state from the UI and the parameter state
        /// </summary>
        private void UpdateParameterVisibility() {
            
            if (ParameterMetadata.State == StateType.Hidden) {
                IsParameterVisible = false;
                return;
            } 
            
            // Hidden overrides the requested visibility; otherwise the requested visibility
            // applies.
            IsParameterVisible = _desiredVisibility;
        } 

        #endregion

        /// <summary>
        /// Abstract methods to implement when inheriting this class
        /// (Allows for new parameters types)
        /// </summary>
        protected abstract void RefreshParameterMetadata();
        protected abstract void RefreshParameterValue();
    }
}
