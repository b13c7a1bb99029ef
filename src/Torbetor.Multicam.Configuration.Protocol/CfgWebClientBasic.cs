/*
 * Implements the CfgWeb operations for the protocol variant in which each call opens and closes
 * its own session. Each operation makes its request inside ExecuteWithinASession, so the shared
 * lock is held only for the open, request and close calls. Afterwards it deserializes the returned
 * JSON, refreshes the cached state with UpdateCachedData, and throws through HandleCfgWebError on
 * a non-null Error. SwitchTo and SwitchFrom send nothing, and no session stays open between calls.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using NLog;
using Newtonsoft.Json;

namespace Torbetor.Multicam.Configuration.Protocol
{
	/// <summary>
	/// CfgWeb Client used when CfgWeb version is below 4.5.0
	/// </summary>
	internal class CfgWebClientBasic : CfgWebClient
	{
		public CfgWebClientBasic(System.Net.IPAddress target) : base(target)
		{
		}

		public override void CommitConfiguration(IConfiguration config, bool restartIfNeeded, int targetedConfigLine)
		{
			// cannot open more than one session
			var serializedConfig = config.SerializeToHttpParameters();
			// Serialization happens before the lock is taken; only the HTTP calls run while other
			// clients wait.
			var response = ExecuteWithinASession(() =>
				{
					return SetConfig(serializedConfig, restartIfNeeded, targetedConfigLine);
				}
			);

			// The reply is deserialized as the base DTO. UpdateCachedData runs before the error
			// check, so the cached state reflects the reply even when it carries an error.
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void CommitLocalConfigurationToCache(IConfiguration config, int targetedConfigLine)
		{
			// cannot open more than one session
			var serializedConfig = config.SerializeToHttpParameters();
			var response = ExecuteWithinASession(() =>
				{
					return SetConfigToCache(serializedConfig, targetedConfigLine);
				}
			);

			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void RefreshConfiguration(IConfiguration config, int targetedConfigLine)
		{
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
			var response = ExecuteWithinASession(() =>
				{
					return GetConfig(targetedConfigLine);
				});

			// The full JSON text is returned even though it is parsed here; the caller parses it
			// again into the configuration.
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			return response;
		}

		private string GetSerializedConfigurationFromCache(int targetedConfigLine)
		{
			var response = ExecuteWithinASession(() =>
				{
					return GetConfigFromServerCache(targetedConfigLine);
				});

			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			return response;
		}

		public override string[] GetConfigurationLineNames()
		{
			var response = ExecuteWithinASession(() =>
				{
					return GetConfigLines();
				});

			// UpdateCachedData accepts this reply because ConfigLinesDto extends
			// CfgWebResponseDto.
			var cfgWebResponse = JsonConvert.DeserializeObject<ConfigLinesDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			return ExtractConfigLinesFromWebResponse(cfgWebResponse);
		}

		public override XTServerInfos GetXTServerInfos()
		{
			var response = ExecuteWithinASession(() =>
				{
					return GetMulticamInfos();
				});
			var cfgWebResponse = JsonConvert.DeserializeObject<MulticamInfoDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
			return new XTServerInfos(cfgWebResponse);
		}

		public override OptionCodes GetGrantedOptionCodes()
		{
			var response = ExecuteWithinASession(() => { return GetOptionCodes(); });
			var optionCodesDto = JsonConvert.DeserializeObject<OptionCodesDto>(response);
			// OptionCodesDto also extends the base DTO, so the running-application and lock flags
			// are taken from this reply too.
			UpdateCachedData(optionCodesDto);
			if (optionCodesDto.Error != null)
			{
				HandleCfgWebError(optionCodesDto.Error);
			}

			return optionCodesDto.GetCodes();
		}

		public override void SetClearVideoDisksOperation(ClearVideoDisksOperation clearClipsMode)
		{
			var response = ExecuteWithinASession(() =>
			{
				return ClearClips(clearClipsMode);
			});
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override void StartMulticam(int configurationLine)
		{
			var response = ExecuteWithinASession(() =>
			{
				return LaunchConfig(configurationLine);
			});
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			UpdateCachedData(cfgWebResponse);
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
		}

		public override XTServerApplicationState GetRunningApplication()
		{
			var response = ExecuteWithinASession(() =>
				{
					return Dummy();
				});
			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			// Unlike the other operations, the error check comes before UpdateCachedData, so an
			// error reply leaves the previous cached values in place.
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}
			UpdateCachedData(cfgWebResponse);
			return RunningApplicationDuringLastCall;
		}

		/// <summary>
		/// Empty, so calling SwitchTo or SwitchFrom on this client sends no request and leaves no
		/// session open.
		/// </summary>
		public override void SwitchTo(IConfiguration config, int targetedConfigLine)
		{
			// Nothing to do, this CfgWeb version don't need this specific actions
		}

		public override void SwitchFrom(IConfiguration config, int targetedConfigLine)
		{
			// Nothing to do, this CfgWeb version don't need this specific actions
		}
	}
}
