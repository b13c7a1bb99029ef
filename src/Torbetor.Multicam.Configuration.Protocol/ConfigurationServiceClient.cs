using System;
using System.IO;
using System.Net;
using System.Threading;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using NLog;
using Newtonsoft.Json;

namespace Torbetor.Multicam.Configuration.Protocol
{
	/// <summary>
	///     Configuration service client of one server. The CfgWeb client is chosen on first use from the
	///     server's version, and a poll keeps the running application, the lock and the loaded line current.
	/// </summary>
	internal class ConfigurationServiceClient : IConfigurationServiceClient
	{
		public ConfigurationServiceClient(IPAddress target)
		{
			Target = target;
			TargetedConfigurationLine = 1;
			RunningApplication = XTServerApplicationState.NoApplicationRunning;
			ConnectionStatus = new ConfigurationServiceConnectionStatus();
			_pollTimer = new Timer(Poll, null, _pollInterval, Timeout.Infinite);
		}

		public IPAddress Target { get; private set; }

		public int TargetedConfigurationLine { get; set; }

		public int LoadedConfigurationLine { get; private set; }

		/// <summary>
		///     Page of the server's own configuration editor, shown in advanced mode
		/// </summary>
		public Uri ConfigurationUri => new Uri("http://" + Target + "/CfgWeb/CfgWeb.dll/TruckManager");

		public string SessionID => _client?.SessionID;

		public XTServerApplicationState RunningApplication { get; set; }

		public ConfigurationServiceConnectionStatus ConnectionStatus { get; private set; }

		public event RuningXTServerApplicationChangedEventHandler RunningApplicationChanged = delegate { };
		public event EventHandler<bool> ConfigurationLockedChanged = delegate { };
		public event EventHandler<int> LoadedConfigurationLineChanged = delegate { };

		public void CommitConfiguration(IConfiguration config, bool restartIfNeeded)
		{
			Execute(c => c.CommitConfiguration(config, restartIfNeeded, TargetedConfigurationLine), CommitFailure);
		}

		public void RefreshConfiguration(IConfiguration config)
		{
			Execute(c => c.RefreshConfiguration(config, TargetedConfigurationLine), RetrieveConfigurationFailure);
		}

		public void RefreshReferenceConfiguration(IConfiguration config)
		{
			Execute(c => c.RefreshReferenceConfiguration(config, TargetedConfigurationLine), RetrieveConfigurationFailure);
		}

		/// <summary>
		///     A new empty temporary file, which the caller fills and deletes
		/// </summary>
		public string GetHardwareConfigurationFile()
		{
			return Path.GetTempFileName();
		}

		public string[] GetConfigurationLineNames()
		{
			return Execute(c => c.GetConfigurationLineNames(), RetrieveServerDataFailure);
		}

		public XTServerInfos GetXTServerInfos()
		{
			return Execute(c => c.GetXTServerInfos(), RetrieveServerDataFailure);
		}

		public string GetSerializedHardware()
		{
			return Execute(c => c.GetSerializedHardware(), RetrieveServerDataFailure);
		}

		public OptionCodes GetGrantedOptionCodes()
		{
			return Execute(c => c.GetGrantedOptionCodes(), RetrieveServerDataFailure);
		}

		public void SetClearVideoDisksOperation(ClearVideoDisksOperation clearClipsMode)
		{
			Execute(c => c.SetClearVideoDisksOperation(clearClipsMode), RequestFailure);
		}

		public void StartMulticam()
		{
			Execute(c => c.StartMulticam(TargetedConfigurationLine), RequestFailure);
		}

		public void SwitchToBasicMode(IConfiguration config)
		{
			Execute(c => c.SwitchFrom(config, TargetedConfigurationLine), RetrieveConfigurationFailure);
		}

		public void SwitchToAdvancedMode(IConfiguration config)
		{
			Execute(c => c.SwitchTo(config, TargetedConfigurationLine), CommitFailure);
		}

		public void CommitLocalConfigurationToCache(IConfiguration config)
		{
			Execute(c => c.CommitLocalConfigurationToCache(config, TargetedConfigurationLine), CommitFailure);
		}

		public void RefreshWorkConfigurationFromCache(IConfiguration config)
		{
			Execute(c => c.RefreshWorkConfigurationFromCache(config, TargetedConfigurationLine), RetrieveConfigurationFailure);
		}

		public void Dispose()
		{
			lock (_clientLock)
			{
				if (_disposed)
				{
					return;
				}

				_disposed = true;
				// Does not wait for a running poll, which may be the caller.
				_pollTimer.Dispose();
				_client?.Dispose();
			}
		}

		private void Execute(Action<CfgWebClient> action, Func<string, Exception, ProtocolException> failure)
		{
			Execute(c => { action(c); return true; }, failure);
		}

