/*
 * Contract for a disposable configuration whose parameters are addressed by string ID and read or
 * written with a type argument. The same contract resets parameters from a reference, checks and
 * saves the configuration, and loads it from files or JSON. Listeners observe changes through
 * three events, and ConfigurationChecked uses the handler delegate declared alongside. Category
 * names are plain strings that BuildCategoryFlags turns into ParameterCategory bits, and those
 * bits limit which parts a workflow deserialization applies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torbetor.Multicam.Configuration.CoreLib.Net.Native;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public interface IConfiguration : IDisposable
    {
        event EventHandler ConfigurationChanged;
        event ParameterChangedEventHandler ParameterChanged;
        event ConfigurationCheckedEventHandler ConfigurationChecked;


        void InitializeHardware();

        void InitializeOptionCodes(IEnumerable<OptionCode> codes);

        Parameter GetParameterMetadata(string parameterID);
        T GetParameterValue<T>(string parameterID);


        void SetParameterValue<T>(string parameterID, T value);
        void ResetParameterFromReference(string parameterID);

        string GetEnumParameterValueText(string parameterID); 

        CheckConfigurationResult CheckConfiguration();
        
        bool IsModified();
        
        bool IsParameterInvalidated(string parameterID);
        bool IsParameterModified<T>(string parameterID);

        void LoadConfiguration(string filename);
        void LoadWorkflowConfiguration(string filename);

        void SaveConfiguration(string filename);


        String SerializeToJson();
        String SerializeToHttpParameters();

        void ResetFromJson(String serializedConfig);
        
        void ResetReferenceFromJson(String serializedConfig);
        
        void DeserializeFromJson(String serializedConfig);
        /// <summary>
        /// The categories argument is a bit set, for example Server | Gpi (16 | 512 = 528).
        /// </summary>
        void DeserializeWorkflowConfigurationFromJson(String serializedConfig, ParameterCategories.ParameterCategory categories);

        ReadOnlyCollection<string> GetParameterCategories();
        ParameterCategories.ParameterCategory BuildCategoryFlags(IEnumerable<string> categories);

        System.Version GetVersion();
    }
}
