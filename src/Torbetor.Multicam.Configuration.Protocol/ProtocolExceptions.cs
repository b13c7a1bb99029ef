/*
 * Defines the exceptions used by the configuration protocol. Every type derives from
 * ProtocolException, so one catch of the base handles them all, while a caller can still catch a
 * specific condition first. The restart, record-train, Mulboot and process-started types take only
 * a message. The three Unable... types for commit and retrieval have only a constructor that takes
 * an inner exception as well, which carries the underlying cause.
 */
using System;

namespace Torbetor.Multicam.Configuration.Protocol
{
    /// <summary>
    /// Base of every error reported by the server or met while talking to it.
    /// </summary>
    [Serializable]
    public class ProtocolException : Exception
    {
        public ProtocolException(string message) : base(message) { }
        /// <summary>
        /// Keeps the original exception as InnerException, so its stack trace and type survive the
        /// wrapping.
        /// </summary>
        public ProtocolException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable]
    public class ApplicationRestartRequiredException : ProtocolException
    {
        public ApplicationRestartRequiredException(string message) : base(message) { }
    }

    [Serializable]
    public class ClearRecordTrainsRequiredException : ProtocolException
    {
        public ClearRecordTrainsRequiredException(string message) : base(message) { }
    }

    [Serializable]
    public class UnableToApplyConfigurationWhileMulbootIsRunningException : ProtocolException
    {
        public UnableToApplyConfigurationWhileMulbootIsRunningException(string message) : base(message) { }
    }

    [Serializable]
    public class ProcessStartedException : ProtocolException
    {
        public ProcessStartedException(string message) : base(message) { }
    }

    [Serializable]
    public class UnableToCommitConfigurationException : ProtocolException
    {
        public UnableToCommitConfigurationException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable]
    public class UnableToRetrieveConfigurationException : ProtocolException
    {
        public UnableToRetrieveConfigurationException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable]
    public class UnableToRetrieveXTServerDataException : ProtocolException
    {
        public UnableToRetrieveXTServerDataException(string message, Exception inner) : base(message, inner) { }
    }
}
