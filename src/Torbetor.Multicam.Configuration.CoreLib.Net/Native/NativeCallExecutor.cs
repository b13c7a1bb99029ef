using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    /// <summary>
    /// Every native entry point returns a JSON string that holds a status, optional exception
    /// details and, for some calls, a value. This class runs a call, logs its outcome and maps
    /// failures onto ConfigurationException types.
    /// </summary>
    internal class NativeCallExecutor
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private const string _unableToLoadDll = "Unable to load native DLL";
        private const string _missingEntryPoint = "Missing entry point in native DLL";

        /// <summary>
        /// memberName is filled in by the compiler with the calling method's name, so log lines
        /// show which wrapper made the call. The default applies only when it is called with no
        /// caller info.
        /// </summary>
        public static T Execute<T>(Func<string> action, string parameterID = "", [CallerMemberName]string memberName = "Unknown Caller") where T : NativeCallResult
        {
            try
            {
                // The P/Invoke binding is only resolved when the lambda runs, so load and entry
                // point failures surface here. They are logged as fatal and wrapped with the
                // original as inner exception.
                return ExecuteImpl<T>(action, parameterID, memberName);
            }
            catch (DllNotFoundException e)
            {
                _logger.Fatal($"{memberName} DllNotFoundException: {e.ToString()}");
                throw new ConfigurationException(_unableToLoadDll, e);
            }
            catch (EntryPointNotFoundException e)
            {
                _logger.Fatal($"{memberName} EntryPointNotFoundException: {e.ToString()}");
                throw new ConfigurationException(_missingEntryPoint, e);
            }
        }

        private static T ExecuteImpl<T>(Func<string> action, string parameterID, string memberName) where T : NativeCallResult
        {
            string jsonReturnValue = action();
            // If the native side returns null or empty JSON, DeserializeObject yields null, and
            // HandleCallResult then dereferences it.
            T callResult = JsonConvert.DeserializeObject<T>(jsonReturnValue);
            HandleCallResult(callResult, parameterID, memberName);
            return callResult;
        }

        private static void HandleCallResult(NativeCallResult callResult, string parameterID, string memberName)
        {
            // A status of zero means success. Any other value is a failure, whatever ExceptionType
            // holds.
            if (callResult.CallStatus == 0)
            {
                _logger.Info($"{memberName}: {callResult.ToString()}");
                return;
            }

            string failureMessage = $"{memberName} call failure: {callResult.ToString()} - ParameterId: {parameterID}";
            _logger.Error(failureMessage);
            // These strings must match the native exception names exactly, including the "Unkown"
            // spelling, or the failure falls through to the generic ConfigurationException.
            switch (callResult.ExceptionType)
            {
                case "UnkownParameterException":
                    throw new UnkownParameterException {Parameter = parameterID};
                case "InvalidParameterTypeException":
                    throw new InvalidParameterTypeException {Parameter = parameterID};
                case "InvalidConfigurationException":
                    // Only this case passes on the native message; the parameter exceptions carry
                    // just the id.
                    throw new InvalidConfigurationException(callResult.ExceptionMessage);
            }
            throw new ConfigurationException(failureMessage);
        }

        /// <summary>
        /// This method MUST be called ONLY BY CheckConfiguration Method.
        /// The main difference between Execute and ExecuteWithoutThrowing is
        /// the "try/catch" related to native call, inner object Serialization and Native Exceptions.
        /// This method is dedicated for CheckConfiguration Method
        /// cause here we are only interested in CfgLib code
        /// (CfgLib code can be 0 or not 0 with an explicit return code)
        /// independently of internal CfgLib behavior or exception
        /// so, we bypass theses internal exceptions because
        /// they are mentionned in explicit returncode
        /// and we don't need to triggers event for them.
        /// </summary>
        public static T ExecuteWithoutThrowing<T>(Func<string> action, string parameterID = "", [CallerMemberName]string memberName = "Unknown Caller") where T : NativeCallResult
        {
            try
            {
                string jsonReturnValue = action();
                T callResult = JsonConvert.DeserializeObject<T>(jsonReturnValue);
                HandleCallResultWithoutThrowing(callResult, memberName);
                return callResult;
            }
            catch (DllNotFoundException e)
            {
                _logger.Fatal($"{memberName} DllNotFoundException: {e.ToString()}");
                throw new ConfigurationException(_unableToLoadDll, e);
            }
            catch (EntryPointNotFoundException e)
            {
                _logger.Fatal($"{memberName} EntryPointNotFoundException: {e.ToString()}");
                throw new ConfigurationException(_missingEntryPoint, e);
            }
        }

        private static void HandleCallResultWithoutThrowing(NativeCallResult callResult, string memberName)
        {
                // This only logs. The status is never inspected, so the caller must read
                // CallStatus itself.
                _logger.Info($"{memberName}: {callResult.ToString()}");
        }
    }
}
