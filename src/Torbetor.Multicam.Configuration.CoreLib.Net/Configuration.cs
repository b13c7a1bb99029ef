using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

using Torbetor.Multicam.Configuration.CoreLib.Net.Native;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    /// <summary>
    /// Wraps two native configurations identified by tokens: the working one and a reference copy
    /// that modifications are measured against. Both must be freed, either by Dispose or by the
    /// finalizer.
    /// </summary>
    internal class Configuration : IConfiguration, IDisposable
    {
        #region Events
        /// <summary>
        /// Events start with an empty delegate, so they can be raised without a null check even
        /// when nobody subscribed.
        /// </summary>
        public event EventHandler ConfigurationChanged = delegate { };
        public event ParameterChangedEventHandler ParameterChanged = delegate { };
        public event ConfigurationCheckedEventHandler ConfigurationChecked = delegate { };
        #endregion

        private static Logger _logger = LogManager.GetCurrentClassLogger();

        private long _configToken;
        private long _originalConfigToken;
        private bool _disposed;

        /// <summary>
        /// Starts as an empty result, so IsParameterInvalidated returns false for every ID until
        /// CheckConfiguration has run.
        /// </summary>
        private CheckConfigurationResult lastCheckConfigurationResult = new CheckConfigurationResult();

        #region Construction
        /// <summary>
        /// Default constructor
        /// </summary>
        public Configuration()
        {
            // Both tokens must exist before the copy below. The reference then starts equal to the
            // working configuration, so IsModified is false right after construction.
            _configToken = ConfigurationCoreLib.CreateConfiguration();
            _originalConfigToken = ConfigurationCoreLib.CreateConfiguration();

            UpdateOriginalConfig();
        }

        /// <summary>
        /// Stores the current configuration into the original configuration, used as a reference for
        /// detecting changes.
        /// </summary>
        private void UpdateOriginalConfig()
        {
            ConfigurationCoreLib.CopyConfig(_configToken, _originalConfigToken);
        }

        /// <summary>
        /// Frees the native configurations if Dispose was never called.
        /// </summary>
        ~Configuration()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls harmless, so each token is deleted once. Both paths
        /// release only native tokens, which is why disposing is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            ConfigurationCoreLib.DeleteConfiguration(_configToken);
            ConfigurationCoreLib.DeleteConfiguration(_originalConfigToken);
            _disposed = true;
        }
        #endregion

        #region Parameters

        /// <summary>
        ///     Returns parameter metadata.
        /// </summary>
        /// <param name="parameterID">Unique parameter ID.</param>
        /// <returns>Parameter metadata.</returns>
        /// <exception cref="InvalidParameterIdException"/>
        public Parameter GetParameterMetadata(string parameterID)
        {
            RawParameter raw = ConfigurationCoreLib.GetParameterMetadata(_configToken, parameterID);

            return ParameterFactory.Create(raw);
        }

        /// <summary>
        ///     Returns the parameter current value.
        /// </summary>
        /// <param name="parameterID">Unique parameter ID.</param>
        /// <returns>Parameter value.</returns>
        /// <exception cref="InvalidParameterTypeException"/>
        /// <exception cref="InvalidParameterIdException"/>
        public T GetParameterValue<T>(string parameterID)
        {
            return GetParameterValue<T>(_configToken, parameterID);
        }

        /// <summary>
        ///     Returns the parameter current value.
        /// </summary>
        /// <param name="parameterID">Unique parameter ID.</param>
        /// <param name="configToken">Configuration in which the parameter is read.</param>
        /// <returns>Parameter value.</returns>
        /// <exception cref="InvalidParameterTypeException"/>
        private T GetParameterValue<T>(long configToken, string parameterID)
        {
            // Supported T: string, int, bool, and enums, which are read as integers. Any other T
            // throws InvalidParameterTypeException.
            Type dataType = typeof(T);

            try
            {
                if (typeof(string) == dataType)
                {
                    return (T)(object)ConfigurationCoreLib.GetStringParameterValue(configToken, parameterID);
                }

                if (typeof(int) == dataType)
                {
                    return (T)(object)ConfigurationCoreLib.GetIntegerParameterValue(configToken, parameterID);
                }

                if (dataType.IsEnum)
                {
                    // Enum.ToObject accepts any integer, so a native value with no named member
                    // still converts without error.
                    int intValue = ConfigurationCoreLib.GetIntegerParameterValue(configToken, parameterID);
                    return (T)Enum.ToObject(dataType, intValue);
                }

                if (typeof(bool) == dataType)
                {
                    return (T)(object)ConfigurationCoreLib.GetBooleanParameterValue(configToken, parameterID);
                }

                throw new InvalidParameterTypeException
                {
                    Parameter = parameterID
                };
            }
            catch (InvalidParameterTypeException e)
            {
                // Adds the requested type to every InvalidParameterTypeException, including those
                // from the native calls, then rethrows with the stack intact.
                e.Type = dataType;
                throw;
            }
        }

        /// <summary>
        ///     Sets a parameter value.
        /// </summary>
        /// <typeparam name="T">Parameter type.</typeparam>
        /// <param name="parameterID">Uique parameter ID.</param>
        /// <param name="value">New value to set.</param>
        /// <exception cref="InvalidConfigurationException"/>
        /// <exception cref="InvalidParameterTypeException"/>
        /// <exception cref="InvalidParameterValueException"/>
        public void SetParameterValue<T>(string parameterID, T value)
        {
            // Setting a value equal to the current one returns before the native call, so no
            // ParameterChanged event is raised.
            _logger.Debug("Configuration.SetParameterValue(): {0}:{1}", parameterID, value);

            // If the value is already set, then do nothing
            if (GetParameterValue<T>(parameterID).Equals(value))
            {
                return;
            }

            // The read above already rejected unsupported types, so only bool reaches the last
            // branch. Enums are set through the integer setter.
            Type dataType = typeof(T);
            try
            {
                // The update returned by the native setter is what ParameterChanged listeners
                // receive.
                ParameterUpdate parameterUpdate;
                if (typeof(string) == dataType)
                {
                    parameterUpdate = ConfigurationCoreLib.SetStringParameterValue(_configToken, parameterID, (string)(object)value);
                }
                else if (typeof(int) == dataType || dataType.IsEnum)
                {
                    parameterUpdate = ConfigurationCoreLib.SetIntegerParameterValue(_configToken, parameterID, (int)(object)value);
                }
                else
                {
                    parameterUpdate = ConfigurationCoreLib.SetBooleanParameterValue(_configToken, parameterID, (bool)(object)value);
                }

                // Notify observers that a parameter has changed
                ParameterChanged(this, new ParameterChangedEventArgs(parameterUpdate));
            }
            catch (InvalidParameterTypeException e)
            {
                e.Type = dataType;
                throw;
            }
            catch (InvalidConfigurationException)
            {
                // Notify observers that a parameter was attempted to be changed
                ParameterChanged(this, new ParameterChangedEventArgs(new ParameterUpdate { UpdatedParameter = parameterID }));
                // When the native layer rejects the value, listeners still get an update naming
                // only the parameter ID before the exception propagates.
                throw;
            }
        }

        /// <summary>
        ///     Checks if configuration parameters have valid values.
        /// </summary>
        /// <returns>Validity status.</returns>
        /// <exception cref="InvalidConfigurationException">The configuration is invalid.</exception>
        public CheckConfigurationResult CheckConfiguration()
        {
            CheckConfigurationResult result = ConfigurationCoreLib.CheckConfiguration(_configToken);
            // Cached so that IsParameterInvalidated reflects only the latest check. The event is
            // raised before the result is returned.
            lastCheckConfigurationResult = result;

            ConfigurationChecked(this, new ConfigurationCheckedEventArgs(result.IsValid, result.Message, result.InvalidParameters));

            return result;
        }

        /// <summary>
        ///     Gets whether the configuration has been modified since the last time
        ///     <see cref="ResetFromJson"/> was run.
        /// </summary>
        /// <returns>Have the configuration changed or not.</returns>
        public bool IsModified()
        {
            // The reference changes only on construction, ResetFromJson and
            // ResetReferenceFromJson. Setters, DeserializeFromJson and the Load methods therefore
            // all count as modifications.
            return !ConfigurationCoreLib.Equals(_configToken, _originalConfigToken);
        }

        /// <summary>
        /// Gets if a parameter was invalidated in the last call to CheckConfiguration()
        /// </summary>
        /// <param name="parameterID">Unique parameter ID.</param>
        /// <returns>Whether the parameter was reported as invalid.</returns>
        public bool IsParameterInvalidated(string parameterID)
        {
            return lastCheckConfigurationResult.InvalidParameters.Contains(parameterID);
        }

        /// <summary>
        /// Returns whether a parameter's current value differs from the original one
        /// </summary>
        /// <param name="parameterID">Unique parameter ID.</param>
        /// <returns>Whether the parameter value changed.</returns>
        /// <exception cref="InvalidParameterTypeException"/>
        /// <exception cref="InvalidParameterIdException"/>
        public bool IsParameterModified<T>(string parameterID)
        {
            T currentValue = GetParameterValue<T>(parameterID);
            T originalValue = GetOriginalParameterValue<T>(parameterID);

            // Compares with the Equals of T, so strings are compared by content and enums by
            // value.
            return !currentValue.Equals(originalValue);
        }

        private T GetOriginalParameterValue<T>(string parameterID)
        {
            return GetParameterValue<T>(_originalConfigToken, parameterID);
        }

        #endregion

        #region Serialization
        /// <summary>
        ///     Returns the JSON serialized object of the configuration parameters.
        /// </summary>
        /// <returns>JSON serialized configuration.</returns>
        public string SerializeToJson()
        {
            return ConfigurationCoreLib.SerializeConfigToJson(_configToken);
        }

        public string SerializeToHttpParameters()
        {
            return ConfigurationCoreLib.SerializeUserParametersToHttpParameters(_configToken);
        }

        /// <summary>
        ///     Sets the configuration parameters to specific values stored in JSON format.
        /// </summary>
        /// <param name="serializedConfig">JSON serialized configuration.</param>
        public void ResetFromJson(string serializedConfig)
        {
            // The working configuration is loaded first and then copied into the reference, so
            // IsModified is false afterwards.
            ConfigurationCoreLib.DeserializeConfigFromJson(_configToken, serializedConfig);
            UpdateOriginalConfig();
            ConfigurationChanged(this, new EventArgs());
        }

        public void ResetReferenceFromJson(string serializedConfig)
        {
            // Only the reference is replaced. Current values stay, and any differences now show up
            // as modifications.
            ConfigurationCoreLib.DeserializeConfigFromJson(_originalConfigToken, serializedConfig);
            ConfigurationChanged(this, new EventArgs());
        }

        /// <summary>
        /// Sets the configuration parameters from JSON without updating the reference configuration,
        /// so the new values are reported as modifications by IsModified().
        /// </summary>
        /// <param name="serializedConfig">JSON serialized configuration.</param>
        public void DeserializeFromJson(string serializedConfig)
        {
            ConfigurationCoreLib.DeserializeConfigFromJson(_configToken, serializedConfig);
            ConfigurationChanged(this, new EventArgs());
        }

        public void DeserializeWorkflowConfigurationFromJson(string serializedConfig, ParameterCategories.ParameterCategory categories)
        {
            // The category flags are passed as their integer value.
            ConfigurationCoreLib.DeserializeWorkflowConfigurationFromJson(_configToken, serializedConfig, (int)categories);
            ConfigurationChanged(this, new EventArgs());
        }

        #endregion

        #region File load/save

        /// <summary>
        ///     Loads a configuration from the specified file.
        /// </summary>
        /// <param name="filename">Absolute path to the configuration file to load.</param>
        /// <exception cref="FileAccessException">Cannot access the configuration file.</exception>
        /// <exception cref="DeserializationException">Cannot deserialize the configuration file.</exception>
        public void LoadConfiguration(string filename)
        {
            // The reference is not updated, so the loaded values count as modifications.
            ConfigurationCoreLib.LoadConfiguration(_configToken, filename);
            ConfigurationChanged(this, new EventArgs());
        }

        public void LoadWorkflowConfiguration(string filename)
        {
            ConfigurationCoreLib.LoadWorkflowConfiguration(_configToken, filename);
            ConfigurationChanged(this, new EventArgs());
        }

        /// <summary>
        ///     Saves the configuration to the specified file.
        /// </summary>
        /// <param name="filename">Absolute path of the configuration file to save.</param>
        /// <exception cref="FileAccessException">Cannot access the configuration file.</exception>
        /// <exception cref="SerializationException">Cannot serialize the configuration to the specified file.</exception>
        public void SaveConfiguration(string filename)
        {
            // Saving neither raises an event nor updates the reference, so IsModified is unchanged
            // after a save.
            ConfigurationCoreLib.SaveConfiguration(_configToken, filename);
        }

        #endregion

        public ReadOnlyCollection<string> GetParameterCategories()
        {
            return ParameterCategories.GetValues();
        }

        public ParameterCategories.ParameterCategory BuildCategoryFlags(IEnumerable<string> categories)
        {
            return ParameterCategories.BuildFlags(categories);
        }

        public Version GetVersion()
        {
            return ConfigurationCoreLib.GetVersion();
        }

        #region Hardware
        public void InitializeHardware()
        {
            // Applied to both configurations, so the working and reference copies get the same
            // hardware initialization.
            ConfigurationCoreLib.InitializeHardware(_configToken);
            ConfigurationCoreLib.InitializeHardware(_originalConfigToken);
        }
        #endregion

        #region OptionCodes
        public void InitializeOptionCodes(IEnumerable<OptionCode> codes)
        {
            // Option codes take no token and are shared by all configurations. The order is clear,
            // add each code, then commit. An empty sequence commits an empty set.
            ConfigurationCoreLib.CreateEmptyOptionCodes();
            codes.ToList().ForEach(x => ConfigurationCoreLib.AddOptionCode((int)x));
            ConfigurationCoreLib.CommitAuthorizations();
        }
        #endregion

        public string GetEnumParameterValueText(string parameterID)
        {
            // A parameter that is not an enum parameter is rejected with
            // InvalidParameterTypeException.
            Parameter<Enum> enumParameter = GetParameterMetadata(parameterID) as Parameter<Enum>;
            if (null == enumParameter)
            {
                throw new InvalidParameterTypeException(parameterID, typeof(Enum));
            }

            EnumValue value = new EnumValue { Value = enumParameter.Value };
            Collection<EnumValue> allowedValues = (enumParameter.Metadata as EnumParameterMetadata).AllowedValues;
            try
            {
                // Single requires exactly one allowed value to match. Zero or several matches
                // become InvalidConfigurationException.
                return allowedValues.Where(x => value.AreValuesEqual(x)).Single().Display;
            }
            catch (Exception)
            {
                throw new InvalidConfigurationException("Invalid parameter value for " + parameterID);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of the metadata. Enums need reflection, because T must be
        /// the concrete enum type.
        /// </summary>
        public void ResetParameterFromReference(string parameterID)
        {
            Parameter parameter = GetParameterMetadata(parameterID);

            if (parameter is Parameter<int>)
            {
                ResetIntegerParameterFromReference(parameterID);
            }
            else if (parameter is Parameter<string>)
            {
                ResetStringParameterFromReference(parameterID);
            }
            else if (parameter is Parameter<bool>)
            {
                ResetBooleanParameterFromReference(parameterID);
            }
            else if (parameter is Parameter<Enum>)
            {
                ResetEnumParameterFromReference(parameter);
            }
            else
            {
                throw new InvalidParameterTypeException(parameterID, parameter.GetType());
            }
        }

        private void ResetEnumParameterFromReference(Parameter parameter)
        {
            try
            {
                Type enumType = ((parameter as Parameter<Enum>).Metadata as EnumParameterMetadata).EnumType;
                // Both methods are looked up by name string, so renaming GetOriginalParameterValue
                // or SetParameterValue breaks this only at run time. Overloading SetParameterValue
                // would make GetMethod throw AmbiguousMatchException.
                MethodInfo originalGetter = typeof(Configuration).GetMethod("GetOriginalParameterValue", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(enumType);
                object originalValue = originalGetter.Invoke(this, new object[] { parameter.UriSubPath });

                MethodInfo setter = typeof(Configuration).GetMethod("SetParameterValue").MakeGenericMethod(enumType);
                setter.Invoke(this, new object[] { parameter.UriSubPath, originalValue });
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the reflection wrapper, so callers see the same exception types as the
                // other reset branches.
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }

                throw;
            }
        }

        /// <summary>
        /// Goes through SetParameterValue, so an unchanged value raises no event and a rejected one
        /// still notifies listeners.
        /// </summary>
        private void ResetIntegerParameterFromReference(string parameterID)
        {
            int originalValue = GetOriginalParameterValue<int>(parameterID);
            SetParameterValue(parameterID, originalValue);
        }

        private void ResetBooleanParameterFromReference(string parameterID)
        {
            bool originalValue = GetOriginalParameterValue<bool>(parameterID);
            SetParameterValue(parameterID, originalValue);
        }

        private void ResetStringParameterFromReference(string parameterID)
        {
            string originalValue = GetOriginalParameterValue<string>(parameterID);
            SetParameterValue(parameterID, originalValue);
        }
    }
}
