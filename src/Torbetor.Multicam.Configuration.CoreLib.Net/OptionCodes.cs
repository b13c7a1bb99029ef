/*
 * Turns raw integer codes into a list of OptionCode values, logging and dropping any integer with
 * no matching enum member; order and duplicates are kept.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NLog;
using System;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public class OptionCodes
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private List<OptionCode> _codes;
        public ReadOnlyCollection<OptionCode> Codes 
        { 
            // AsReadOnly wraps the live list rather than copying it.
            get { return _codes.AsReadOnly(); }
        }

        public OptionCodes(IEnumerable<int> codes)
        {
            _codes = new List<OptionCode>();
            // A null codes sequence throws NullReferenceException here.
            foreach (int code in codes)
                AddCode(code);
        }

        private void AddCode(int code)
        {
            if (!Enum.IsDefined(typeof(OptionCode), code))
            {
                _logger.Error("Unable to convert code to OptionCode value !!! (value may be missing from OptionCode enum");
                return;
            }
            _codes.Add((OptionCode)code);
        }
    }
}
