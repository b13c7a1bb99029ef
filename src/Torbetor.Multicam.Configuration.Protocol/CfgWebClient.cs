/*
 * Talks to the CfgWeb service on one XT over plain HTTP. Each request is a URL built from the
 * target address, a command name and query or form parameters. It is sent through a replaceable
 * static request factory, and the reply body comes back as a JSON string. Subclasses implement the
 * abstract operations by combining these request helpers with JSON deserialization into the DTO
 * types, then passing the result to UpdateCachedData and HandleCfgWebError. OpenSession stores a
 * session ID in an instance field and CloseSession clears it; session-bound requests send that ID,
 * so they must run between those two calls. ExecuteWithinASession wraps this open, act and close
 * order in a lock shared by all instances.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.Protocol.Http;
using NLog;
using Newtonsoft.Json;

namespace Torbetor.Multicam.Configuration.Protocol
{
	/// <summary>
	///     CfgWeb client abstract base class
	/// </summary>
	internal abstract class CfgWebClient : IDisposable
	{
		/// <summary>
		///     Constructor
		/// </summary>
		/// <param name="target">IP Address of the target XT</param>
		public CfgWebClient(IPAddress target)
		{
			_target = target;
		}

		/// <summary>
		///     Destructor
		/// </summary>
		~CfgWebClient()
		{
			// Only the disposing path closes the session; the finalizer path just marks the object
			// disposed, so no HTTP call is made from the finalizer.
			Dispose(false);
		}

		/// <summary>
		///     Identifier of pending session with XT (Null if no session currently open)
		/// </summary>
		public string SessionID => _sessionID;

		/// <summary>
		///     HttpWebRequest factory, set to a mock during unit tests
		/// </summary>
		internal static IHttpWebRequestFactory HttpRequestFactory
		{
			// Both GetCfgWebResponse overloads read the static field, so replacing the factory
			// changes it for every client instance at once.
			get { return _httpRequestFactory; }
			set { _httpRequestFactory = value; }
		}

		/// <summary>
		///     Latest know application actually running on XT
		/// </summary>
		public XTServerApplicationState RunningApplicationDuringLastCall { get; protected set; }

		/// <summary>
		/// Is configuration locked on XT ?
		/// </summary>
		public bool ConfigurationLocked { get; protected set; }

		/// <summary>
		/// The index of the configuration line that was loaded (equals Selected line if Mulsetup is running ; equals Launched line if Multicam is running
		/// </summary>
		public int LoadedConfigurationLineIndex { get; private set; }

		/// <summary>
		///     Dispose this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///     Close the pending session, if any
		/// </summary>
		/// <param name="disposing">True when called from Dispose, false when called from the destructor</param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated Dispose calls return here, so CloseSession runs at most once through this
			// path.
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				// Any failure while closing, such as a WebException from an unreachable XT, is
				// swallowed so Dispose never throws.
				try
				{
					CloseSession();
				}
				catch (Exception)
				{
				}
			}

			_disposed = true;
		}

		/// <summary>
		/// Each abstract operation is implemented per CfgWeb version: the Basic client opens and
		/// closes a session around each call, while the Advanced client reuses the session opened
		/// by SwitchTo.
		/// </summary>
		public abstract void CommitConfiguration(IConfiguration config, bool restartIfNeeded, int targetedConfigLine);

		public abstract void RefreshConfiguration(IConfiguration config, int targetedConfigLine);

		public abstract void RefreshReferenceConfiguration(IConfiguration config, int targetedConfigLine);

		public abstract string[] GetConfigurationLineNames();

		public abstract XTServerInfos GetXTServerInfos();

		public abstract OptionCodes GetGrantedOptionCodes();

		public abstract void SetClearVideoDisksOperation(ClearVideoDisksOperation clearClipsMode);

		public abstract XTServerApplicationState GetRunningApplication();

		public abstract void StartMulticam(int configurationLine);

		public abstract void SwitchTo(IConfiguration config, int targetedConfigLine);

		public abstract void SwitchFrom(IConfiguration config, int targetedConfigLine);

		public abstract void CommitLocalConfigurationToCache(IConfiguration config, int targetedConfigLine);

		public abstract void RefreshWorkConfigurationFromCache(IConfiguration config, int targetedConfigLine);

		public string GetSerializedHardware()
		{
			// Hardware info is requested without a session or the lock. The cached state is
			// updated before the error check, so it reflects even a reply that carries an error.
			var hardwareDto = JsonConvert.DeserializeObject<HardwareDto>(GetHardwareInfo());

			UpdateCachedData(hardwareDto);
			if (hardwareDto.Error != null)
			{
				HandleCfgWebError(hardwareDto.Error);
			}

			return hardwareDto.Hardware;
		}

		/// <summary>
		///     Execute an action within a session, making use of a lock for every request to XT
		/// </summary>
		/// <typeparam name="T">Return type of the action</typeparam>
		/// <param name="action">Action to execute</param>
		/// <returns>The result of the action</returns>
		protected T ExecuteWithinASession<T>(Func<T> action)
		{
			// _syncRoot is static, so requests from all client instances in the process are
			// serialized, not only those of this object. If OpenSession throws, the finally below
			// is not reached and no close is attempted.
			lock (_syncRoot)
			{
				OpenSession();
				try
				{
					return action();
				}
				finally
				{
					// The session is closed even when the action throws; an exception thrown by
					// CloseSession itself would replace the action's exception.
					CloseSession();
				}
			}
		}

		protected void CloseSession()
		{
			// Null means no session is open, which makes repeated closes harmless.
			if (_sessionID == null)
			{
				return;
			}

			var url = CreateUrlBase() + CfgWebCommand.TruckSessionCloseJS + "?SessionID=" + _sessionID;

			GetCfgWebResponse(url);

			// Cleared only after the close request returns; if that request throws, the ID stays
			// set and a later close tries again.
			_sessionID = null;
		}

		protected void OpenSession()
		{
			var url = CreateUrlBase() + CfgWebCommand.TruckSessionOpenJS + "?_dc=123456";

			var response = GetCfgWebResponse(url);

			var cfgWebResponse = JsonConvert.DeserializeObject<CfgWebResponseDto>(response);
			// HandleCfgWebError always throws, so on an error reply _sessionID keeps its previous
			// value.
			if (cfgWebResponse.Error != null)
			{
				HandleCfgWebError(cfgWebResponse.Error);
			}

			_sessionID = cfgWebResponse.SessionID;
		}

		protected string GetConfig(int targetedConfigLine)
		{
			// GetConfig and GetConfigFromServerCache differ only in Reset=true versus Reset=false.
			// The command enum is concatenated by name, giving a path such as
			// GetConfigValuesJS?SessionID=…&NumLine=3&Meta=true&Reset=true&All=true.
			var url = CreateUrlBase() + CfgWebCommand.GetConfigValuesJS + "?SessionID="
				+ _sessionID + "&NumLine=" + targetedConfigLine + "&Meta=true&Reset=true&All=true";

			return GetCfgWebResponse(url);
		}

		protected string GetConfigFromServerCache(int targetedConfigLine)
		{
			var url = CreateUrlBase() + CfgWebCommand.GetConfigValuesJS + "?SessionID="
				+ _sessionID + "&NumLine=" + targetedConfigLine + "&Meta=true&Reset=false&All=true";

			return GetCfgWebResponse(url);
		}

		protected string SetConfig(string serializedConfig, bool restart, int targetedConfigLine)
		{
			var url = CreateUrlBase() + CfgWebCommand.SetConfigValuesJS;

			// serializedConfig is appended as-is after the fixed fields, so it must already be
			// form-encoded name=value pairs joined by '&'. Commit is true here and Reboot follows
			// the restart flag.
			var postData = "SessionID=" + _sessionID + "&NumLine=" + targetedConfigLine + "&Commit=true&Save=true" +
						   "&Reboot=" + (restart ? "true" : "false") +
						   "&Force=true&AckWarning=0&" + serializedConfig;

			return GetCfgWebResponse(url, postData);
		}

		protected string SetConfigToCache(string serializedConfig, int targetedConfigLine)
		{
			var url = CreateUrlBase() + CfgWebCommand.SetConfigValuesJS;

			// Same request as SetConfig but with Commit=false and Reboot=false; the reply is
			// returned for the caller to check.
			var postData = "SessionID=" + _sessionID + "&NumLine=" + targetedConfigLine +
						   "&Commit=false&Save=true&Reboot=false&Force=true" +
						   "&AckWarning=0&" + serializedConfig;

			return GetCfgWebResponse(url, postData);
		}

		protected void SetConfigToServerCache(string serializedConfig, int targetedConfigLine)
		{
			var url = CreateUrlBase() + CfgWebCommand.SetConfigValuesJS;

			// Unlike the two setters above, this sends neither Save nor Reboot and discards the
			// reply, so an error reported in the body is not detected here.
			var postData = "SessionID=" + _sessionID + "&NumLine=" + targetedConfigLine +
						   "&Force=true&Commit=false" +
						   "&AckWarning=0&" + serializedConfig;

			GetCfgWebResponse(url, postData);
		}

		protected string GetConfigLines()
		{
			var url = CreateUrlBase() + CfgWebCommand.ConfigLinesJS + "?SessionID=" + _sessionID;

			return GetCfgWebResponse(url);
		}

		protected string GetMulticamInfos()
		{
			var url = CreateUrlBase() + CfgWebCommand.MulticamInfoJS + "?SessionID=" + _sessionID;

			return GetCfgWebResponse(url);
		}

		protected string Dummy()
		{
			var url = CreateUrlBase() + CfgWebCommand.DummyJS + "?SessionID=" + _sessionID;

			return GetCfgWebResponse(url);
		}

		protected string GetOptionCodes()
		{
			var url = CreateUrlBase() + CfgWebCommand.OptionCodesJS + "?SessionID=" + _sessionID;

			return GetCfgWebResponse(url);
		}

		protected string ClearClips(ClearVideoDisksOperation clearClipsMode)
		{
			// The enum is sent as its integer value, not its name.
			var url = CreateUrlBase() + CfgWebCommand.ClearClipsJS + "?SessionID=" + _sessionID + "&ClearVideoDisk=" + (int)clearClipsMode;

			return GetCfgWebResponse(url);
		}

		protected string LaunchConfig(int configurationLine)
		{
			var url = CreateUrlBase() + CfgWebCommand.LaunchConfigJS + "?SessionID=" + _sessionID + "&NumLine=" + configurationLine;

			return GetCfgWebResponse(url);
		}

		protected string GetHardwareInfo()
		{
			// No SessionID is sent with this command.
			var url = CreateUrlBase() + CfgWebCommand.HardwareInfo;

			return GetCfgWebResponse(url);
		}

		protected string GetCfgWebResponse(string url)
		{
			_logger.Info("CfgWeb call : URL={0}", url);
			// Both overloads apply the same two timeouts, 10000 and 30000, to every request before
			// sending it.
			var webRequest = _httpRequestFactory.Create(url);
			webRequest.Timeout = _HttpWebRequestTimeout;
			webRequest.ReadWriteTimeout = _HttpWebRequestReadWriteTimeout;
			return GetCfgWebResponse(webRequest);
		}

		protected string GetCfgWebResponse(string url, string postData)
		{
			_logger.Info("CfgWeb call : URL={0}, PostData={1}", url, postData);
			var webRequest = _httpRequestFactory.Create(url);
			webRequest.Timeout = _HttpWebRequestTimeout;
			webRequest.ReadWriteTimeout = _HttpWebRequestReadWriteTimeout;
			webRequest.Method = "POST";
			// ContentLength is the UTF-8 byte count, not the character count, and is set before
			// the request stream is opened. For example, a body of 10 ASCII characters plus one
			// 'é' is 12 bytes.
			var postBytes = System.Text.Encoding.UTF8.GetBytes(postData);
			webRequest.ContentLength = postBytes.Length;
			webRequest.ContentType = "application/x-www-form-urlencoded";
			var requestStream = webRequest.GetRequestStream();
			requestStream.Write(postBytes, 0, postBytes.Length);
			requestStream.Close();
			return GetCfgWebResponse(webRequest);
		}

		protected string GetCfgWebResponse(IHttpWebRequest request)
		{
			// Only transport failures raise here. An error reported inside a successful JSON body
			// is returned as plain text, so callers must deserialize it and check Error.
			try
			{
				var response = request.GetResponse();

				var stream = response.GetResponseStream();

				using var reader = new StreamReader(stream);

				var responseString = reader.ReadToEnd();

				reader.Close();

				response.Close();

				return responseString;

			}
			catch (WebException webException)
			{
				_logger.Error("WebException caught ! RequestURI={0}, Status={1}, Message={2}", request.RequestUri, webException.Status, webException.Message);
				// Both handlers log and then rethrow with throw;, which keeps the original
				// exception and its stack trace.
				throw;
			}
			catch (Exception exception)
			{
				_logger.Error("Unexpected exception caught ! RequestURI={0}, Message={1}", request.RequestUri, exception.Message);
				throw;
			}
		}

		protected string[] ExtractConfigLinesFromWebResponse(ConfigLinesDto response)
		{
			if (response.Lines == null)
			{
				throw new InvalidDataException("CfgWeb response to ConfigLinesJS does not contain config lines.");
			}

			var result = new string[ConfigLinesCount];
			foreach (var line in response.Lines)
			{
				if (line.Number <= ConfigLinesCount &&
					 line.Number >= 1)
				{
					result[line.Number - 1] = line.CFG_PARAM_CONFIG_NAME;
				}
			}
			return result;
		}

		protected XTServerApplicationState ExtractRunningApplicationFromWebResponse(CfgWebResponseDto response)
		{
			// The checks run in priority order: if several flags are set, Multicam wins over
			// Mulsetup, which wins over Mulboot.
			if (response.IsMulticamRunning)
			{
				return XTServerApplicationState.Multicam;
			}
			if (response.IsMulsetupRunning)
			{
				return XTServerApplicationState.Mulsetup;
			}
			if (response.IsBootWinsRunning)
			{
				return XTServerApplicationState.Mulboot;
			}
			return XTServerApplicationState.NoApplicationRunning;
		}

		protected string CreateUrlBase()
		{
			// The IPAddress is formatted with ToString, and command names are appended directly
			// after the trailing slash.
			return "http://" + _target + "/CfgWeb/CfgWeb.dll/";
		}

		protected void HandleCfgWebError(CfgWebResponseErrorDto cfgWebResponseErrorDto)
		{
			// The cast accepts undefined values, so unknown codes reach the default case.
			// NoError (0) also reaches it, so every path throws; call this only when Error is
			// non-null.
			switch ((CfgWebErrorCode)cfgWebResponseErrorDto.Code)
			{
				case CfgWebErrorCode.InvalidConfiguration:
					throw new InvalidConfigurationException(cfgWebResponseErrorDto.Msg);
				case CfgWebErrorCode.ApplicationRestartRequired:
					throw new ApplicationRestartRequiredException(cfgWebResponseErrorDto.Msg);
				case CfgWebErrorCode.ClearRecordTrainsRequired:
					throw new ClearRecordTrainsRequiredException(cfgWebResponseErrorDto.Msg);
				case CfgWebErrorCode.UnableToApplyConfigWhileMulbootIsRunning:
					throw new UnableToApplyConfigurationWhileMulbootIsRunningException(cfgWebResponseErrorDto.Msg);
				case CfgWebErrorCode.ProcessStarted:
					throw new ProcessStartedException(cfgWebResponseErrorDto.Msg);
				default:
					throw new ProtocolException(cfgWebResponseErrorDto.Msg);
			}
		}

		/// <summary>
		/// Overwrites all three cached properties from the latest reply; each caller decides
		/// whether this happens before or after its error check.
		/// </summary>
		protected void UpdateCachedData(CfgWebResponseDto response)
		{
			RunningApplicationDuringLastCall = ExtractRunningApplicationFromWebResponse(response);
			ConfigurationLocked = response.IsTechnicalLocked;
			LoadedConfigurationLineIndex = response.SharedNumLineLoaded;
		}

		/// <summary>
		/// Members become URL path segments through string concatenation, which uses the enum name,
		/// so renaming a member changes the endpoint that is requested.
		/// </summary>
		internal enum CfgWebCommand
		{
			TruckSessionOpenJS,
			TruckSessionCloseJS,
			GetConfigValuesJS,
			SetConfigValuesJS,
			ConfigLinesJS,
			DummyJS,
			MulticamInfoJS,
			OptionCodesJS,
			ClearClipsJS,
			LaunchConfigJS,
			HardwareInfo
		}

		/// <summary>
		/// Only these numeric codes map to specific exceptions in HandleCfgWebError; any other code
		/// becomes a ProtocolException.
		/// </summary>
		internal enum CfgWebErrorCode
		{
			NoError = 0,
			InvalidConfiguration = 8,
			ApplicationRestartRequired = 12,
			ProcessStarted = 14,
			ClearRecordTrainsRequired = 21,
			UnableToApplyConfigWhileMulbootIsRunning = 22
		}

		/// <summary>
		///     Number of configuration lines stored on XT
		/// </summary>
		public const int ConfigLinesCount = 16;
		private static IHttpWebRequestFactory _httpRequestFactory = new HttpWebRequestFactory();
		/// <summary>
		/// One lock object for the whole process, taken by ExecuteWithinASession.
		/// </summary>
		protected static object _syncRoot = new object();
		private readonly IPAddress _target;
		/// <summary>
		/// Set by OpenSession, cleared by CloseSession, and read by every session-bound request
		/// builder.
		/// </summary>
		private string _sessionID;
		private bool _disposed;
		private static int _HttpWebRequestTimeout = 10000;
		private static int _HttpWebRequestReadWriteTimeout = 30000;

		private static Logger _logger = LogManager.GetCurrentClassLogger();
	}
}
