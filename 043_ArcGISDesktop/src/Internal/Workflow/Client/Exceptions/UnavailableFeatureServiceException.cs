/*
 * Defines an exception type with no extra fields. Every constructor forwards to Exception, so the
 * message, inner cause and serialized data all live in the base.
 */
using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
    [Serializable]
    internal class UnavailableFeatureServiceException : Exception
    {
        public UnavailableFeatureServiceException()
        {
        }

        public UnavailableFeatureServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original failure as InnerException, so its stack trace survives when it is
        /// wrapped in this one.
        /// </summary>
        public UnavailableFeatureServiceException(string message, Exception inner) : base(message, inner)
        {
        }

        protected UnavailableFeatureServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
