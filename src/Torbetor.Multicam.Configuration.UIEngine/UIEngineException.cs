/*
 * Exception type for UI engine errors, such as a missing parameter label. It follows the standard
 * serializable pattern: the usual three constructors plus a protected serialization constructor.
 */
using System;

namespace Torbetor.Multicam.Configuration.UIEngine
{
    [Serializable]
    public class UIEngineException : Exception
    {
        public UIEngineException() { }
        public UIEngineException(string message) : base(message) { }
        public UIEngineException(string message, Exception inner) : base(message, inner) { }
        protected UIEngineException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// Adds no data of its own and only calls the base implementation.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
