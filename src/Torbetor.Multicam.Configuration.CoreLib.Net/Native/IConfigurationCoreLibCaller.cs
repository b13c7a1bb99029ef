/*
 * Internal contract for calls into a configuration core library, with each configuration keyed by
 * a long token. CreateConfiguration returns a token that the load, save, copy, check, parameter
 * and JSON calls take back, and DeleteConfiguration receives it at the end. Getters and setters
 * are split by int, bool and string, and every setter returns a ParameterUpdate.
 */
using System;

using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
	internal interface IConfigurationCoreLibCaller
	{
		Version GetVersion();
		long CreateConfiguration();
		void DeleteConfiguration(long token);
		void CreateHardware(string filename, string serializedHardware);
		void InitializeHardware(long token);
		void LoadConfiguration(long token, string filename);
		void LoadWorkflowConfiguration(long token, string filename);
		void SaveConfiguration(long token, string filename);
		void CopyConfig(long fromToken, long toToken);
		/// <summary>
		/// Takes two tokens, so it is a separate overload from object.Equals(object).
		/// </summary>
		bool Equals(long token1, long token2);
		int GetIntegerParameterValue(long token, string parameterID);
		bool GetBooleanParameterValue(long token, string parameterID);
		string GetStringParameterValue(long token, string parameterID);
		RawParameter GetParameterMetadata(long token, string parameterID);
		ParameterUpdate SetBooleanParameterValue(long token, string parameterID, bool value);
		ParameterUpdate SetIntegerParameterValue(long token, string parameterID, int value);
		ParameterUpdate SetStringParameterValue(long token, string parameterID, string value);
		CheckConfigurationResult CheckConfiguration(long token);
		string SerializeConfigToJson(long token);
		void DeserializeConfigFromJson(long token, string serializedConfig);
		string SerializeUserParametersToHttpParameters(long token);
		/// <summary>
		/// categories is a plain int, and this signature puts no range on it.
		/// </summary>
		void DeserializeWorkflowConfigurationFromJson(long token, string serializedConfig, int categories);
		/// <summary>
		/// These three calls take no token, so they do not target any one configuration.
		/// </summary>
		void CreateEmptyOptionCodes();
		void AddOptionCode(int code);
		void CommitAuthorizations();
	}
}
