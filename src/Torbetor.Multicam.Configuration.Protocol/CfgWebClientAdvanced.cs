/*
 * Implements the CfgWeb operations for the protocol variant in which one session stays open across
 * several calls and the server holds a cache of configuration values. SwitchTo opens a session and
 * pushes the local configuration into the server cache. The other operations then send that stored
 * session ID without opening their own. SwitchFrom reads the cache back into the configuration and
 * closes the session. Each operation deserializes the JSON reply into a DTO and passes a non-null
 * Error to HandleCfgWebError, which throws.
 */
using System.Threading;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using NLog;
using Newtonsoft.Json;

namespace Torbetor.Multicam.Configuration.Protocol
{
	/// <summary>
	/// CfgWeb Client used when CfgWeb version is equal or above 4.5.0
	/// </summary>
	internal class CfgWebClientAdvanced : CfgWebClient
	{
		public CfgWebClientAdvanced(System.Net.IPAddress target) : base(target)
		{
		}

		public override void CommitConfiguration(IConfiguration config, bool restartIfNeeded, int targetedConfigLine)
		{
			// The server cache copy is merged into config first, and the whole configuration is
			// then re-serialized, so values held in the cache are part of what gets committed.
			// UpdateCachedData is not called, so the cached state properties stay unchanged.
			var localSerializedConfig = GetConfigFromServerCache(targetedConfigLine);
			config.DeserializeFromJson(localSerializedConfig);
			localSerializedConfig = config.SerializeToHttpParameters();

			var response = SetConfig(localSerializedConfig, restartIfNeeded, targetedConfigLine);
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void CommitLocalConfigurationToCache(IConfiguration config, int targetedConfigLine)
		{
			var localSerializedConfig = config.SerializeToHttpParameters();

			var response = SetConfigToCache(localSerializedConfig, targetedConfigLine);
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void RefreshConfiguration(IConfiguration config, int targetedConfigLine)
		{
			// Reads with Reset=true through GetConfig, whereas RefreshWorkConfigurationFromCache
			// reads with Reset=false through the cache variant.
			var serializedConfig = GetSerializedConfiguration(targetedConfigLine);

			config.ResetFromJson(serializedConfig);
		}

		public override void RefreshReferenceConfiguration(IConfiguration config, int targetedConfigLine)
		{
			var serializedConfig = GetSerializedConfiguration(targetedConfigLine);

			config.ResetReferenceFromJson(serializedConfig);
		}

		public override void RefreshWorkConfigurationFromCache(IConfiguration config, int targetedConfigLine)
		{
			var serializedConfig = GetSerializedConfigurationFromCache(targetedConfigLine);

			config.DeserializeFromJson(serializedConfig);
		}

		private string GetSerializedConfiguration(int targetedConfigLine)
		{
			// No session is opened here; the request carries whatever session ID SwitchTo left
			// open.
			var response = GetConfig(targetedConfigLine);
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			return response;
		}

		private string GetSerializedConfigurationFromCache(int targetedConfigLine)
		{
			var response = GetConfigFromServerCache(targetedConfigLine);
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			return response;
		}

		public override string[] GetConfigurationLineNames()
		{
			var response = GetConfigLines();
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
			return ExtractConfigLinesFromWebResponse(cfgWebResponse);
		}

		public override XTServerInfos GetXTServerInfos()
		{
			var response = GetMulticamInfos();
			var cfgWebResponse = JsonConvert.DeserializeObject<MulticamInfoDto>(response);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
			return new XTServerInfos(cfgWebResponse);
		}

		public override OptionCodes GetGrantedOptionCodes()
		{
			var response = GetOptionCodes();
			var optionCodesDto = JsonConvert.DeserializeObject<OptionCodesDto>(response);
			if (optionCodesDto.Error != null)
			{
				HandleCfgWebError(optionCodesDto.Error);
			}

			return optionCodesDto.GetCodes();
		}

		public override void SetClearVideoDisksOperation(ClearVideoDisksOperation clearClipsMode)
		{
			var response = ClearClips(clearClipsMode);
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override XTServerApplicationState GetRunningApplication()
		{
			var response = Dummy();
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			// Here the error check comes before UpdateCachedData, so an error reply leaves the
			// cached properties untouched; SetClearVideoDisksOperation and StartMulticam update
			// them first.
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
			UpdateCachedData(cfgWebResponse);
			return RunningApplicationDuringLastCall;
		}

		public override void StartMulticam(int configurationLine)
		{
			var response = LaunchConfig(configurationLine);
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void SwitchTo(IConfiguration config, int targetedConfigLine)
		{
			// Serialization happens before the session is opened, so a serialization failure
			// leaves no session open.
			var localSerializedConfig = config.SerializeToHttpParameters();

			OpenSession();
			// Sleep to let XT finish launching Multicam
			Thread.Sleep(100);

			SetConfigToServerCache(localSerializedConfig, targetedConfigLine);
		}

		public override void SwitchFrom(IConfiguration config, int targetedConfigLine)
		{
			try
			{
				var serializedConfig = GetConfigFromServerCache(targetedConfigLine);
				config.DeserializeFromJson(serializedConfig);

				// Sleep to let XT finish initializing Multicam
				Thread.Sleep(100);
			}
			finally
			{
				// Runs even when reading or deserializing the cache fails, so a close of the
				// session opened by SwitchTo is always attempted.
				CloseSession();
			}
		}
	}
}
