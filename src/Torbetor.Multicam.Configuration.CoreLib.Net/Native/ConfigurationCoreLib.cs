/*
 * Static facade that sends every native configuration operation through one replaceable caller
 * object. Each method passes its arguments unchanged to the same-named member of the
 * IConfigurationCoreLibCaller held in a static field and returns its result, so behavior and
 * exceptions come from that caller. Configurations are addressed by long tokens from
 * CreateConfiguration and released with DeleteConfiguration. The option-code methods take no token
 * and act on state held by the caller.
 */
using System;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    internal class ConfigurationCoreLib
    {
        /// <summary>
        /// Defaults to ConfigurationCoreLibCaller; being static, it is shared by every
        /// Configuration instance in the process.
        /// </summary>
        private static IConfigurationCoreLibCaller _caller = new ConfigurationCoreLibCaller();

        /// <summary>
        /// Private constructor blocks instantiation, since all members are static.
        /// </summary>
        private ConfigurationCoreLib()
        {
        }

        /// <summary>
        /// The setter replaces the caller for all later calls, letting another
        /// IConfigurationCoreLibCaller implementation be substituted.
        /// </summary>
        internal static IConfigurationCoreLibCaller Caller
        {
            get { return _caller; }
            set { _caller = value; }
        }

        /// <summary>
        /// Configuration creates two tokens, a working one and a reference one, and deletes both
        /// when disposed.
        /// </summary>
        internal static long CreateConfiguration()
        {
            return Caller.CreateConfiguration();
        }

        internal static void DeleteConfiguration(long token)
        {
            Caller.DeleteConfiguration(token);
        }

        /// <summary>
        /// Copies from the first token into the second; Configuration uses it to overwrite its
        /// reference with the working values.
        /// </summary>
        internal static void CopyConfig(long fromToken, long toToken)
        {
            Caller.CopyConfig(fromToken, toToken);
        }

        /// <summary>
        /// Compares the two configurations through the caller rather than the token numbers;
        /// Configuration.IsModified negates it.
        /// </summary>
        internal static bool Equals(long token1, long token2)
        {
            return Caller.Equals(token1, token2);
        }

        internal static void CreateHardware(string filename, string serializedHardware)
        {
            Caller.CreateHardware(filename, serializedHardware);
        }

        /// <summary>
        /// Works per token, so Configuration calls it once for its working token and once for its
        /// reference token.
        /// </summary>
        internal static void InitializeHardware(long token)
        {
            Caller.InitializeHardware(token);
        }

        internal static void LoadConfiguration(long token, string filename)
        {
            Caller.LoadConfiguration(token, filename);
        }

        internal static void LoadWorkflowConfiguration(long token, string filename)
        {
            Caller.LoadWorkflowConfiguration(token, filename);
        }

        internal static void SaveConfiguration(long token, string filename)
        {
            Caller.SaveConfiguration(token, filename);
        }

        /// <summary>
        /// Configuration picks a getter by the requested generic type and reads enum values through
        /// this integer getter.
        /// </summary>
        internal static int GetIntegerParameterValue(long token, string parameterID)
        {
            return Caller.GetIntegerParameterValue(token, parameterID);
        }

        internal static bool GetBooleanParameterValue(long token, string parameterID)
        {
            return Caller.GetBooleanParameterValue(token, parameterID);
        }

        internal static string GetStringParameterValue(long token, string parameterID)
        {
            return Caller.GetStringParameterValue(token, parameterID);
        }

        internal static RawParameter GetParameterMetadata(long token, string parameterID)
        {
            return Caller.GetParameterMetadata(token, parameterID);
        }

        /// <summary>
        /// The returned ParameterUpdate is what Configuration raises in its ParameterChanged event;
        /// enum values are also written through this integer setter.
        /// </summary>
        internal static ParameterUpdate SetIntegerParameterValue(long token, string parameterID, int value)
        {
            return Caller.SetIntegerParameterValue(token, parameterID, value);
        }

        internal static ParameterUpdate SetBooleanParameterValue(long token, string parameterID, bool value)
        {
            return Caller.SetBooleanParameterValue(token, parameterID, value);
        }

        internal static ParameterUpdate SetStringParameterValue(long token, string parameterID, string value)
        {
            return Caller.SetStringParameterValue(token, parameterID, value);
        }

        /// <summary>
        /// Configuration keeps this result for later IsParameterInvalidated lookups.
        /// </summary>
        internal static CheckConfigurationResult CheckConfiguration(long token)
        {
            return Caller.CheckConfiguration(token);
        }

        #region Serialization
        internal static string SerializeConfigToJson(long token)
        {
            return Caller.SerializeConfigToJson(token);
        }

        internal static string SerializeUserParametersToHttpParameters(long token)
        {
            return Caller.SerializeUserParametersToHttpParameters(token);
        }

        /// <summary>
        /// Used for both working and reference tokens; the token decides which configuration is
        /// overwritten.
        /// </summary>
        internal static void DeserializeConfigFromJson(long token, string serializedConfig)
        {
            Caller.DeserializeConfigFromJson(token, serializedConfig);
        }

        /// <summary>
        /// categories is the ParameterCategory flag value cast to int by Configuration.
        /// </summary>
        internal static void DeserializeWorkflowConfigurationFromJson(long token, string serializedConfig, int categories)
        {
            Caller.DeserializeWorkflowConfigurationFromJson(token, serializedConfig, categories);
        }
        #endregion

        internal static Version GetVersion()
        {
            return Caller.GetVersion();
        }

        /// <summary>
        /// Configuration calls these in order: start an empty set, add each code, then commit.
        /// </summary>
        internal static void CreateEmptyOptionCodes()
        {
            Caller.CreateEmptyOptionCodes();
        }

        internal static void AddOptionCode(int code)
        {
            Caller.AddOptionCode(code);
        }

        internal static void CommitAuthorizations()
        {
            Caller.CommitAuthorizations();
        }
    }
}
