/*
 * Integration tests that drive PluginCore through offline and online work against a CfgWebServer
 * started on the loopback address by StartServer, which is imported with WaitFor from
 * ConfigurationServiceClientTests. Each test builds its state through the core's public calls and
 * events, then checks parameter values, modified flags, the running application and the files
 * written. A test either stays offline, starts a server and calls SwitchToOnlineMode, or seeds the
 * server first through SaveOnServer, which uses its own client. Dispose tears down the core, then
 * the server, then the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using CfgWeb;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.PluginCore;
using Torbetor.Multicam.Configuration.Protocol;
using Truck.Configuration.IPlugin;
using Xunit;
using static Torbetor.Multicam.Configuration.Tests.ConfigurationServiceClientTests;
using InvalidConfigurationException = Truck.Configuration.IPlugin.InvalidConfigurationException;
using UnableToRetrieveConfigurationException = Truck.Configuration.IPlugin.UnableToRetrieveConfigurationException;

namespace Torbetor.Multicam.Configuration.Tests
{
    /// <summary>
    /// Runs the plug-in core as the plug-in creates it, against the CfgWeb stand-in on the loopback address.
    /// </summary>
    public class PluginCoreTests : IDisposable
    {
        /// <summary>
        /// Null until a test starts a server; it is replaced, or set back to null, when a test
        /// restarts or stops the server.
        /// </summary>
        private CfgWebServer _server;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with a fresh offline
        /// core. Tests that replace it dispose the old core first, so Dispose only has to handle
        /// the current one.
        /// </summary>
        private PluginCore.PluginCore _core = new PluginCore.PluginCore(new ObjectFactories());
        /// <summary>
        /// A unique folder per test run, so export files from one test never clash with another's.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        /// <summary>
        /// Feeds the core whatever Text the test assigns, which lets a paste test control the
        /// clipboard contents.
        /// </summary>
        private class Clipboard : IClipboard
        {
            /// <summary>
            /// Public and mutable so a test can change the clipboard between paste calls.
            /// </summary>
            public string Text = "";
            public string GetText() { return Text; }
        }

        /// <summary>
        /// Keeps every reported percentage in call order, so a test can compare the full progress
        /// sequence of an apply.
        /// </summary>
        private class ProgressRecorder : IProgress<ConfigurationApplyProgressState>
        {
            public readonly List<int> Percentages = new List<int>();
            public void Report(ConfigurationApplyProgressState value) { Percentages.Add(value.Percentage); }
        }

        /// <summary>
        /// Like the default factories, but exposes the Clipboard instance, so the test can reach
        /// the object the core will read from.
        /// </summary>
        private class ObjectFactoriesWithClipboard : IObjectFactories
        {
            public IConfigurationFactory ConfigurationFactory { get; } = new ConfigurationFactory();
            public IConfigurationServiceClientFactory ConfigurationServiceClientFactory { get; } = new ConfigurationServiceClientFactory();
            public IClipboard Clipboard { get; } = new Clipboard();
        }

        public PluginCoreTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The core is disposed before the server it may be connected to. The null-conditional
            // call covers tests that never start a server or set it back to null.
            _core.Dispose();
            _server?.Dispose();
            // Recursive, because export tests leave several files in the folder.
            Directory.Delete(_folder, true);
        }

        private void GoOnline(params string[] options)
        {
            // The server must be running before the switch; without it SwitchToOnlineMode throws
            // UnableToRetrieveConfigurationException, as OnlineModeFailsWithoutServer shows.
            _server = StartServer(options);
            _core.SwitchToOnlineMode(IPAddress.Loopback);
        }

        /// <summary>
        /// Saves a configuration on a line of the server, as another plug-in would.
        /// </summary>
        private static void SaveOnServer(int line, string parameterId, object value)
        {
            // Uses a separate client and configuration so the data lands on the server without
            // passing through the core under test. The caller must already have started the
            // server.
            using (var client = new ConfigurationServiceClientFactory().CreateConfigurationServiceClient(IPAddress.Loopback))
            using (var config = new ConfigurationFactory().CreateConfiguration())
            {
                // The value arrives as object, so reflection closes the generic SetParameterValue
                // over its runtime type. For example, 9 becomes
                // SetParameterValue<int>("/channels/inputs/count", 9).
                typeof(IConfiguration).GetMethod("SetParameterValue").MakeGenericMethod(value.GetType()).Invoke(config, new[] { parameterId, value });
                client.TargetedConfigurationLine = line;
                client.CommitConfiguration(config, false);
            }
        }

        [Fact]
        public void OnlineModeTakesHardwareOptionsLineAndReference()
        {
            // Options passed to StartServer set the server's line, chassis and options before the
            // core connects.
            _server = StartServer("--line", "3", "--chassis", "1", "--options", "5");
            SaveOnServer(3, "/channels/inputs/count", 9);
            var targeted = 0;
            var synchronized = new List<bool>();
            // Handlers are attached before the switch so the events raised during
            // SwitchToOnlineMode are recorded.
            _core.TargetedConfigurationLineChanged += (sender, e) => targeted = e.TargetedConfigurationLine;
            _core.PluginSynchronized += (sender, e) => synchronized.Add(e);
            // The data proxy exists only while online, so reading it offline throws.
            Assert.Throws<PluginException>(() => _core.ConfigurationServiceClientDataProxy);

            _core.SwitchToOnlineMode(IPAddress.Loopback);

            Assert.True(_core.IsOnline());
            Assert.Equal(3, targeted);
            Assert.DoesNotContain(false, synchronized);
            Assert.Equal(3, _core.ConfigurationServiceClientDataProxy.ConfigurationLine);
            Assert.Equal(ChassisType.Xt24u, _core.GetParameterValue<ChassisType>("/chassis"));
            _core.SetParameterValue("/video/codecs/intra/codec", VideoCodecChoice.AvidDnxhd);
            Assert.Equal(6, _core.GetParameterValue<int>("/channels/inputs/count"));
            Assert.True(_core.Configuration.IsParameterModified<int>("/channels/inputs/count"));
            Assert.Equal(XTServerApplicationState.Mulsetup, _core.RunningApplication);

            var connection = new List<bool>();
            _core.PluginConnectionStatusChanged += (sender, e) => connection.Add(e);
            _core.SwitchToOfflineMode();
            Assert.False(_core.IsOnline());
            Assert.Equal(new[] { true }, connection);
            // Line names come from the server, so asking for them after going offline throws.
            Assert.Throws<PluginException>(() => _core.GetConfigurationLineNames());
        }

        [Fact]
        public void OnlineModeFailsWithoutServer()
        {
            Assert.Throws<UnableToRetrieveConfigurationException>(() => _core.SwitchToOnlineMode(IPAddress.Loopback));
        }

        [Fact]
        public void ConnectionLossAndReturnAreReported()
        {
            GoOnline();
            var connection = new List<bool>();
            // The lock is needed because the event may be raised on a thread other than the test's
            // while WaitFor polls the list.
            _core.PluginConnectionStatusChanged += (sender, e) => { lock (connection) connection.Add(e); };

            _server.Dispose();
            WaitFor(() => { lock (connection) return connection.Contains(false); });
            // A new server on the same loopback address must bring back a true report after the
            // false one, in that order.
            _server = StartServer();
            WaitFor(() => { lock (connection) return connection.SequenceEqual(new[] { false, true }); });
        }

        [Fact]
        public void LineSelectionReadsTheChosenLine()
        {
            _server = StartServer("--running", "Multicam");
            SaveOnServer(2, "/name", "Beta");
            _core.SwitchToOnlineMode(IPAddress.Loopback);
            Assert.Equal("Beta", _core.GetConfigurationLineNames()[1]);
            Assert.False(_core.IsConfigurationModified());

            _core.SetConfigurationLineNumber(2);

            Assert.Equal("Beta", _core.GetParameterValue<string>("/name"));
            // After a line switch the configuration object itself is unmodified, yet the core
            // still reports a change, because the targeted line differs from the one the server
            // had.
            Assert.False(_core.Configuration.IsModified());
            Assert.True(_core.IsConfigurationModified());
        }

        [Fact]
        public void ParametersAreReadAndSetThroughTheCore()
        {
            // Runs entirely offline: parameter access works without a server.
            _core.SetParameterValue("/channels/outputs/count", 4);
            _core.SetParameterValue("/channels/baseconfig", BaseConfig.Server);

            Assert.Equal(4, _core.GetParameterValue<int>("/channels/outputs/count"));
            Assert.Equal("Server", _core.GetEnumParameterValueText("/channels/baseconfig"));
            Assert.True(_core.IsConfigurationModified());
            Assert.True(_core.IsPluginModified());

            Assert.Throws<InvalidParameterException>(() => _core.GetParameterValue<int>("/no/such"));
            // A value of the wrong type for a parameter is rejected as an invalid parameter. An
            // in-type but out-of-range value, such as 7 outputs, fails validation with
            // InvalidConfigurationException instead.
            Assert.Throws<InvalidParameterException>(() => _core.SetParameterValue("/name", 1));
            Assert.Throws<InvalidParameterException>(() => _core.GetEnumParameterValueText("/name"));
            Assert.Throws<InvalidParameterException>(() => _core.GetParameterMetadata("/no/such"));
            Assert.Throws<InvalidConfigurationException>(() => _core.SetParameterValue("/channels/outputs/count", 7));

            // A value the option codes no longer allow is shown as empty text.
            _core.Configuration.InitializeOptionCodes(new OptionCode[0]);
            // DeserializeFromJson writes the raw value without the checks SetParameterValue makes,
            // so a value the cleared option codes disallow can still be stored.
            _core.Configuration.DeserializeFromJson("{\"Values\":{\"/video/resolution\":4}}");
            Assert.Equal("", _core.GetEnumParameterValueText("/video/resolution"));
        }

        [Fact]
        public void CheckReportsTheInvalidConfiguration()
        {
            string message;
            Assert.True(_core.CheckConfiguration(out message));

            // Injecting 20 inputs through JSON bypasses validation, so CheckConfiguration must
            // catch it and name the offending path in its message.
            _core.Configuration.DeserializeFromJson("{\"Values\":{\"/channels/inputs/count\":20}}");

            Assert.False(_core.CheckConfiguration(out message));
            Assert.Contains("/channels/inputs/count", message);
        }

        [Fact]
        public void ApplyCommitsRefreshesAndStartsMulticam()
        {
            GoOnline();
            // Going online marks the plug-in as modified while the configuration itself is not.
            Assert.True(_core.IsPluginModified());
            Assert.False(_core.IsConfigurationModified());
            _core.SetParameterValue("/name", "Applied");
            var progress = new ProgressRecorder();

            // Without permission to restart, apply throws; passing true lets it go ahead.
            Assert.Throws<Truck.Configuration.IPlugin.ApplicationRestartRequiredException>(() => _core.ApplyConfiguration(false));
            _core.ApplyConfiguration(true, progress);

            Assert.Equal(XTServerApplicationState.Multicam, _core.RunningApplication);
            Assert.Equal("Applied", _core.GetConfigurationLineNames()[0]);
            Assert.False(_core.IsConfigurationModified());
            Assert.False(_core.IsPluginModified());
            // The progress reporter receives exactly these four steps, in this order.
            Assert.Equal(new[] { 10, 30, 70, 90 }, progress.Percentages);

            // Multicam runs the line: a change needs a restart.
            _core.SetParameterValue("/channels/outputs/count", 3);
            // Once the running application has changed, a further change again needs a restart.
            Assert.Throws<Truck.Configuration.IPlugin.ApplicationRestartRequiredException>(() => _core.ApplyConfiguration(false));
            _core.ApplyConfiguration(true);
            Assert.Equal(3, _core.GetParameterValue<int>("/channels/outputs/count"));
        }

        [Fact]
        public void ApplyWithoutMulticamStartKeepsMulsetup()
        {
            GoOnline();
            // With application start disabled, apply saves the line, needs no restart permission
            // and leaves Mulsetup running.
            _core.ApplyTriggersApplicationStart = false;
            _core.SetParameterValue("/name", "Saved only");

            _core.ApplyConfiguration(false);

            Assert.Equal(XTServerApplicationState.Mulsetup, _core.RunningApplication);
            Assert.Equal("Saved only", _core.GetConfigurationLineNames()[0]);
        }

        [Fact]
        public void ApplyIsRefusedOfflineInvalidOrLocked()
        {
            // Offline apply is refused before any server is involved.
            Assert.Throws<PluginException>(() => _core.ApplyConfiguration(true));

            GoOnline("--locked");
            Assert.Throws<PluginException>(() => _core.ApplyConfiguration(true));
            // The locked-server core and server are torn down so the next case starts from a fresh
            // core and a server with different options.
            _core.Dispose();
            _server.Dispose();

            _core = new PluginCore.PluginCore(new ObjectFactories());
            GoOnline("--running", "Mulboot");
            // With Mulboot running, apply fails as a product operation rather than a plug-in
            // error.
            Assert.Throws<ProductOperationFailureException>(() => _core.ApplyConfiguration(true));
            _core.Configuration.DeserializeFromJson("{\"Values\":{\"/channels/inputs/count\":20}}");
            // Validation failure is reported even though the server is reachable.
            Assert.Throws<InvalidConfigurationException>(() => _core.ApplyConfiguration(true));
        }

        [Fact]
        public void RefreshTakesTheServerValues()
        {
            Assert.Throws<PluginException>(() => _core.RefreshConfiguration());
            _server = StartServer();
            SaveOnServer(1, "/channels/inputs/count", 8);
            _core.SwitchToOnlineMode(IPAddress.Loopback);
            // A local edit that refresh is expected to discard in favour of the server's 8.
            _core.SetParameterValue("/channels/inputs/count", 2);
            var synchronized = new List<bool>();
            _core.PluginSynchronized += (sender, e) => synchronized.Add(e);

            _core.RefreshConfiguration();

            Assert.Equal(8, _core.GetParameterValue<int>("/channels/inputs/count"));
            Assert.False(_core.IsConfigurationModified());
            _server.Dispose();
            // Set to null so Dispose does not dispose the stopped server again.
            _server = null;
            Assert.Throws<UnableToRetrieveConfigurationException>(() => _core.RefreshConfiguration());
            // The successful refresh reports true and the failed one false, in that order.
            Assert.Equal(new[] { true, false }, synchronized);
        }

        [Fact]
        public void FirstLevelConfigurationSetsTheVideoAndAudioParameters()
        {
            var values = new Dictionary<string, string>
            {
                { "FieldRate", "59_94J" }, { "Resolution", "1080p" }, { "CodecIntra", "AVID_DNXHD_120" },
                { "Bitrate", "120" }, { "NumberOfAudioTracks", "4" }
            };
            // The DnxHD option code is enabled only for the first call; finally clears it so the
            // calls after the assertions run with no option codes.
            _core.Configuration.InitializeOptionCodes(new[] { OptionCode.CodecDnxhd });
            try
            {
                _core.SetConfiguration(new TruckConfiguration(values));
            }
            finally
            {
                _core.Configuration.InitializeOptionCodes(new OptionCode[0]);
            }

            Assert.Equal(VideoStandard.Ntscj, _core.GetParameterValue<VideoStandard>("/video/fieldrate"));
            Assert.Equal(VideoMode._1080p, _core.GetParameterValue<VideoMode>("/video/resolution"));
            Assert.Equal(VideoCodecChoice.AvidDnxhdLt, _core.GetParameterValue<VideoCodecChoice>("/video/codecs/intra/codec"));
            Assert.Equal(120, _core.GetParameterValue<int>("/video/codecs/intra/bitrate"));
            Assert.Equal(AudioCount._4Mono, _core.GetParameterValue<AudioCount>("/channels/audio/tracksperchannel"));

            values["FieldRate"] = "60_00";
            // Text that cannot be mapped, such as an unknown field rate or a non-numeric track
            // count, fails with PluginException. A well-formed but disallowed codec fails later in
            // validation with InvalidConfigurationException.
            Assert.Throws<PluginException>(() => _core.SetConfiguration(new TruckConfiguration(values)));
            values["FieldRate"] = "50_00";
            values["NumberOfAudioTracks"] = "many";
            Assert.Throws<PluginException>(() => _core.SetConfiguration(new TruckConfiguration(values)));
            values["NumberOfAudioTracks"] = "4";
            values["CodecIntra"] = "AVC_INTRA_100";
            Assert.Throws<InvalidConfigurationException>(() => _core.SetConfiguration(new TruckConfiguration(values)));
        }

        [Fact]
        public void PasteTakesTheChosenCategories()
        {
            // The core is rebuilt with these factories so it reads the test's clipboard.
            var factories = new ObjectFactoriesWithClipboard();
            _core.Dispose();
            _core = new PluginCore.PluginCore(factories);
            using (var copied = new ConfigurationFactory().CreateConfiguration())
            {
                copied.SetParameterValue("/channels/inputs/count", 10);
                copied.SetParameterValue("/network/sdti/speed", NetType.NoRelay2970);
                ((Clipboard)factories.Clipboard).Text = copied.SerializeToJson();
            }
            // The clipboard is only read, as JSON, when the core is asked for paste options or to
            // paste.
            Assert.Contains("Channels", _core.GetPasteOptions());

            _core.PasteConfig(new[] { "Channels" });

            Assert.Equal(10, _core.GetParameterValue<int>("/channels/inputs/count"));
            // Only the Channels category is pasted, so the copied SDTI speed is not taken and the
            // parameter keeps a different value.
            Assert.Equal(NetType.NoRelay1485, _core.GetParameterValue<NetType>("/network/sdti/speed"));
            // An empty category list is rejected, and text that is not a serialized configuration
            // is reported as unrecognized.
            Assert.Throws<PluginException>(() => _core.PasteConfig(new string[0]));
            ((Clipboard)factories.Clipboard).Text = "not a configuration";
            Assert.Throws<UnrecognizedConfigurationException>(() => _core.PasteConfig(new[] { "Network" }));
        }

        [Fact]
        public void ExportWritesConfigurationMetadataAndSummary()
        {
            GoOnline("--serial", "SN9", "--line", "2");
            _core.SetParameterValue("/channels/inputs/count", 11);
            var file = Path.Combine(_folder, "export.cfg");

            // Besides the given file, export writes a metadata file containing the server serial
            // and an XML summary file, both named after it.
            _core.ExportConfigFile(file);

            Assert.Contains("SN9", File.ReadAllText(Path.Combine(_folder, "export_metadata.cfg")));
            var summary = XDocument.Load(Path.Combine(_folder, "export.sm")).Root;
            Assert.Equal("Multicam", summary.Element("Type").Value);
            Assert.Equal("4.5.0", summary.Element("Version").Value);
            // Summary parameters are found by display name; Single also checks that the name
            // occurs only once.
            var inputs = summary.Descendants("Parameter").Single(x => x.Element("Name").Value == "Inputs");
            Assert.Equal("11", inputs.Element("Value").Value);
            Assert.Equal("192.168.1.10", summary.Descendants("Parameter").Single(x => x.Element("Name").Value == "GBE Port 1 IP Address").Element("Value").Value);

            // A separate offline core shows the exported file is enough to restore the value. A
            // missing file is reported as unrecognized.
            using (var other = new PluginCore.PluginCore(new ObjectFactories()))
            {
                other.ImportConfigFile(file, true);
                Assert.Equal(11, other.GetParameterValue<int>("/channels/inputs/count"));
                Assert.Throws<UnrecognizedConfigurationException>(() => other.ImportConfigFile(Path.Combine(_folder, "none.cfg"), true));
            }
        }

        [Fact]
        public void WorkflowImportFromTheSameServerTargetsTheExportedLine()
        {
            GoOnline("--serial", "SN9", "--line", "2");
            _core.SetParameterValue("/channels/inputs/count", 11);
            _core.SetParameterValue("/network/sdti/number", 5);
            var file = Path.Combine(_folder, "export.cfg");
            _core.ExportConfigFile(file);
            _core.Dispose();
            _server.Dispose();

            _core = new PluginCore.PluginCore(new ObjectFactories());
            // Same serial as the exporting server but a different line, so the import can tell the
            // file came from this server.
            GoOnline("--serial", "SN9", "--line", "1");
            var targeted = 0;
            _core.TargetedConfigurationLineChanged += (sender, e) => targeted = e.TargetedConfigurationLine;

            _core.ImportConfigFile(file, false);

            Assert.Equal(2, targeted);
            Assert.Equal(11, _core.GetParameterValue<int>("/channels/inputs/count"));
            // The inputs count is imported, while the SDTI number is not taken from the file and
            // reads 1 instead of the exported 5.
            Assert.Equal(1, _core.GetParameterValue<int>("/network/sdti/number"));
        }

        [Fact]
        public void CustomCommandsFollowTheChassisAndPlanClearOperations()
        {
            // Offline, the plug-in commands include ClearIntraClips; online with chassis 0 they do
            // not.
            Assert.Contains(_core.GetPluginCustomCommands(), x => x.Command == "ClearIntraClips");
            GoOnline("--chassis", "0");
            Assert.DoesNotContain(_core.GetPluginCustomCommands(), x => x.Command == "ClearIntraClips");
            // The setup commands must come in exactly this order.
            Assert.Equal(new[] { "GlobalClearVideoDisks", "GlobalClearRecordTrains", "GlobalCancelClearVideoDisks" },
                _core.GetSetupCustomCommands().Select(x => x.Command));
            var pending = new List<ClearVideoDisksOperation>();
            _core.PendingClearVideoDisksOperationChanged += (sender, e) => pending.Add(e.Operation);

            _core.ExecuteCustomCommand(new CustomCommand("GlobalClearVideoDisks", "Clear video disks"));

            // Clearing is only planned: it sets a pending operation and marks the configuration
            // modified until cancelled.
            Assert.Equal(ClearVideoDisksOperation.Infrastructure, _core.PendingClearVideoDisksOperation);
            Assert.True(_core.IsConfigurationModified());
            // A command the core does not offer throws PluginException.
            Assert.Throws<PluginException>(() => _core.ExecuteCustomCommand(new CustomCommand("ClearLongGOPClips", "")));
            _core.ExecuteCustomCommand(new CustomCommand("CancelClearVideoDisks", ""));
            // Enum names joined by spaces show the pending value went to Infrastructure and then
            // back to Unknown.
            Assert.Equal("Infrastructure Unknown", string.Join(" ", pending));
            Assert.False(_core.IsConfigurationModified());
        }

        [Fact]
        public void AdvancedViewWorksOnTheServerSession()
        {
            // Advanced view needs a server session, so offline it throws.
            Assert.Throws<PluginException>(() => _core.SwitchToAdvancedView());
            GoOnline();
            int width = 0;
            var basic = false;
            _core.SwitchedToAdvancedView += (sender, e) => width = e.Width;
            _core.SwitchedToBasicView += sender => basic = true;

            _core.SwitchToAdvancedView();

            Assert.NotNull(_core.ConfigurationServiceClientDataProxy.SessionID);
            Assert.Equal(new Uri("http://127.0.0.1/CfgWeb/CfgWeb.dll/TruckManager"), _core.ConfigurationServiceClientDataProxy.ConfigurationUri);
            Assert.True(_core.IsConfigurationModified());
            // The view event may arrive asynchronously, so the test polls for the width it
            // carries.
            WaitFor(() => width == 1000);

            _core.SwitchToBasicView();

            // Going back to basic view clears the session and the modified flag.
            Assert.Null(_core.ConfigurationServiceClientDataProxy.SessionID);
            Assert.False(_core.IsConfigurationModified());
            WaitFor(() => basic);
        }
    }
}
