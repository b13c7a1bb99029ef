/*
 * Maps configuration paths to the display names shown to users, using one static dictionary that
 * the static constructor fills and nothing changes afterwards. Populate adds fixed entries first,
 * then one group of indexed entries for each output, input and RS422 port, up to the counts in
 * ConfigurationConstants. Callers test a path with Exists and fetch its name with GetName. GetName
 * checks Exists first, so an unknown path raises a ConfigurationException instead of a
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    /// <summary>
    /// Static lookup from parameter path to the display name shown to users.
    /// </summary>
    public class ParameterNames
    {
        /// <summary>
        /// The private constructor stops instances from being created, since every member is
        /// static.
        /// </summary>
        private ParameterNames()
        {
        }
        
        /// <summary>
        /// The table is filled once, when the type is first used; Dictionary.Add throws on a
        /// duplicate path, which would fail type initialisation.
        /// </summary>
        static ParameterNames()
        {
            // The dictionary has to exist before Populate runs, because Populate adds straight
            // into it.
            _names = new Dictionary<string, string>();
            Populate();
        }

        private static void Populate()
        {
            // Keys must match exactly, so a path with a trailing slash, such as
            // "/channels/inputs/count/", finds no name.
            _names.Add("/channels/inputs/count", "Input count");
            _names.Add("/channels/baseconfig", "Base config");
            _names.Add("/channels/duallsm", "Dual LSM enabled");
            // "/channels/inputs/slsmrec" is a key of its own as well as the start of the four keys
            // after it; lookup never matches on a prefix, so each full path needs its own entry.
            _names.Add("/channels/inputs/slsmrec", "SLSM REC type");
            _names.Add("/channels/inputs/slsmrec/cameracount", "SLSM REC camera count");    
            _names.Add("/channels/inputs/slsmrec/speed", "SLSM REC speed");    
            _names.Add("/channels/inputs/slsmrec/parity", "SLSM REC parity");    
            _names.Add("/channels/inputs/slsmrec/on3gsdi", "SLSM REC On 3G-SDI");    
            _names.Add("/channels/outputs/count", "Output count");
            _names.Add("/network/gbe/1/ipaddress", "GBE Port 1 IP address");
            _names.Add("/network/gbe/1/subnetmask", "GBE Port 1 Subnet mask");
            _names.Add("/network/gbe/1/defaultgateway", "GBE Port 1 Default gateway");
            _names.Add("/network/gbe/2/ipaddress", "GBE Port 2 IP address");
            _names.Add("/network/gbe/2/subnetmask", "GBE Port 2 Subnet mask");
            _names.Add("/network/gbe/2/defaultgateway", "GBE Port 2 Default gateway");
            _names.Add("/network/sdti/name", "SDTI Net name"); 
            _names.Add("/network/sdti/number", "SDTI Net number"); 
            _names.Add("/network/sdti/speed", "SDTI Speed"); 
            _names.Add("/network/sdti/type", "SDTI Type"); 
            _names.Add("/name", "Configuration name"); 
            _names.Add("/channels/3d", "3D enabled"); 
            _names.Add("/channels/interface", "Interface");
            _names.Add("/video/resolution", "Resolution"); 
            _names.Add("/video/fieldrate", "Field rate"); 
            _names.Add("/video/codecs/intra/codec", "Intra Codec");   
            _names.Add("/video/codecs/intra/bitrate", "Intra Codec Bitrate");
            _names.Add("/channels/audio/tracksperchannel", "Number of audio tracks");
            _names.Add("/channels/rs422/remotecount", "Remote count");
            _names.Add("/video/codecs/proxy/enabled", "Proxy enabled");
            _names.Add("/network/gbe/connections/hires/count", "Reserved Hi-Res GBE connection count");
            _names.Add("/network/gbe/connections/lores/count", "Reserved Lo-Res GBE connection count");
            _names.Add("/network/gbe/connections/unreserved/count", "Unreserved GBE connection count");

            // Indexed entries start at 1; with a maximum of 6 this adds "/channels/outputs/1/name"
            // up to "/channels/outputs/6/name".
            for (int i = 1; i <= ConfigurationConstants.MaxOutputsCount; i++)
            {
                // For i = 2 this adds "/channels/outputs/2/name" with the name "Output 2 name"; a
                // maximum of zero or less adds no output entries.
                _names.Add("/channels/outputs/" + i + "/name", "Output " + i + " name");
                _names.Add("/channels/outputs/" + i + "/controllers/main/controller", "Output " + i + " main controller");
                _names.Add("/channels/outputs/" + i + "/controllers/main/port", "Output " + i + " main controller port");
            }

            // Numbered input paths share the "/channels/inputs/" prefix with the fixed "count" and
            // "slsmrec" keys, but a number segment never equals those words, so Add does not throw
            // on a duplicate.
            for (int i = 1; i <= ConfigurationConstants.MaxInputsCount; i++)
            {
                _names.Add("/channels/inputs/" + i + "/name", "Input " + i + " name");      
                _names.Add("/channels/inputs/" + i + "/controllers/main/controller", "Input " + i + " main controller");    
                _names.Add("/channels/inputs/" + i + "/controllers/main/port", "Input " + i + " main controller port");
            }

            // RS422 paths have no suffix, so "/channels/rs422/2" maps to "Protocol Port #2".
            for (int i = 1; i <= ConfigurationConstants.MaxRs422PortsCount; i++)
            {
                _names.Add("/channels/rs422/" + i, "Protocol Port #" + i);
            }
        }

        /// <summary>
        /// Throws for an unknown path; call Exists first when a missing name is acceptable.
        /// </summary>
        public static string GetName(string uriSubPath)
        {
            if(!Exists(uriSubPath))
            {
                throw new ConfigurationException("Name does not exist for: " + uriSubPath);
            }

            // The indexer cannot miss here, because Exists has just found the key and the table
            // does not change after the type is initialised.
            return _names[uriSubPath];
        }

        /// <summary>
        /// Lookup is case sensitive and a null path throws in ContainsKey.
        /// </summary>
        public static bool Exists(string uriSubPath)
        {
            if(!_names.ContainsKey(uriSubPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the static constructor assigns this, and only Populate adds to it.
        /// </summary>
        private static Dictionary<string, string> _names;
    }
}
