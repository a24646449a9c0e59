using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur whenever the current user lacks the permissions for a requested operation.
    /// </summary>
    [Serializable]
    internal sealed class NoPermissionsException : Exception
    {
        /// <summary>
        /// Internal, unlike the other exception types, so code outside this assembly can only catch
        /// it as Exception.
        /// </summary>
        public NoPermissionsException()
            : base()
        {
        }

        public NoPermissionsException(string message)
            : base(message)
        {
        }

        public NoPermissionsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private NoPermissionsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
