// Stand-in for the CfgWeb HTTP interface of a Multicam server (http://<server>/CfgWeb/CfgWeb.dll/<Command>),
// which is not available. It answers the commands that the plug-in's CfgWeb clients send, from the state it keeps:
// 16 configuration lines, the open session, the running application, the lock, the loaded line and the pending
// clear operation. Replies have the shapes that CfgWebClientDtos.cs reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CfgWeb
{
    public class CfgWebOptions
    {
        public string Address = "127.0.0.1";
        public string Version = "4.5.0";
        public string SerialNumber = "SN000001";
        public int Chassis = 8;
        public int Rs422PortCount = 6;
        public List<int> OptionCodes = new List<int>();
        public string RunningApplication = "Mulsetup";
        public int LoadedLine = 1;
        public bool Locked;

        public static CfgWebOptions Parse(string[] args)
        {
            var options = new CfgWebOptions();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--address": options.Address = args[++i]; break;
                    case "--version": options.Version = args[++i]; break;
                    case "--serial": options.SerialNumber = args[++i]; break;
                    case "--chassis": options.Chassis = int.Parse(args[++i]); break;
                    case "--rs422": options.Rs422PortCount = int.Parse(args[++i]); break;
                    case "--options": options.OptionCodes = args[++i].Split(',').Select(int.Parse).ToList(); break;
                    case "--running": options.RunningApplication = args[++i]; break;
                    case "--line": options.LoadedLine = int.Parse(args[++i]); break;
                    case "--locked": options.Locked = true; break;
                    default: throw new ArgumentException("Unknown option: " + args[i]);
                }
            }
            return options;
        }
    }

    public class CfgWebServer : IDisposable
    {
        private const int LineCount = 16;
        private const int InvalidRequest = 1, InvalidConfiguration = 8, ApplicationRestartRequired = 12,
            ProcessStarted = 14, ConfigurationLocked = 16, ClearRecordTrainsRequired = 21, MulbootIsRunning = 22;
        private const int ClearEverything = 1, ClearRecordTrains = 2;
        private static readonly string[] ChassisNames = { "XT2 6U", "XT2 4U", "XL2 6U", "XS 5U", "XT2+ 6U", "XT nano 4U",
            "XNext 4U", "XT3 4U", "XT3 6U", "XS 6U", "XS nano 4U", "XS 4U", "XS3 6U", "XS3 4U", "XT4K", "XS4K" };

        private class Refusal : Exception
        {
            public readonly int Code;
            public Refusal(int code, string message) : base(message) { Code = code; }
        }

        private class ConfigurationLine
        {
            public Dictionary<string, string> Saved = new Dictionary<string, string>();
            public Dictionary<string, string> Cache;
        }

        private readonly CfgWebOptions _options;
        private readonly object _state = new object();
        private readonly ConfigurationLine[] _lines = Enumerable.Range(0, LineCount).Select(x => new ConfigurationLine()).ToArray();
        private HttpListener _listener;
        private Thread _thread;
        private string _runningApplication;
        private bool _locked;
        private int _loadedLine;
        private int _lastLaunchedLine;
        private Dictionary<string, string> _launchedValues;
        private int _pendingClearOperation;
        private string _sessionId;

        public CfgWebServer(CfgWebOptions options)
        {
            _options = options;
            _runningApplication = options.RunningApplication;
            _locked = options.Locked;
            _loadedLine = options.LoadedLine;
        }

        public string Prefix
        {
            get { return "http://" + _options.Address + ":80/CfgWeb/CfgWeb.dll/"; }
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener != null)
            {
                _listener.Close();
                _thread.Join();
                _listener = null;
            }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string command = context.Request.Url.Segments.Last();
            NameValueCollection parameters = context.Request.QueryString;
            if (context.Request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    parameters = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
            }

            string contentType = "application/json";
            string body;
            lock (_state)
            {
                if (command == "TruckManager")
                {
                    contentType = "text/html";
                    body = TruckManagerPage();
                }
                else
                {
                    body = Reply(command, parameters).ToString(Formatting.None);
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JObject Reply(string command, NameValueCollection parameters)
        {
            var reply = new JObject();
            try
            {
                if (command != "TruckSessionOpenJS" && command != "HardwareInfo")
                {
                    CheckSession(parameters["SessionID"] ?? "");
                }
                switch (command)
                {
                    case "TruckSessionOpenJS": OpenSession(); break;
                    case "TruckSessionCloseJS": CloseSession(); break;
                    case "GetConfigValuesJS": reply["Values"] = JObject.FromObject(GetValues(parameters)); break;
                    case "SetConfigValuesJS": SetValues(parameters); break;
                    case "ConfigLinesJS": reply["Lines"] = ConfigurationLines(); break;
                    case "DummyJS": break;
                    case "MulticamInfoJS": AddMulticamInfos(reply); break;
                    case "OptionCodesJS": reply["Options"] = new JArray(_options.OptionCodes.Select(x => new JObject { ["Code"] = x, ["Name"] = "Option " + x })); break;
                    case "ClearClipsJS": SetClearOperation(parameters["ClearVideoDisk"]); break;
                    case "LaunchConfigJS": Launch(Line(parameters), true); break;
                    case "HardwareInfo": reply["Hardware"] = Hardware(); break;
                    default: throw new Refusal(InvalidRequest, "Unknown command: " + command);
                }
            }
            catch (Refusal refusal)
            {
                reply["Error"] = new JObject { ["Code"] = refusal.Code, ["Msg"] = refusal.Message, ["CfgCode"] = 0 };
            }

            reply["SessionID"] = _sessionId;
            reply["IsMulsetupRunning"] = _runningApplication == "Mulsetup";
            reply["IsMulticamRunning"] = _runningApplication == "Multicam";
            reply["IsBootWinsRunning"] = _runningApplication == "Mulboot";
            reply["IsTechnicalLocked"] = _locked;
            reply["SharedNumLineLoaded"] = _loadedLine;
            return reply;
        }

        /// <summary>
        /// A request must name the open session; from version 4.5.0 on, a request naming no session is accepted too.
        /// </summary>
        private void CheckSession(string sessionId)
        {
            if (sessionId == "" && Version.Parse(_options.Version) >= new Version(4, 5, 0))
            {
                return;
            }
            if (sessionId == "" || sessionId != _sessionId)
            {
                throw new Refusal(InvalidRequest, "Invalid session: '" + sessionId + "'");
            }
        }

        private void OpenSession()
        {
            if (_sessionId != null)
            {
                throw new Refusal(InvalidRequest, "A session is already open");
            }
            _sessionId = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The line caches belong to the session and end with it.
        /// </summary>
        private void CloseSession()
        {
            _sessionId = null;
            foreach (var line in _lines)
            {
                line.Cache = null;
            }
        }

        private int Line(NameValueCollection parameters)
        {
            int line;
            if (!int.TryParse(parameters["NumLine"], out line) || line < 1 || line > LineCount)
            {
                throw new Refusal(InvalidConfiguration, "Invalid configuration line: " + parameters["NumLine"]);
            }
            return line;
        }

        /// <summary>
        /// Reset=true reads the saved values, otherwise the values written to the line's cache (none without a cache).
        /// </summary>
        private Dictionary<string, string> GetValues(NameValueCollection parameters)
        {
            var line = _lines[Line(parameters) - 1];
            return parameters["Reset"] == "true" ? line.Saved : line.Cache ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Commit=false writes the posted values to the line's cache, which needs an open session. Commit=true saves
        /// them: a change of the line Multicam runs needs Reboot=true and restarts Multicam; under Mulsetup the saved
        /// line becomes the loaded one.
        /// </summary>
        private void SetValues(NameValueCollection parameters)
        {
            int number = Line(parameters);
            var line = _lines[number - 1];
            var posted = parameters.AllKeys.Where(x => x != null && x.StartsWith("/")).ToDictionary(x => x, x => parameters[x]);
            if (parameters["Commit"] != "true")
            {
                if (_sessionId == null)
                {
                    throw new Refusal(InvalidRequest, "The cache needs an open session");
                }
                line.Cache = Merge(line.Cache ?? line.Saved, posted);
                return;
            }

            if (_locked)
            {
                throw new Refusal(ConfigurationLocked, "The configuration is technically locked");
            }
            if (_runningApplication == "Mulboot")
            {
                throw new Refusal(MulbootIsRunning, "Unable to apply a configuration while Mulboot is running");
            }

            var merged = Merge(line.Saved, posted);
            bool reboot = parameters["Reboot"] == "true";
            bool changed = !merged.OrderBy(x => x.Key).SequenceEqual(line.Saved.OrderBy(x => x.Key)) || _pendingClearOperation != 0;
            bool restart = false;
            if (_runningApplication == "Multicam")
            {
                if (number == _loadedLine && changed && !reboot)
                {
                    throw new Refusal(ApplicationRestartRequired, "An application restart is required to apply this configuration");
                }
                restart = reboot && (number != _loadedLine || changed);
            }

            var saved = line.Saved;
            line.Saved = merged;
            if (restart)
            {
                try
                {
                    Launch(number, false);
                }
                catch (Refusal)
                {
                    line.Saved = saved;
                    throw;
                }
            }
            line.Cache = null;
            if (_runningApplication == "Mulsetup")
            {
                _loadedLine = number;
            }
        }

        private static Dictionary<string, string> Merge(Dictionary<string, string> values, Dictionary<string, string> changes)
        {
            var merged = new Dictionary<string, string>(values);
            foreach (var change in changes)
            {
                merged[change.Key] = change.Value;
            }
            return merged;
        }

        private JArray ConfigurationLines()
        {
            return new JArray(_lines.Select((line, i) => new JObject
            {
                ["Number"] = i + 1,
                ["CFG_PARAM_CONFIG_NAME"] = line.Saved.ContainsKey("/name") ? line.Saved["/name"] : "",
                ["Loaded"] = i + 1 == _loadedLine,
                ["Valid"] = line.Saved.Count != 0
            }));
        }

        private void AddMulticamInfos(JObject reply)
        {
            reply["Version"] = _options.Version;
            reply["Chassis"] = ChassisNames[_options.Chassis];
            reply["ChassisId"] = _options.Chassis;
            reply["SN"] = _options.SerialNumber;
            reply["LastLaunchedLine"] = _lastLaunchedLine;
        }

        private void SetClearOperation(string operation)
        {
            int value;
            if (!int.TryParse(operation, out value) || value < 0 || value > 4)
            {
                throw new Refusal(InvalidRequest, "Invalid clear operation: " + operation);
            }
            _pendingClearOperation = value;
        }

        /// <summary>
        /// Starts Multicam on a saved line, performing the pending clear operation. A video format other than the one
        /// launched before needs the record trains cleared.
        /// </summary>
        private void Launch(int number, bool refuseWhenStarted)
        {
            if (refuseWhenStarted && _runningApplication == "Multicam")
            {
                throw new Refusal(ProcessStarted, "Multicam is already started");
            }
            if (_runningApplication == "Mulboot")
            {
                throw new Refusal(MulbootIsRunning, "Unable to start Multicam while Mulboot is running");
            }
            var values = _lines[number - 1].Saved;
            if (values.Count == 0)
            {
                throw new Refusal(InvalidConfiguration, "Configuration line " + number + " is empty");
            }
            if (_launchedValues != null && _pendingClearOperation != ClearEverything && _pendingClearOperation != ClearRecordTrains
                && new[] { "/video/fieldrate", "/video/resolution" }.Any(x => Value(values, x) != Value(_launchedValues, x)))
            {
                throw new Refusal(ClearRecordTrainsRequired, "The record trains must be cleared to change the video format");
            }

            _runningApplication = "Multicam";
            _loadedLine = number;
            _lastLaunchedLine = number;
            _launchedValues = values;
            _pendingClearOperation = 0;
        }

        private static string Value(Dictionary<string, string> values, string id)
        {
            string value;
            return values.TryGetValue(id, out value) ? value : null;
        }

        private string Hardware()
        {
            return new JObject { ["/chassis"] = _options.Chassis, ["/hardware/ports/rs422/count"] = _options.Rs422PortCount }.ToString(Formatting.None);
        }

        /// <summary>
        /// The server's configuration page: InitTruckManager(sessionId, line) shows the line's cached values.
        /// </summary>
        private string TruckManagerPage()
        {
            return "<html><head><script>\n" +
                   "function InitTruckManager(sessionId, line) {\n" +
                   "  var request = new XMLHttpRequest();\n" +
                   "  request.open('GET', 'GetConfigValuesJS?SessionID=' + sessionId + '&NumLine=' + line + '&Meta=true&Reset=false&All=true', false);\n" +
                   "  request.send();\n" +
                   "  document.getElementById('values').innerText = request.responseText;\n" +
                   "}\n" +
                   "</script></head><body><h1>Configuration line</h1><pre id=\"values\"></pre></body></html>";
        }
    }
}
