/*
 * Declares the P/Invoke entry points of ConfigurationCoreLib.ExtC.dll that
 * ConfigurationCoreLibCaller wraps. Every function returns a string, which the caller reads as a
 * JSON status object. Strings are marshaled as ANSI (LPStr) in both directions, configurations are
 * identified by a 64-bit token and integers are passed as 32-bit values. The DLL is loaded on the
 * first call, so a missing file or export shows up as DllNotFoundException or
 * EntryPointNotFoundException at call time, which NativeCallExecutor turns into
 * ConfigurationException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    internal class NativeMethods
    {
        /// <summary>
        /// Resolved by the platform's DLL search when the first import is called, so a wrong name
        /// fails only at that point.
        /// </summary>
        private const string _nativeDllName = "ConfigurationCoreLib.ExtC.dll";

        /// <summary>
        /// The private constructor makes this a holder of static imports that cannot be
        /// instantiated.
        /// </summary>
        private NativeMethods()
        {
        }

        /// <summary>
        /// For a string return the interop marshaler copies the returned char pointer into a
        /// managed string and then frees the native buffer with CoTaskMemFree, so the native side
        /// must allocate returned text with that allocator.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint="GetConfigVersion")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String GetConfigVersion();

        [DllImport(_nativeDllName, EntryPoint = "CreateConfiguration")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String CreateConfiguration();

        [DllImport(_nativeDllName, EntryPoint = "DeleteConfiguration")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String DeleteConfiguration(Int64 token);

        /// <summary>
        /// Takes a file name and serialized hardware text but no token.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "CreateHardware")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String CreateHardware([MarshalAs(UnmanagedType.LPStr)] String filename,
            [MarshalAs(UnmanagedType.LPStr)] String serializedHardware);

        [DllImport(_nativeDllName, EntryPoint = "InitializeHardware")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String InitializeHardware(Int64 token);

        [DllImport(_nativeDllName, EntryPoint = "LoadConfiguration")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String LoadConfiguration(Int64 token, 
            [MarshalAs(UnmanagedType.LPStr)] String filename);

        [DllImport(_nativeDllName, EntryPoint = "LoadWorkflowConfiguration")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String LoadWorkflowConfiguration(Int64 token,
            [MarshalAs(UnmanagedType.LPStr)] String filename); 

        /// <summary>
        /// The file name goes over as ANSI, so a path with characters outside the current code page
        /// may not reach the native side intact.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "SaveConfiguration")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SaveConfiguration(Int64 token,
            [MarshalAs(UnmanagedType.LPStr)] String filename);

        [DllImport(_nativeDllName, EntryPoint = "SerializeConfigToJson")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SerializeConfigToJson(Int64 token);

        /// <summary>
        /// length is the managed character count that the caller supplies alongside the text.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "DeserializeConfigFromJson")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String DeserializeConfigFromJson(Int64 token, 
            [MarshalAs(UnmanagedType.LPStr)] String serializedConfig,
            Int32 length);
        
        [DllImport(_nativeDllName, EntryPoint = "SerializeUserParametersToHttpParameters")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SerializeUserParametersToHttpParameters(Int64 token);

        /// <summary>
        /// Has the same shape as DeserializeConfigFromJson, with an extra categories integer.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "DeserializeWorkflowConfigurationFromJson")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String DeserializeWorkflowConfigurationFromJson(Int64 token, 
            [MarshalAs(UnmanagedType.LPStr)] String serializedConfig,
            Int32 length, Int32 categories);

        [DllImport(_nativeDllName, EntryPoint = "CopyConfiguration")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String CopyConfiguration(Int64 fromToken, Int64 toToken);

        /// <summary>
        /// Being static with two Int64 parameters, this is an overload beside object.Equals, and
        /// calls with two longs as NativeMethods.Equals bind to it.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "Equals")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String Equals(Int64 token1, Int64 token2);

        [DllImport(_nativeDllName, EntryPoint = "GetIntegerParameterValue")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String GetIntegerParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID);

        [DllImport(_nativeDllName, EntryPoint = "GetBooleanParameterValue")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String GetBooleanParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID);

        [DllImport(_nativeDllName, EntryPoint = "GetStringParameterValue")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String GetStringParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID);

        /// <summary>
        /// Boolean uses the default interop marshaling, a 4-byte Win32 BOOL where any nonzero value
        /// is true.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "SetBooleanParameterValue")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SetBooleanParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID, Boolean value);

        [DllImport(_nativeDllName, EntryPoint = "SetIntegerParameterValue")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SetIntegerParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID, Int32 value);

        /// <summary>
        /// All three arguments after the token are ANSI strings; ConfigurationCoreLibCaller
        /// replaces non-ASCII characters in the value with '?' before calling.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "SetStringParameterValue")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String SetStringParameterValue(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID, [MarshalAs(UnmanagedType.LPStr)] String value);

        [DllImport(_nativeDllName, EntryPoint = "GetParameterMetadata")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String GetParameterMetadata(Int64 token, [MarshalAs(UnmanagedType.LPStr)] String parameterID);

        /// <summary>
        /// Called through ExecuteWithoutThrowing, so a nonzero status in its reply does not raise
        /// an exception.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "CheckConfiguration")]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern String CheckConfiguration(Int64 token);

        /// <summary>
        /// Unlike the others, the option-code imports have no return MarshalAs attribute, so their
        /// string return uses the default marshaling for the declaration's CharSet, which is ANSI
        /// when none is set.
        /// </summary>
        [DllImport(_nativeDllName, EntryPoint = "CreateEmptyOptionCodes")]
        internal static extern String CreateEmptyOptionCodes();

        [DllImport(_nativeDllName, EntryPoint = "AddOptionCode")]
        internal static extern String AddOptionCode(Int32 code);

        [DllImport(_nativeDllName, EntryPoint = "CommitAuthorizations")]
        internal static extern String CommitAuthorizations();
    }
}