		/// <summary>
		///     Runs a call on the CfgWeb client; a failure to reach the server or to read its reply is
		///     reported as the given protocol exception, errors returned by the server pass unchanged.
		/// </summary>
		private T Execute<T>(Func<CfgWebClient, T> action, Func<string, Exception, ProtocolException> failure)
		{
			T result;
			try
			{
				result = action(GetClient());
			}
			catch (Exception e) when (e is WebException || e is IOException || e is JsonException)
			{
				_logger.Error("CfgWeb request to {0} failed: {1}", Target, e.Message);
				throw failure("CfgWeb request failed: " + e.Message, e);
			}
			catch (ProtocolException)
			{
				// The server answered: its state is known even though it refused the request.
				UpdateState();
				throw;
			}

			UpdateState();
			return result;
		}

		/// <summary>
		///     Creates the CfgWeb client on first use: the advanced one from CfgWeb 4.5.0 on, the basic one
		///     before. A first DummyJS fills the client's view of the server state.
		/// </summary>
		private CfgWebClient GetClient()
		{
			lock (_clientLock)
			{
				if (_disposed)
				{
					throw new ObjectDisposedException(GetType().Name);
				}

				if (_client == null)
				{
					CfgWebClient client = new CfgWebClientBasic(Target);
					if (client.GetXTServerInfos().Version >= _advancedCfgWebVersion)
					{
						client.Dispose();
						client = new CfgWebClientAdvanced(Target);
					}
					client.GetRunningApplication();
					_client = client;
				}

				return _client;
			}
		}

		/// <summary>
		///     Takes the state seen by the last CfgWeb call and raises an event for each value that changed
		/// </summary>
		private void UpdateState()
		{
			bool applicationChanged, lockChanged, lineChanged;
			XTServerApplicationState application;
			bool locked;
			int line;
			lock (_stateLock)
			{
				if (_disposed || _client == null)
				{
					return;
				}

				application = _client.RunningApplicationDuringLastCall;
				locked = _client.ConfigurationLocked;
				line = _client.LoadedConfigurationLineIndex;
				// The first state read is a change from the unknown state before it.
				applicationChanged = !_stateRead || application != RunningApplication;
				lockChanged = !_stateRead || locked != _configurationLocked;
				lineChanged = !_stateRead || line != LoadedConfigurationLine;
				_stateRead = true;
				RunningApplication = application;
				_configurationLocked = locked;
				LoadedConfigurationLine = line;
			}

			if (applicationChanged)
			{
				RunningApplicationChanged(this, new RunningXTServerApplicationChangedEventArgs(application));
			}
			if (lockChanged)
			{
				ConfigurationLockedChanged(this, locked);
			}
			if (lineChanged)
			{
				LoadedConfigurationLineChanged(this, line);
			}
		}

		/// <summary>
		///     Asks the server for its state (DummyJS); an unreachable server sets the connection down until
		///     a later poll reaches it again.
		/// </summary>
		private void Poll(object state)
		{
			try
			{
				GetClient().GetRunningApplication();
				ConnectionStatus.Update(true);
				UpdateState();
			}
			catch (WebException e)
			{
				_logger.Error("CfgWeb poll of {0} failed: {1}", Target, e.Message);
				ConnectionStatus.Update(false);
			}
			catch (Exception e)
			{
				_logger.Error("CfgWeb poll of {0} failed: {1}: {2}", Target, e.GetType().Name, e.Message);
			}
			finally
			{
				lock (_clientLock)
				{
					if (!_disposed)
					{
						_pollTimer.Change(_pollInterval, Timeout.Infinite);
					}
				}
			}
		}

		private static ProtocolException CommitFailure(string message, Exception e)
		{
			return new UnableToCommitConfigurationException(message, e);
		}

		private static ProtocolException RetrieveConfigurationFailure(string message, Exception e)
		{
			return new UnableToRetrieveConfigurationException(message, e);
		}

		private static ProtocolException RetrieveServerDataFailure(string message, Exception e)
		{
			return new UnableToRetrieveXTServerDataException(message, e);
		}

		private static ProtocolException RequestFailure(string message, Exception e)
		{
			return new ProtocolException(message, e);
		}

		/// <summary>
		///     Milliseconds between two polls of the server
		/// </summary>
		private const int _pollInterval = 1000;
		private static readonly Version _advancedCfgWebVersion = new Version(4, 5, 0);
		private readonly Timer _pollTimer;
		private readonly object _clientLock = new object();
		private readonly object _stateLock = new object();
		private CfgWebClient _client;
		private bool _configurationLocked;
		private bool _stateRead;
		private bool _disposed;

		private static Logger _logger = LogManager.GetCurrentClassLogger();
	}
}
