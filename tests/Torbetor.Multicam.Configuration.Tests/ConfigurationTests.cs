/*
 * Exercises the configuration object without a server. It covers typed reads and writes by path
 * IDs, metadata, refused values, modification tracking against a reference copy, JSON and file
 * round trips, loads filtered by category, hardware and option codes. Each test instance owns a
 * fresh configuration and a unique temporary folder. The constructor creates the folder and
 * Dispose deletes it with its contents. The option-code test grants codes and revokes them again
 * in a finally block, so a failing assertion still leaves no codes granted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torbetor.Multicam.Configuration.CoreLib.Net;
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;
using Xunit;

namespace Torbetor.Multicam.Configuration.Tests
{
    public class ConfigurationTests : IDisposable
    {
        private readonly IConfiguration _config = new ConfigurationFactory().CreateConfiguration();
        /// <summary>
        /// A new GUID per instance gives each test a folder that no other test or run uses.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ConfigurationTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _config.Dispose();
            // The recursive delete also removes the files that tests saved into the folder.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SetValuesAreReadBackByType()
        {
            _config.SetParameterValue("/channels/inputs/count", 8);
            _config.SetParameterValue("/name", "Truck A");
            _config.SetParameterValue("/channels/duallsm", true);
            _config.SetParameterValue("/video/fieldrate", VideoStandard.Ntsc);

            Assert.Equal(8, _config.GetParameterValue<int>("/channels/inputs/count"));
            Assert.Equal("Truck A", _config.GetParameterValue<string>("/name"));
            Assert.True(_config.GetParameterValue<bool>("/channels/duallsm"));
            Assert.Equal(VideoStandard.Ntsc, _config.GetParameterValue<VideoStandard>("/video/fieldrate"));
            // Ntsc is stored as an enum, but its display text is "59.94 Hz".
            Assert.Equal("59.94 Hz", _config.GetEnumParameterValueText("/video/fieldrate"));
        }

        [Fact]
        public void MetadataBecomesTypedParameters()
        {
            // Enum parameters come back as Parameter<Enum>, not as Parameter<VideoMode>. The
            // metadata names the concrete type and pairs each allowed value with its display text.
            // The default resolution is 1080i.
            var resolution = Assert.IsType<Parameter<Enum>>(_config.GetParameterMetadata("/video/resolution"));
            var enumMetadata = Assert.IsType<EnumParameterMetadata>(resolution.Metadata);
            Assert.Equal(typeof(VideoMode), enumMetadata.EnumType);
            Assert.Equal(VideoMode._1080i, resolution.Value);
            Assert.Contains(enumMetadata.AllowedValues, x => x.Value.Equals(VideoMode._720p) && x.Display == "720p");

            var inputs = Assert.IsType<Parameter<int>>(_config.GetParameterMetadata("/channels/inputs/count"));
            var intMetadata = Assert.IsType<IntegerParameterMetadata>(inputs.Metadata);
            // The inputs count must lie from 0 to 12, so the value 40 in the later tests is out of
            // range.
            Assert.Equal(new[] { 0, 12 }, new[] { intMetadata.Min, intMetadata.Max });

            var name = Assert.IsType<Parameter<string>>(_config.GetParameterMetadata("/name"));
            // With a maximum length of 32, the 33-character name in the next test is refused.
            Assert.Equal(32, Assert.IsType<StringParameterMetadata>(name.Metadata).MaxLength);

            // The IP address is held as an int parameter and is flagged as infrastructure.
            var ip = Assert.IsType<Parameter<int>>(_config.GetParameterMetadata("/network/gbe/1/ipaddress"));
            Assert.True(ip.Metadata.IsInfrastructure);
            Assert.IsType<Parameter<bool>>(_config.GetParameterMetadata("/channels/duallsm"));
        }

        [Fact]
        public void RefusedValueNotifiesThenThrows()
        {
            var updates = new List<string>();
            _config.ParameterChanged += (sender, e) => updates.Add(e.UpdatedParameter);

            Assert.Throws<InvalidConfigurationException>(() => _config.SetParameterValue("/channels/inputs/count", 40));
            Assert.Throws<InvalidConfigurationException>(() => _config.SetParameterValue("/name", new string('x', 33)));

            // ParameterChanged fires for each refused value before the exception, in call order.
            // The stored count keeps its default of 6.
            Assert.Equal(new[] { "/channels/inputs/count", "/name" }, updates);
            Assert.Equal(6, _config.GetParameterValue<int>("/channels/inputs/count"));
        }

        [Fact]
        public void UnknownIdAndWrongTypeAreMapped()
        {
            Assert.Throws<UnkownParameterException>(() => _config.GetParameterValue<int>("/no/such/parameter"));
            var wrongType = Assert.Throws<InvalidParameterTypeException>(() => _config.GetParameterValue<int>("/name"));
            // Type reports the type that was asked for, int, not the string type the parameter
            // holds.
            Assert.Equal(typeof(int), wrongType.Type);
            Assert.Throws<InvalidParameterTypeException>(() => _config.SetParameterValue("/name", 3));
            Assert.Throws<InvalidParameterTypeException>(() => _config.GetEnumParameterValueText("/name"));
        }

        [Fact]
        public void ModificationsAreMeasuredAgainstTheReference()
        {
            Assert.False(_config.IsModified());
            _config.SetParameterValue("/channels/outputs/count", 4);
            Assert.True(_config.IsModified());
            Assert.True(_config.IsParameterModified<int>("/channels/outputs/count"));
            Assert.False(_config.IsParameterModified<string>("/name"));

            // Resetting copies the reference value back, so nothing counts as modified afterwards.
            _config.ResetParameterFromReference("/channels/outputs/count");
            Assert.False(_config.IsModified());

            _config.SetParameterValue("/video/resolution", VideoMode._720p);
            _config.ResetParameterFromReference("/video/resolution");
            Assert.Equal(VideoMode._1080i, _config.GetParameterValue<VideoMode>("/video/resolution"));

            // ResetFromJson sets both the value and the reference, to 5 and 5, so nothing is
            // modified. ResetReferenceFromJson then moves only the reference, to 3, which makes
            // the value of 5 modified.
            _config.ResetFromJson("{\"Values\":{\"/channels/outputs/count\":5}}");
            Assert.False(_config.IsModified());
            Assert.Equal(5, _config.GetParameterValue<int>("/channels/outputs/count"));

            _config.ResetReferenceFromJson("{\"Values\":{\"/channels/outputs/count\":3}}");
            Assert.True(_config.IsParameterModified<int>("/channels/outputs/count"));
        }

        [Fact]
        public void CheckNamesInvalidParameters()
        {
            ConfigurationCheckedEventArgs checkedArgs = null;
            _config.ConfigurationChecked += (sender, e) => checkedArgs = e;
            Assert.True(_config.CheckConfiguration().IsValid);

            // Unlike SetParameterValue, deserializing does not throw on the out-of-range "40". The
            // numeric string is taken as 40 and is only flagged by CheckConfiguration. The unknown
            // ID is not listed among the invalid parameters.
            _config.DeserializeFromJson("{\"Values\":{\"/channels/inputs/count\":\"40\",\"/unknown\":1}}");
            var result = _config.CheckConfiguration();

            Assert.False(result.IsValid);
            Assert.Equal(new[] { "/channels/inputs/count" }, result.InvalidParameters);
            Assert.Contains("/channels/inputs/count", result.Message);
            // The ConfigurationChecked event carries the same verdict as the returned result.
            Assert.False(checkedArgs.IsValid);
            Assert.True(_config.IsParameterInvalidated("/channels/inputs/count"));
            Assert.False(_config.IsParameterInvalidated("/name"));
        }

        [Fact]
        public void SerializedConfigurationRoundTrips()
        {
            _config.SetParameterValue("/name", "Round trip");
            _config.SetParameterValue("/channels/3d", true);
            using (var copy = new ConfigurationFactory().CreateConfiguration())
            {
                copy.DeserializeFromJson(_config.SerializeToJson());
                Assert.Equal("Round trip", copy.GetParameterValue<string>("/name"));
                Assert.True(copy.GetParameterValue<bool>("/channels/3d"));
                // Serialization is expected to be stable: the copy serializes to exactly the same
                // text.
                Assert.Equal(_config.SerializeToJson(), copy.SerializeToJson());
            }

            Assert.Throws<ConfigurationException>(() => _config.DeserializeFromJson("not json"));
            // A numeric string is accepted, but "many" cannot be read as an int, so the whole load
            // fails.
            Assert.Throws<ConfigurationException>(() => _config.DeserializeFromJson("{\"Values\":{\"/channels/inputs/count\":\"many\"}}"));
        }

        [Fact]
        public void LoadTakesInfrastructureAndWorkflowLoadKeepsIt()
        {
            var file = Path.Combine(_folder, "saved.cfg");
            _config.SetParameterValue("/channels/inputs/count", 10);
            _config.SetParameterValue("/network/sdti/number", 7);
            _config.SaveConfiguration(file);

            using (var loaded = new ConfigurationFactory().CreateConfiguration())
            {
                loaded.LoadConfiguration(file);
                Assert.Equal(10, loaded.GetParameterValue<int>("/channels/inputs/count"));
                Assert.Equal(7, loaded.GetParameterValue<int>("/network/sdti/number"));
                // Loaded values are not taken as the reference, so a loaded configuration counts
                // as modified.
                Assert.True(loaded.IsModified());
            }
            using (var workflow = new ConfigurationFactory().CreateConfiguration())
            {
                workflow.LoadWorkflowConfiguration(file);
                Assert.Equal(10, workflow.GetParameterValue<int>("/channels/inputs/count"));
                // A workflow load takes the channel count but keeps the default of 1 for
                // /network/sdti/number, a value the test treats as infrastructure.
                Assert.Equal(1, workflow.GetParameterValue<int>("/network/sdti/number"));
            }

            Assert.Throws<ConfigurationException>(() => _config.LoadConfiguration(Path.Combine(_folder, "missing.cfg")));
        }

        [Fact]
        public void WorkflowDeserializationTakesOnlyTheGivenCategories()
        {
            var json = "{\"Values\":{\"/channels/inputs/count\":9,\"/video/codecs/intra/bitrate\":200,\"/network/sdti/speed\":2,\"/network/sdti/number\":9}}";
            // Category names that match no category are dropped, so "Unknown" leaves only Channels
            // | Network, which the test checks below.
            var flags = _config.BuildCategoryFlags(new[] { "Channels", "Network", "Unknown" });

            _config.DeserializeWorkflowConfigurationFromJson(json, flags);

            Assert.Equal(ParameterCategories.ParameterCategory.Channels | ParameterCategories.ParameterCategory.Network, flags);
            Assert.Equal(9, _config.GetParameterValue<int>("/channels/inputs/count"));
            // The stored 2 becomes NetType.NoRelay2970, since Network was one of the given
            // categories. The bitrate stays at its default of 100 because its category was not
            // given.
            Assert.Equal(NetType.NoRelay2970, _config.GetParameterValue<NetType>("/network/sdti/speed"));
            Assert.Equal(100, _config.GetParameterValue<int>("/video/codecs/intra/bitrate"));
            // The value keeps its default of 1 even though Network was given, as infrastructure
            // values are not taken.
            Assert.Equal(1, _config.GetParameterValue<int>("/network/sdti/number"));
            Assert.Contains("Operation", _config.GetParameterCategories());
        }

        [Fact]
        public void HardwareIsPutIntoTheConfiguration()
        {
            var file = Path.Combine(_folder, "hardware.lin");
            // Chassis 1 becomes ChassisType.Xt24u, and the string "2" is read as the count 2.
            // Hardware values do not count as modifications, and the chassis cannot be set to
            // another type afterwards.
            DeviceHardware.CreateHardware(file, "{\"/chassis\":1,\"/hardware/ports/rs422/count\":\"2\"}");
            _config.InitializeHardware();

            Assert.Equal(ChassisType.Xt24u, _config.GetParameterValue<ChassisType>("/chassis"));
            Assert.Equal(2, _config.GetParameterValue<int>("/hardware/ports/rs422/count"));
            Assert.False(_config.IsModified());
            Assert.Throws<InvalidConfigurationException>(() => _config.SetParameterValue("/chassis", ChassisType.Xt36u));
            Assert.Throws<ConfigurationException>(() => DeviceHardware.CreateHardware(Path.Combine(_folder, "none.lin"), ""));
        }

        [Fact]
        public void OptionCodesGateEnumValues()
        {
            try
            {
                _config.InitializeOptionCodes(new OptionCode[0]);
                // With no codes granted, the DNxHD codec choice is refused.
                Assert.Throws<InvalidConfigurationException>(() => _config.SetParameterValue("/video/codecs/intra/codec", VideoCodecChoice.AvidDnxhd));

                // The list also contains 999, a number with no known option. The test still
                // expects DNxHD to be granted.
                _config.InitializeOptionCodes(new OptionCodes(new[] { (int)OptionCode.CodecDnxhd, 999 }).Codes);
                _config.SetParameterValue("/video/codecs/intra/codec", VideoCodecChoice.AvidDnxhd);
                Assert.Equal("Avid DNxHD", _config.GetEnumParameterValueText("/video/codecs/intra/codec"));

                _config.InitializeOptionCodes(new OptionCode[0]);
                // Revoking the code after the value was stored makes that value invalid. Reading
                // its text throws, and CheckConfiguration lists the parameter.
                Assert.Throws<InvalidConfigurationException>(() => _config.GetEnumParameterValueText("/video/codecs/intra/codec"));
                Assert.Contains("/video/codecs/intra/codec", _config.CheckConfiguration().InvalidParameters);
            }
            finally
            {
                _config.InitializeOptionCodes(new OptionCode[0]);
            }
        }

        [Fact]
        public void VersionHasFourParts()
        {
            // Version equality compares all four parts. new Version(4, 5, 0) has a revision of -1,
            // so it would not equal a four-part 4.5.0.0.
            Assert.Equal(new Version(4, 5, 0, 0), _config.GetVersion());
        }
    }
}
