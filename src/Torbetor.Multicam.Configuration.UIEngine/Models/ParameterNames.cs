/*
 * Maps configuration URI sub-paths to human-readable labels for the UI. The static constructor
 * creates the dictionary and then fills it, once, so every lookup sees the full set. Callers test
 * a path with Exists or fetch its label with GetName, which throws UIEngineException for unknown
 * paths. Lookups need an exact, case-sensitive string match, so a path with a trailing slash or
 * different casing is not found.
 */
using System;
using System.Collections.Generic;
using Torbetor.Multicam.Configuration.CoreLib.Net;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    class ParameterNames
    {
        private static Dictionary<string, string> _names;

        /// <summary>
        /// The class offers only static members, so this private constructor keeps it from being
        /// instantiated.
        /// </summary>
        private ParameterNames()
        {
        }

        static ParameterNames()
        {
            _names = new Dictionary<string, string>();
            Populate();
        }

        /// <summary>
        /// Keys must be unique, because a repeated path would make Add throw during type
        /// initialization and leave the class unusable. Labels may repeat, as the two GbE ports
        /// show.
        /// </summary>
        private static void Populate()
        {
            _names.Add("/channels/inputs/count", "Inputs");
            _names.Add("/channels/baseconfig", "Base config");
            _names.Add("/channels/inputs/slsmrec", "SLSM REC");
            _names.Add("/channels/outputs/count", "Outputs");

            _names.Add("/network/gbe/1/ipaddress", "IP address");
            _names.Add("/network/gbe/1/subnetmask", "Subnet mask");
            _names.Add("/network/gbe/1/defaultgateway", "Default gateway");

            _names.Add("/network/gbe/2/ipaddress", "IP address");
            _names.Add("/network/gbe/2/subnetmask", "Subnet mask");
            _names.Add("/network/gbe/2/defaultgateway", "Default gateway");

            _names.Add("/network/sdti/name", "Net name");
            _names.Add("/network/sdti/number", "Net number");
            _names.Add("/network/sdti/speed", "Speed");
            _names.Add("/network/sdti/type", "Type");

            _names.Add("/name", "Configuration name");
            _names.Add("/channels/3d", "3D");

            _names.Add("/video/resolution", "Resolution");
            _names.Add("/video/fieldrate", "Field rate");
            _names.Add("/video/codecs/intra/codec", "Codec");
            _names.Add("/video/codecs/intra/bitrate", "Bitrate (Mbps)");

            _names.Add("/channels/audio/tracksperchannel", "Number of tracks");

            // Per-channel keys are generated for indices 1 through the maximum count inclusive;
            // for i = 2 this adds "/channels/outputs/2/name" labelled "OUT2 PGM2".
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
            {
                _names.Add("/channels/outputs/" + i + "/name", "OUT" + i + " PGM" + i);
                _names.Add("/channels/outputs/" + i + "/controllers/main/controller", "Output " + i + " main controller");
                _names.Add("/channels/outputs/" + i + "/controllers/main/port", "Output " + i + " main controller port");
            }

            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
            {
                _names.Add("/channels/inputs/" + i + "/name", "IN" + i + " REC" + i);
                _names.Add("/channels/inputs/" + i + "/controllers/main/controller", "Input " + i + " main controller");
                _names.Add("/channels/inputs/" + i + "/controllers/main/port", "Input " + i + " main controller port");
            }

            for (int i = 1; i <= ConfigurationConstants.MaxRs422PortsCount; i++)
            {
                _names.Add("/channels/rs422/" + i, "Port #" + i);
            }
        }


        /// <summary>
        /// Checks Exists first, so a missing path raises UIEngineException with the path in its
        /// message rather than the dictionary's own KeyNotFoundException.
        /// </summary>
        public static string GetName(string uriSubPath)
        {
            if (!Exists(uriSubPath))
            {
                throw new UIEngineException("Name does not exist for: " + uriSubPath);
            }

            return _names[uriSubPath];
        }


        public static bool Exists(string uriSubPath)
        {
            if (!_names.ContainsKey(uriSubPath))
                return false;

            return true;
        }
    }
}
