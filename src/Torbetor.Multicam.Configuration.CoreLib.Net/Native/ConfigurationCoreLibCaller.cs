/*
 * Wraps every native configuration entry point in a managed call that returns a plain value or
 * nothing. Each method captures the native call in a lambda returning a JSON string.
 * NativeCallExecutor runs the lambda, deserializes the JSON into NativeCallResult or
 * NativeReturnValue of the expected type, and throws a ConfigurationException subtype when the
 * status is nonzero. Most methods take the long token that CreateConfiguration returns, which
 * names one native configuration; the option-code methods take none. Parameter getters and setters
 * also pass the parameter ID so a failure can be reported against it.
 */
using System;
using System.Linq;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    internal class ConfigurationCoreLibCaller : IConfigurationCoreLibCaller
    {
        public Version GetVersion()
        {
            // The lambda defers the native call so the executor can catch a missing DLL or entry
            // point when it runs.
            Func<string> action = () => NativeMethods.GetConfigVersion();
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<string>>(action);
            return CreateVersionWithRevision(returnValue.ReturnValue);
        }

        private Version CreateVersionWithRevision(string rawVersion)
        {
            string versionWithRevision = rawVersion;
            if (rawVersion.Split(new[] {'.'}).Count() == 3)
            {
                versionWithRevision = rawVersion + ".0";
            }
            return Version.Parse(versionWithRevision);
        }

        /// <summary>
        /// The returned token identifies the new native configuration and is the handle every
        /// token-taking method here expects.
        /// </summary>
        public long CreateConfiguration()
        {
            Func<string> action = () => NativeMethods.CreateConfiguration();
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<long>>(action);
            return returnValue.ReturnValue;
        }

        public void DeleteConfiguration(long token)
        {
            Func<string> action = () => NativeMethods.DeleteConfiguration(token);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        public void CreateHardware(string filename, string serializedHardware)
        {
            Func<string> action = () => NativeMethods.CreateHardware(filename, serializedHardware);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        public void InitializeHardware(long token)
        {
            Func<string> action = () => NativeMethods.InitializeHardware(token);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        /// <summary>
        /// Failures surface as exceptions from the executor; on success the method returns nothing.
        /// </summary>
        public void LoadConfiguration(long token, string filename)
        {            
            Func<string> action = () => NativeMethods.LoadConfiguration(token, filename);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }
        
        public void LoadWorkflowConfiguration(long token, string filename)
        {
            Func<string> action = () => NativeMethods.LoadWorkflowConfiguration(token, filename);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        public void SaveConfiguration(long token, string filename)
        {
            Func<string> action = () => NativeMethods.SaveConfiguration(token, filename);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        public void CopyConfig(long fromToken, long toToken)
        {
            Func<string> action = () => NativeMethods.CopyConfiguration(fromToken, toToken);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }
        
        /// <summary>
        /// The comparison of the two configurations happens on the native side; the token numbers
        /// themselves are not compared here.
        /// </summary>
        public bool Equals(long token1, long token2)
        {
            Func<string> action = () => NativeMethods.Equals(token1, token2);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<bool>>(action);
            return returnValue.ReturnValue;
        }

        /// <summary>
        /// Passing parameterID lets the executor throw UnkownParameterException or
        /// InvalidParameterTypeException carrying that ID when the native side reports those
        /// failures.
        /// </summary>
        public int GetIntegerParameterValue(long token, string parameterID)
        {
            Func<string> action = () => NativeMethods.GetIntegerParameterValue(token, parameterID);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<int>>(action, parameterID);
            return returnValue.ReturnValue;
        }
        
        public bool GetBooleanParameterValue(long token, string parameterID)
        {
            Func<string> action = () => NativeMethods.GetIntegerParameterValue(token, parameterID);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<bool>>(action, parameterID);
            return returnValue.ReturnValue;
        }

        public string GetStringParameterValue(long token, string parameterID)
        {
            Func<string> action = () => NativeMethods.GetStringParameterValue(token, parameterID);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<string>>(action, parameterID);
            return returnValue.ReturnValue;
        }

        /// <summary>
        /// Returns the metadata as a RawParameter that Json.NET deserializes from the reply.
        /// </summary>
        public RawParameter GetParameterMetadata(long token, string parameterID)
        {
            Func<string> action = () => NativeMethods.GetParameterMetadata(token, parameterID);
            var result = NativeCallExecutor.Execute<NativeReturnValue<RawParameter>>(action, parameterID);
            return result.ReturnValue;
        }

        /// <summary>
        /// Returns the ParameterUpdate deserialized from the ReturnValue of the native reply.
        /// </summary>
        public ParameterUpdate SetBooleanParameterValue(long token, string parameterID, bool value)
        {
            Func<string> action = () => NativeMethods.SetBooleanParameterValue(token, parameterID, value);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<ParameterUpdate>>(action, parameterID);
            return returnValue.ReturnValue;
        }

        public ParameterUpdate SetIntegerParameterValue(long token, string parameterID, int value)
        {
            Func<string> action = () => NativeMethods.SetIntegerParameterValue(token, parameterID, value);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<ParameterUpdate>>(action, parameterID);
            return returnValue.ReturnValue;
        }

        public ParameterUpdate SetStringParameterValue(long token, string parameterID, string value)
        {
            // Non-ASCII characters are replaced before marshaling; see ConvertToValidCfgLibString.
            value = ConvertToValidCfgLibString(value);
            Func<string> action = () => NativeMethods.SetStringParameterValue(token, parameterID, value);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<ParameterUpdate>>(action, parameterID);
            return returnValue.ReturnValue;
        }

        /// <summary>
        /// Round-trips the string through ASCII, so each character outside ASCII becomes '?'; for
        /// example "café" becomes "caf?". A null string makes GetBytes throw ArgumentNullException.
        /// </summary>
        private string ConvertToValidCfgLibString(string s)
        {
            byte[] bytesArray = System.Text.Encoding.ASCII.GetBytes(s);
            return System.Text.Encoding.ASCII.GetString(bytesArray);
        }

        /// <summary>
        /// Uses ExecuteWithoutThrowing, so a nonzero status from the check is logged and handed to
        /// CheckConfigurationResult instead of raising an exception; only a missing DLL or entry
        /// point still throws.
        /// </summary>
        public CheckConfigurationResult CheckConfiguration(long token)
        {
            Func<string> action = () => NativeMethods.CheckConfiguration(token);
            var returnValue = NativeCallExecutor.ExecuteWithoutThrowing<NativeReturnValue<string>>(action);
            return CheckConfigurationResult.CreateFromNativeReturnValue(returnValue);
        }

        public string SerializeConfigToJson(long token)
        {
            Func<string> action = () => NativeMethods.SerializeConfigToJson(token);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<string>>(action);
            return returnValue.ReturnValue;
        }

        public void DeserializeConfigFromJson(long token, string serializedConfig)
        {
            // The length passed is the character count of the managed string; a null
            // serializedConfig throws when the executor runs the lambda.
            Func<string> action = () => NativeMethods.DeserializeConfigFromJson(token, serializedConfig, serializedConfig.Length);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }
        
        public string SerializeUserParametersToHttpParameters(long token)        
        {
            Func<string> action = () => NativeMethods.SerializeUserParametersToHttpParameters(token);
            var returnValue = NativeCallExecutor.Execute<NativeReturnValue<string>>(action);
            return returnValue.ReturnValue;
        }

        /// <summary>
        /// Works like DeserializeConfigFromJson, plus a categories integer forwarded unchanged.
        /// </summary>
        public void DeserializeWorkflowConfigurationFromJson(long token, string serializedConfig, int categories)
        {
            Func<string> action = () => NativeMethods.DeserializeWorkflowConfigurationFromJson(token, serializedConfig, serializedConfig.Length, categories);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        /// <summary>
        /// The option-code calls take no token, so the native state they act on is not selected by
        /// any configuration handle.
        /// </summary>
        public void CreateEmptyOptionCodes()
        {
            Func<string> action = () => NativeMethods.CreateEmptyOptionCodes();
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }
        public void AddOptionCode(int code)
        {
            Func<string> action = () => NativeMethods.AddOptionCode(code);
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

        public void CommitAuthorizations()
        {
            Func<string> action = () => NativeMethods.CommitAuthorizations();
            NativeCallExecutor.Execute<NativeCallResult>(action);
        }

    }
}
