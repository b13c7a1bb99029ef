/*
 * Carries the outcome of a configuration check: a validity flag, a message and the IDs of invalid
 * parameters. Instances are built only inside the library, either empty or from a native return
 * value whose string payload is a JSON list of parameter IDs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    public class CheckConfigurationResult
    {
        public bool IsValid { get; private set; }
        public string Message { get; private set; }
        public List<string> InvalidParameters { get; private set; }

        /// <summary>
        /// Starts with an empty list, so a Contains lookup works before any check has run.
        /// </summary>
        internal CheckConfigurationResult()
        {
            InvalidParameters = new List<string>();
        }

        internal CheckConfigurationResult(bool valid, string message, List<string> invalidParameters)
        {
            IsValid = valid;
            Message = message;
            InvalidParameters = invalidParameters;
        }

        internal static CheckConfigurationResult CreateFromNativeReturnValue(NativeReturnValue<string> result)
        {
            var invalidParameters = new List<string>();
            // A null payload skips deserialization and keeps the empty list.
            if (result.ReturnValue != null)
            {
                invalidParameters = JsonConvert.DeserializeObject<List<string>>(result.ReturnValue);
            }

            // The native call's success flag becomes IsValid and its exception message becomes
            // Message.
            return new CheckConfigurationResult
            {
                IsValid = result.IsSuccessful, 
                Message = result.ExceptionMessage,
                InvalidParameters = invalidParameters
            };
        }
    }
}
