using System;

namespace MetroidRando
{
    /// <summary>
    /// Serializable, with the protected constructor below restoring its state, so the message and
    /// inner exception survive serialization.
    /// </summary>
    [Serializable]
    public class RomConfigParseException : Exception
    {
        public RomConfigParseException()
        {
        }

        public RomConfigParseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps a lower-level failure, keeping it as InnerException with its own stack trace.
        /// </summary>
        public RomConfigParseException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected RomConfigParseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
