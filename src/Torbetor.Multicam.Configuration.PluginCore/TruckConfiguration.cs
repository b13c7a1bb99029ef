/*
 * Wraps a string-keyed dictionary of configuration values; the setter is private, so only the
 * constructor assigns it.
 */
using System;
using System.Collections.Generic;

namespace Torbetor.Multicam.Configuration.PluginCore
{
    public class TruckConfiguration
    {
        public TruckConfiguration(Dictionary<String, String> configuration)
        {
            this.Configuration = configuration;
        }

        public Dictionary<String, String> Configuration { get; private set; }
    }
}
