/*
 * Maps configuration parameter paths to the display labels shown for them. The table is static:
 * the static constructor fills it once, and it is read through Exists and GetLabel. The private
 * constructor prevents instances. Fixed entries are added one by one, and per-channel entries are
 * generated in loops up to the maximum counts in ConfigurationConstants.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using System;
using System.Collections.Generic;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    internal class ParameterLabels
    {
        private ParameterLabels()
        {
        }

        static ParameterLabels()
        {
            // Created before Populate runs, because Populate adds to it.
            _labels = new Dictionary<string, string>();
            Populate();
        }

        private static Dictionary<string, string> _labels;

        /// <summary>
        /// Keys must be unique. Dictionary.Add throws on a duplicate, which would make the static
        /// constructor fail, and every later use of the class would then throw
        /// TypeInitializationException.
        /// </summary>
        private static void Populate()
        {
            _labels.Add("/channels/inputs/count", "Inputs");
            _labels.Add("/channels/baseconfig", "Base config");
            _labels.Add("/channels/uhdformat", "UHD format");
            _labels.Add("/channels/duallsm", "Dual LSM mode");
            _labels.Add("/channels/inputs/slsmrec", "SLSM REC");
            _labels.Add("/channels/inputs/slsmrec/cameracount", "Number of cameras");
            _labels.Add("/channels/inputs/slsmrec/speed", "SLSM speed");
            _labels.Add("/channels/inputs/slsmrec/parity", "Parity");
            _labels.Add("/channels/inputs/slsmrec/on3gsdi", "On 3G-SDI");
            _labels.Add("/channels/outputs/count", "Outputs");
            // Both network interfaces share the same labels, so a label alone does not tell gbe/1
            // from gbe/2.
            _labels.Add("/network/gbe/1/ipaddress", "IP address");
            _labels.Add("/network/gbe/1/subnetmask", "Subnet mask");
            _labels.Add("/network/gbe/1/defaultgateway", "Default gateway");
            _labels.Add("/network/gbe/2/ipaddress", "IP address");
            _labels.Add("/network/gbe/2/subnetmask", "Subnet mask");
            _labels.Add("/network/gbe/2/defaultgateway", "Default gateway");
            _labels.Add("/network/sdti/name", "Net name");
            _labels.Add("/network/sdti/number", "Net number");
            _labels.Add("/network/sdti/speed", "Speed");
            _labels.Add("/network/sdti/type", "Type");

            _labels.Add("/name", "Configuration name");

            _labels.Add("/channels/3d", "3D");
            _labels.Add("/channels/interface", "Interface");
            _labels.Add("/video/resolution", "Resolution");
            _labels.Add("/video/fieldrate", "Field rate");
            _labels.Add("/video/genlockinput", "Genlock");
            _labels.Add("/video/codecs/intra/codec", "Codec");
            _labels.Add("/video/codecs/intra/bitrate", "Bitrate (Mbps)");

            _labels.Add("/channels/audio/tracksperchannel", "Number of tracks");

            // Output numbers start at 1. For example, i = 2 gives "/channels/outputs/2/name" →
            // "OUT2 PGM2", and the controller and port paths of that output get the same label.
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
            {
                _labels.Add("/channels/outputs/" + i + "/name", "OUT" + i + " PGM" + i);
                _labels.Add("/channels/outputs/" + i + "/controllers/main/controller", "OUT" + i + " PGM" + i);
                _labels.Add("/channels/outputs/" + i + "/controllers/main/port", "OUT" + i + " PGM" + i);
            }

            // Inputs follow the same pattern. For example, i = 3 gives "/channels/inputs/3/name" →
            // "IN3 REC3".
            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
            {
                _labels.Add("/channels/inputs/" + i + "/name", "IN" + i + " REC" + i);
                _labels.Add("/channels/inputs/" + i + "/controllers/main/controller", "IN" + i + " REC" + i);
                _labels.Add("/channels/inputs/" + i + "/controllers/main/port", "IN" + i + " REC" + i);
            }
            for (int i = 1; i <= ConfigurationConstants.MaxRs422PortsCount; i++)
            {
                // For example, i = 1 gives "/channels/rs422/1" → "Port #1".
                _labels.Add("/channels/rs422/" + i, "Port #" + i);
            }
        }

        /// <summary>
        /// The lookup is an exact, case-sensitive match on the full path. An unknown path throws
        /// UIEngineException naming that path, so callers that may pass unlabeled paths should call
        /// Exists first.
        /// </summary>
        public static string GetLabel(string uriSubPath)
        {
            if (!Exists(uriSubPath))
            {
                throw new UIEngineException("Label does not exist for: " + uriSubPath);
            }
            return _labels[uriSubPath];
        }

        public static bool Exists(string uriSubPath)
        {
            if (!_labels.ContainsKey(uriSubPath)) return false;

            return true;
        }
    }
}
