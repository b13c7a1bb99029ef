// Stand-in for the host program's plug-in API: exceptions, events and the small types plug-ins exchange with the host.
using System;
using System.Collections.Generic;

namespace Truck.Configuration.IPlugin
{
    [Serializable]
    public class PluginException : Exception
    {
        public PluginException(string message) : base(message) { }
    }

    [Serializable]
    public class InvalidConfigurationException : PluginException
    {
        public InvalidConfigurationException(string message) : base(message) { }

        public int ErrorCode { get; set; }
    }

    [Serializable]
    public class ApplicationRestartRequiredException : PluginException
    {
        public ApplicationRestartRequiredException() : base("An application restart is required.") { }
        public ApplicationRestartRequiredException(string message) : base(message) { }
    }

    [Serializable]
    public class UnableToApplyConfigurationToProductException : PluginException
    {
        public UnableToApplyConfigurationToProductException(string message) : base(message) { }
    }

    [Serializable]
    public class ProductOperationFailureException : PluginException
    {
        public ProductOperationFailureException(string message) : base(message) { }
    }

    [Serializable]
    public class UnableToRetrieveConfigurationException : PluginException
    {
        public UnableToRetrieveConfigurationException(string message) : base(message) { }
    }

    [Serializable]
    public class InvalidParameterException : PluginException
    {
        public InvalidParameterException(string message) : base(message) { }
    }

    [Serializable]
    public class UnrecognizedConfigurationException : PluginException
    {
        public UnrecognizedConfigurationException(string message) : base(message) { }
    }

    /// <summary>
    /// A command the plug-in offers in the host's menus.
    /// </summary>
    public class CustomCommand
    {
        public CustomCommand(string command, string text)
        {
            Command = command;
            Text = text;
        }

        public string Command { get; private set; }
        public string Text { get; private set; }
    }

    public class ConfigurationApplyProgressState
    {
        public ConfigurationApplyProgressState(int percentage, string state)
        {
            Percentage = percentage;
            State = state;
        }

        public int Percentage { get; private set; }
        public string State { get; private set; }
    }

    /// <summary>
    /// The first-level values chosen in the host, keyed by field name.
    /// </summary>
    public class FirstLevelConfiguration
    {
        public Dictionary<string, string> Configuration { get; set; }
    }

    public interface ITruckSetupGateway
    {
        /// <summary>
        /// The truck setup as XML.
        /// </summary>
        string GetSetup();
    }
}

namespace Truck.Configuration.IPlugin.InterProductRules
{
    public class RequiredValue
    {
    }
}

namespace Truck.Configuration.Plugin.Events
{
    public delegate void ConfigurationChangedEventHandler(string sender);

    public delegate void SwitchedToAdvancedViewEventHandler(string sender, SwitchedToAdvancedViewEventArgs args);

    public delegate void SwitchedToBasicEventHandler(string sender);

    public delegate void PluginIsBusyEventHandler(string sender);

    public delegate void PluginIsReadyEventHandler(string sender);

    public class SwitchedToAdvancedViewEventArgs : EventArgs
    {
        public SwitchedToAdvancedViewEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }
}
