/*
 * Defines an exception type that adds no state of its own. Its constructors forward the message,
 * the inner cause or the serialized data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
    [Serializable]
    internal class ErrorDialogException : Exception
    {
        public ErrorDialogException()
        {
        }

        public ErrorDialogException(string message) : base(message)
        {
        }

        public ErrorDialogException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Runs when the exception is deserialized. It is protected so that derived types can chain
        /// to it.
        /// </summary>
        protected ErrorDialogException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
