/*
 * Exception types for configuration failures, all derived from ConfigurationException so callers
 * can catch the whole family with one handler. NativeCallExecutor throws the three subclasses when
 * a native call returns a nonzero status and its ExceptionType names one of them. It throws a
 * plain ConfigurationException for any other failure and when the native DLL or an entry point is
 * missing. Each type is marked serializable and has the protected (info, context) constructor that
 * runtime deserialization uses, with GetObjectData passing straight to the base.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    [global::System.Serializable]
    public class ConfigurationException : Exception
    {
        public ConfigurationException() { }
        public ConfigurationException(string message) : base(message) { }
        public ConfigurationException(string message,
            Exception inner)
            : base(message, inner) { }
        protected ConfigurationException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Demands serialization-formatter permission before writing exception data, the same
        /// pattern each subclass repeats.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [global::System.Serializable]
    public class InvalidConfigurationException : ConfigurationException
    {
        /// <summary>
        /// Holds the same text as Message, kept as a settable property.
        /// </summary>
        public string ErrorMessage { get; set; }

        public InvalidConfigurationException(string errorMessage)
            : base(errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        protected InvalidConfigurationException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [global::System.Serializable]
    public class UnkownParameterException : ConfigurationException
    {
        public string Parameter { get; set; }

        /// <summary>
        /// Leaves Message at the base default and Parameter empty; the executor uses this
        /// constructor with an initializer that sets Parameter to the requested ID.
        /// </summary>
        public UnkownParameterException()
            : base()
        {
            Parameter = "";
        }

        public UnkownParameterException(string parameter)
            : base()
        {
            Parameter = parameter;
        }

        protected UnkownParameterException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    [global::System.Serializable]
    public class InvalidParameterTypeException : ConfigurationException
    {
        public string Parameter { get; set; }
        public Type Type { get; set; }

        /// <summary>
        /// When the executor throws this type it sets only Parameter, so Type keeps the
        /// typeof(object) default set here.
        /// </summary>
        public InvalidParameterTypeException()
            : base()
        {
            Parameter = "";
            Type = typeof(object);
        }
        
        public InvalidParameterTypeException(string parameter, Type type)
            : base()
        {
            Parameter = parameter;
            Type = type;
        }

        protected InvalidParameterTypeException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
