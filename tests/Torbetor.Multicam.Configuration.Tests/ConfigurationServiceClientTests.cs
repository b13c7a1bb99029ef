/*
 * Runs the configuration service client against a CfgWeb server started in-process on the loopback
 * address. Connect starts a server from command-line style options, then creates a client, and
 * stores both in fields so that Dispose can release them after every test. Each test then checks
 * what the client reports, raises or throws. Some effects of a commit or of a server change arrive
 * later through the client's polling, so WaitFor re-checks them for up to ten seconds. Tests that
 * stop the server themselves either null the field or replace it with a new server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using CfgWeb;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.Protocol;
using Xunit;

namespace Torbetor.Multicam.Configuration.Tests
{
    /// <summary>
    /// Runs the configuration service client against the CfgWeb stand-in on the loopback address.
    /// </summary>
    public class ConfigurationServiceClientTests : IDisposable
    {
        /// <summary>
        /// Set by Connect or StartServer. A test that disposes the server early nulls this field or
        /// overwrites it, so Dispose never acts on a stale server.
        /// </summary>
        private CfgWebServer _server;
        private IConfigurationServiceClient _client;
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts from a
        /// fresh local configuration, which is then committed or refreshed.
        /// </summary>
        private readonly IConfiguration _config = new ConfigurationFactory().CreateConfiguration();

        /// <summary>
        /// The server is started before the client is created. Both are kept in fields so Dispose
        /// releases them even when an assertion fails first.
        /// </summary>
        private IConfigurationServiceClient Connect(params string[] options)
        {
            _server = StartServer(options);
            _client = new ConfigurationServiceClientFactory().CreateConfigurationServiceClient(IPAddress.Loopback);
            return _client;
        }

        /// <summary>
        /// Options come in flag/value pairs such as "--version", "4.4.0". With no options the
        /// server uses its defaults: the tests expect it to report Mulsetup as running.
        /// </summary>
        internal static CfgWebServer StartServer(params string[] options)
        {
            var server = new CfgWebServer(CfgWebOptions.Parse(options));
            server.Start();
            return server;
        }

        /// <summary>
        /// Polls every 50 ms and stops after 10 s, about 200 tries. The final Assert turns a
        /// condition that never became true into a test failure instead of a silent return.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// The null-conditionals cover a test that failed before Connect, and one that nulled
        /// _server after stopping it.
        /// </summary>
        public void Dispose()
        {
            _client?.Dispose();
            _server?.Dispose();
            _config.Dispose();
        }

        [Fact]
        public void ServerInfosAndLineNames()
        {
            // The expectations trace each option: chassis "1" is reported as "XT2 4U", and line
            // "2" is both the selected line and the loaded line. The server offers 16
            // configuration lines.
            var client = Connect("--version", "4.4.0", "--serial", "SN42", "--chassis", "1", "--line", "2");

            var infos = client.GetXTServerInfos();

            Assert.Equal(new Version(4, 4, 0), infos.Version);
            Assert.Equal("SN42", infos.SerialNumber);
            Assert.Equal("XT2 4U", infos.Chassis);
            Assert.Equal(2, infos.SelectedConfigurationLine);
            Assert.Equal(2, client.LoadedConfigurationLine);
            Assert.Equal(XTServerApplicationState.Mulsetup, client.RunningApplication);
            Assert.Equal(16, client.GetConfigurationLineNames().Length);
        }

        [Theory]
        [InlineData("4.4.0")]
        [InlineData("4.5.0")]
        public void CommitThenRefreshReadsTheTargetedLine(string version)
        {
            var client = Connect("--version", version);
            _config.SetParameterValue("/name", "Line three");
            _config.SetParameterValue("/channels/inputs/count", 9);
            client.TargetedConfigurationLine = 3;

            // With false, a commit that would need a restart throws
            // ApplicationRestartRequiredException instead of restarting. The error test below
            // shows this.
            client.CommitConfiguration(_config, false);

            using (var read = new ConfigurationFactory().CreateConfiguration())
            {
                client.RefreshConfiguration(read);
                Assert.Equal("Line three", read.GetParameterValue<string>("/name"));
                Assert.Equal(9, read.GetParameterValue<int>("/channels/inputs/count"));
                // Values read by RefreshConfiguration become the reference, so right after the
                // read nothing counts as modified.
                Assert.False(read.IsModified());
            }
            Assert.Equal("Line three", client.GetConfigurationLineNames()[2]);
            Assert.Equal("", client.GetConfigurationLineNames()[3]);
            // The loaded line is expected to switch to 3 only some time after the commit, so the
            // test polls instead of asserting at once.
            WaitFor(() => client.LoadedConfigurationLine == 3);
        }

        [Fact]
        public void ReferenceRefreshMakesLocalValuesModified()
        {
            var client = Connect();
            _config.SetParameterValue("/channels/outputs/count", 5);
            client.CommitConfiguration(_config, false);

            using (var local = new ConfigurationFactory().CreateConfiguration())
            {
                // Only the reference is refreshed. The local value stays at its default of 2 while
                // the reference becomes the committed 5, so the parameter counts as modified.
                client.RefreshReferenceConfiguration(local);
                Assert.Equal(2, local.GetParameterValue<int>("/channels/outputs/count"));
                Assert.True(local.IsParameterModified<int>("/channels/outputs/count"));
            }
        }

        [Fact]
        public void OptionCodesAndHardwareComeFromTheServer()
        {
            // Option numbers 5 and 27 come back as CodecDnxhd and Uhdtv4k in that order. Chassis
            // "2" becomes ChassisType.Xl26u, and "--rs422" sets the port count.
            var client = Connect("--options", "5,27", "--chassis", "2", "--rs422", "4");

            Assert.Equal("CodecDnxhd Uhdtv4k", string.Join(" ", client.GetGrantedOptionCodes().Codes));

            var file = client.GetHardwareConfigurationFile();
            // Each call is expected to give a different file path.
            Assert.NotEqual(file, client.GetHardwareConfigurationFile());
            DeviceHardware.CreateHardware(file, client.GetSerializedHardware());
            // The file is deleted before InitializeHardware, so the test expects the hardware
            // written by CreateHardware to outlive the file.
            File.Delete(file);
            _config.InitializeHardware();
            Assert.Equal(ChassisType.Xl26u, _config.GetParameterValue<ChassisType>("/chassis"));
            Assert.Equal(4, _config.GetParameterValue<int>("/hardware/ports/rs422/count"));
        }

        [Fact]
        public void MulticamStartAndClearOperationChangeTheServerState()
        {
            var client = Connect();
            // Nullable, so "no event raised" stays distinguishable from any state the event could
            // report.
            XTServerApplicationState? changedTo = null;
            client.RunningApplicationChanged += (sender, e) => changedTo = e.NewRunningApplication;
            client.CommitConfiguration(_config, false);

            client.StartMulticam();
            Assert.Equal(XTServerApplicationState.Multicam, client.RunningApplication);
            Assert.Equal(XTServerApplicationState.Multicam, changedTo);

            // Another video format on the running line needs the record trains cleared, then a restart.
            _config.SetParameterValue("/video/fieldrate", VideoStandard.Ntsc);
            // While Multicam runs, the same changed commit is refused three ways. With false, a
            // restart is required. With true, the record trains must be cleared first. Once
            // ClearRecordTrains is chosen, the commit with true goes through.
            Assert.Throws<ApplicationRestartRequiredException>(() => client.CommitConfiguration(_config, false));
            Assert.Throws<ClearRecordTrainsRequiredException>(() => client.CommitConfiguration(_config, true));
            client.SetClearVideoDisksOperation(ClearVideoDisksOperation.ClearRecordTrains);
            client.CommitConfiguration(_config, true);

            client.SetClearVideoDisksOperation(ClearVideoDisksOperation.Infrastructure);
            // The values equal the last commit, yet the Infrastructure clear operation alone makes
            // a commit without restart fail. Setting Unknown lets the same values through.
            Assert.Throws<ApplicationRestartRequiredException>(() => client.CommitConfiguration(_config, false));
            client.SetClearVideoDisksOperation(ClearVideoDisksOperation.Unknown);
            client.CommitConfiguration(_config, false);
        }

        [Fact]
        public void ServerErrorsMapToTheirExceptions()
        {
            var client = Connect("--running", "Multicam");
            client.TargetedConfigurationLine = 17;
            Assert.Throws<InvalidConfigurationException>(() => client.CommitConfiguration(_config, false));

            client.TargetedConfigurationLine = 1;
            _config.SetParameterValue("/name", "Changed");
            Assert.Throws<ApplicationRestartRequiredException>(() => client.CommitConfiguration(_config, false));
            client.CommitConfiguration(_config, true);
            // After the restarting commit, the test expects Multicam to be running already, so
            // starting it again fails.
            Assert.Throws<ProcessStartedException>(() => client.StartMulticam());

            _server.Dispose();
            // Nulled so that Dispose does not dispose the stopped server a second time. With the
            // server gone, each operation maps the failure to its own exception type.
            _server = null;
            Assert.Throws<UnableToRetrieveXTServerDataException>(() => client.GetConfigurationLineNames());
            Assert.Throws<UnableToCommitConfigurationException>(() => client.CommitConfiguration(_config, false));
            Assert.Throws<UnableToRetrieveConfigurationException>(() => client.RefreshConfiguration(_config));
        }

        [Fact]
        public void ApplyIsRefusedWhileMulbootRunsOrTheConfigurationIsLocked()
        {
            var client = Connect("--running", "Mulboot");
            Assert.Throws<UnableToApplyConfigurationWhileMulbootIsRunningException>(() => client.CommitConfiguration(_config, true));
            client.Dispose();
            // Both are released by hand because Connect overwrites the fields, and Dispose would
            // only see the second pair.
            _server.Dispose();

            client = Connect("--locked");
            var locked = false;
            // The event argument is a bool. The refused commit on a locked server must both throw
            // ProtocolException and report the lock as true.
            client.ConfigurationLockedChanged += (sender, e) => locked = e;
            Assert.Throws<ProtocolException>(() => client.CommitConfiguration(_config, false));
            Assert.True(locked);
        }

        [Fact]
        public void AdvancedModeWorksOnTheSessionCache()
        {
            var client = Connect("--version", "4.5.0");
            // Advanced mode is tested on version 4.5.0 and must yield a session ID.
            // SwitchToBasicMode at the end is expected to clear it.
            client.SwitchToAdvancedMode(_config);
            Assert.NotNull(client.SessionID);

            _config.SetParameterValue("/channels/inputs/count", 11);
            client.CommitLocalConfigurationToCache(_config);
            using (var read = new ConfigurationFactory().CreateConfiguration())
            {
                client.RefreshWorkConfigurationFromCache(read);
                Assert.Equal(11, read.GetParameterValue<int>("/channels/inputs/count"));
                // Unlike RefreshConfiguration, reading the work configuration from the cache
                // leaves the values counted as modified.
                Assert.True(read.IsModified());
            }

            // A commit takes what the cache holds over the local values.
            _config.SetParameterValue("/channels/inputs/count", 10);
            client.CommitConfiguration(_config, false);
            using (var read = new ConfigurationFactory().CreateConfiguration())
            {
                client.RefreshConfiguration(read);
                Assert.Equal(11, read.GetParameterValue<int>("/channels/inputs/count"));
            }

            client.SwitchToBasicMode(_config);
            Assert.Null(client.SessionID);
        }

        [Fact]
        public void PollReportsServerChangesAndConnectionLoss()
        {
            // The first state reported is NoApplicationRunning, because no application runs at
            // start.
            var client = Connect("--running", "None");
            var changes = "";
            bool down = false, up = false;
            client.RunningApplicationChanged += (sender, e) => changes += e.NewRunningApplication + " ";
            client.ConnectionStatus.ConnectionDown += () => down = true;
            client.ConnectionStatus.ConnectionUp += () => up = true;
            client.CommitConfiguration(_config, false);

            // A second client changes the server state, so only polling can make the first client
            // notice Multicam. The second client is disposed right after the start.
            using (var other = new ConfigurationServiceClientFactory().CreateConfigurationServiceClient(IPAddress.Loopback))
            {
                other.StartMulticam();
            }
            // The first state read is reported, once, even when no application runs.
            WaitFor(() => changes.EndsWith("Multicam "));
            // Exact equality proves that Multicam was reported once and that nothing else came
            // between the two states.
            Assert.Equal("NoApplicationRunning Multicam ", changes);

            _server.Dispose();
            WaitFor(() => down);
            // A new default server reports Mulsetup. The client must notice it is reachable again
            // and then pick up the changed state.
            _server = StartServer();
            WaitFor(() => up);
            WaitFor(() => changes.EndsWith("Mulsetup "));
        }
    }
}
