using System;
using System.Collections.Generic;
using System.Linq;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public class ConfigurationCheckedEventArgs:EventArgs
    {
        public bool IsValid { get; private set; }
        
        public string FirstInvalidParameter { get; private set; }

        public List<string> InvalidParameters { get; private set; }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// FirstInvalidParameter is the first entry of the list, or null when the list is empty or null.
        /// </summary>
        public ConfigurationCheckedEventArgs(bool isValid, string errorMessage, List<string> invalidParameters)
        {
            IsValid = isValid;
            ErrorMessage = errorMessage;
            // The list is stored as given, not copied, and may be null.
            InvalidParameters = invalidParameters;
            FirstInvalidParameter = invalidParameters?.FirstOrDefault();
        }
    }
}
