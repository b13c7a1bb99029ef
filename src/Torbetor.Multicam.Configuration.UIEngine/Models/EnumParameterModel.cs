/*
 * Enum parameter model whose enum type is known only at run time, from the metadata, so
 * configuration calls go through reflection on the generic IConfiguration methods. Values holds
 * the allowed entries. SelectedValue feeds the chosen entry's Value into ParameterValue, which
 * clears the volatile state and writes the value to the configuration. A refresh rebuilds Values
 * on the dispatcher that created the model, then reselects the parameter's current value.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Torbetor.Multicam.Configuration.UIEngine.Services;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using System;
using System.Windows.Threading;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class EnumParameterModel : ParameterModel<Enum>
    {
        /// <summary>
        /// List of all possible enum values
        /// </summary>
        public ObservableCollection<EnumValue> Values { get; private set; }

        /// <summary>
        /// Current enum value selection
        /// Notifies enum value to Config
        /// </summary>
        private EnumValue _selectedValue;

        public EnumValue SelectedValue {
            get { return _selectedValue; }
            set {
                // A null selection is stored but not pushed into ParameterValue, so the
                // configuration keeps its last value.
                if(SetProperty(ref _selectedValue, value) && value != null) {
                    ParameterValue = value.Value;
                }
            }
        }
        
        private Enum _parameterValue;
        /// <summary>
        /// This setter replaces the base one: changes here skip the base's editable and validity
        /// checks and the modified-state refresh.
        /// </summary>
        public override Enum ParameterValue
        {
            get { return _parameterValue; }
            set
            {
                if (SetProperty(ref _parameterValue, value))
                {
                    OnParameterValueChanged();
                }
            }
        }

        /// <summary>
        /// Type of the parameter
        /// </summary>
        private Type ValuesType { get { return ((EnumParameterMetadata)ParameterMetadata).EnumType; } }

        /// <summary>
        /// GetErrors and ErrorsChanged target SelectedValue instead of the base default,
        /// ParameterValue.
        /// </summary>
        protected override string ValidatedPropertyName { get { return "SelectedValue"; } }
        
        Dispatcher _dispatcher;

        public EnumParameterModel(Services.Services services, string parameterID) : base(services, parameterID)
        {
            Values = new ObservableCollection<EnumValue>();
            // Captures the constructing thread's dispatcher so that later refreshes update Values
            // on that thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
            // The placeholder's Value is null, and ParameterValue is already null, so SetProperty
            // reports no change and nothing is written to the configuration.
            SelectedValue = new EnumValue() { Value = null, Display = "null" };

            RefreshMetadata();
            RefreshValue();
        }

        protected override void RefreshIsParameterModifiedProperty()
        {
            try
            {                
                
                // IsParameterModified is generic, so it is closed over the runtime enum type
                // before being invoked.
                var method = typeof(IConfiguration).
                               GetMethod("IsParameterModified").
                               MakeGenericMethod(ValuesType);

                var isModified = (bool)method.Invoke(_services.Configuration, new object[] { ParameterIdentifier });

                if (isModified)
                {
                    IsParameterModified = true;
                } else
                {
                    IsParameterModified = false;
                }

            } catch (System.Reflection.TargetInvocationException e)
            {
                // Unwraps the reflection wrapper so callers see the exception the configuration
                // threw.
                if(e.InnerException != null)
                {
                    throw e.InnerException;
                } else
                {
                    throw;
                }
            }
        }
        
        private void OnParameterValueChanged()
        {
            DisableVolatileState();            
            SetCurrentParameterValueToConfig();
        }

        protected override void SetCurrentParameterValueToConfig()
        {
            try
            {
                var method = typeof (IConfiguration).
                                GetMethod("SetParameterValue").
                                MakeGenericMethod(ValuesType);

                method.Invoke(_services.Configuration, new object[] { ParameterIdentifier, ParameterValue });
            } catch (System.Reflection.TargetInvocationException e)
            {
                if (e.InnerException != null)
                {
                    // Only an exception of exactly the type ConfigurationException becomes a
                    // validation error on the model; subclasses and all other exceptions are
                    // rethrown.
                    if(e.InnerException.GetType() == typeof(ConfigurationException))
                    {
                        UpdateAndRefreshParameterValidation(false, e.InnerException.Message);
                    } else
                    {
                        throw e.InnerException;
                    }
                } else
                {
                    throw;
                }
            }

        }

        protected override string Validate(string propertyName)
        {
            return string.Empty;
        }
        
        private void RefreshAllowedValues()
        {
            var metadata = (EnumParameterMetadata)ParameterMetadata;

            // Built from Parameter.Value so the current value stays selectable even when the
            // allowed list excludes it.
            var currentValue = new EnumValue
            {
                Value = Parameter.Value,
                Display = metadata.Display
            };

            Action updateValues = () => {
                Values.Clear();
                foreach (var value in metadata.AllowedValues)
                {
                    Values.Add(value);
                }
                
                if(!Values.Contains(currentValue)) 
                {
                    Values.Add(currentValue);
                }
            };

            // Wait blocks until the update has run, so RefreshValue afterwards sees the rebuilt
            // list.
            DispatcherOperation operation = _dispatcher.BeginInvoke(updateValues);
            operation.Wait();
        }

        private EnumValue EnumToAllowedEnumValue(Enum e)
        {      
            foreach(var val in Values) {
                if (e != null && e.Equals(val.Value)) {
                    return val;
                }
            }

            return new EnumValue() { Value = e, Display = "Not allowed value !" };
        }

        protected override void RefreshParameterMetadata()
        {
            RefreshMetadata();
        }

        protected override void RefreshParameterValue()
        {
            RefreshValue();
        }

        private void RefreshMetadata()
        {
            RefreshAllowedValues();
        }

        private void RefreshValue()
        {
            var metadata = (EnumParameterMetadata)ParameterMetadata;

            // ParameterValue, and through it the configuration, is written only when
            // Parameter.Value differs from the current value.
            SelectedValue = new EnumValue
            {
                Value = Parameter.Value,
                Display = metadata.Display
            };
        }
    }
}
