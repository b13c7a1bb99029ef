/*
 * Plain data classes that Newtonsoft.Json fills from CfgWeb JSON replies. Every reply type derives
 * from CfgWebResponseDto, so the session ID, running-application flags, lock flag, loaded line and
 * optional error are read the same way for every command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torbetor.Multicam.Configuration.CoreLib.Net;

namespace Torbetor.Multicam.Configuration.Protocol
{
	[Serializable]
	class CfgWebResponseDto
	{
		public string SessionID { get; set; }
		public bool IsMulsetupRunning { get; set; }
		public bool IsMulticamRunning { get; set; }
		public bool IsBootWinsRunning { get; set; }
		public bool IsTechnicalLocked { get; set; }
		public int SharedNumLineLoaded { get; set; }
		/// <summary>
		/// Null when the reply reports no error; callers call HandleCfgWebError only when it is
		/// set.
		/// </summary>
		public CfgWebResponseErrorDto Error { get; set; }
	}

	[Serializable]
	class ConfigLinesDto : CfgWebResponseDto
	{
		public List<CfgWebConfigLineDto> Lines { get; set; }
	}

	[Serializable]
	class MulticamInfoDto : CfgWebResponseDto
	{
		public string Version { get; set; }
		public string Chassis { get; set; }
		public int ChassisId { get; set; }
		public Dictionary<string, bool> Functionalities { get; set; }
		public string FacilityName { get; set; }
		public int LastLaunchedLine { get; set; }
		public bool GBE { get; set; }
		public bool Cohx { get; set; }
		public bool V3x { get; set; }
		public bool Quadsplit { get; set; }
		public string SN { get; set; }
	}

	[Serializable]
	class OptionCodesDto : CfgWebResponseDto
	{
		public List<OptionCodeDto> Options { get; set; }

		/// <summary>
		/// Options must be non-null here, since Select throws ArgumentNullException on null. Only
		/// the numeric codes are passed on and the names are dropped.
		/// </summary>
		public CoreLib.Net.OptionCodes GetCodes()
		{
			IEnumerable<int> optionCodes = Options.Select(n => n.Code);
			return new CoreLib.Net.OptionCodes(optionCodes);
		}
	}

	[Serializable]
	class CfgWebResponseErrorDto
	{
		public int Code { get; set; }
		public string Msg { get; set; }
		public int CfgCode { get; set; }
	}

	[Serializable]
	class CfgWebConfigLineDto
	{
		/// <summary>
		/// One-based: ExtractConfigLinesFromWebResponse stores line Number at index Number - 1 and
		/// skips values outside 1..16.
		/// </summary>
		public int Number { get; set; }
		public string CFG_PARAM_CONFIG_NAME { get; set; }
		public bool Loaded { get; set; }
		public bool Valid { get; set; }
	}

	[Serializable]
	class OptionCodeDto
	{
		public int Code { get; set; }
		public string Name { get; set; }
	}

	[Serializable]
	class HardwareDto : CfgWebResponseDto
	{
		public string Hardware { get; set; }
	}
}
