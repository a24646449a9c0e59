using System;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    /// <summary>
    /// Represents errors that occur while defining AOI for a job.
    /// </summary>
    [Serializable]
    public sealed class DefineAOIException : Exception
    {

        /// <summary>
        /// One of several sealed AOI types in this file; they share no base, so each is caught by
        /// name or as Exception.
        /// </summary>
        public DefineAOIException()
            : base()
        {
        }

        public DefineAOIException(string message)
            : base(message)
        {
        }

        public DefineAOIException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; private because the class is sealed.
        /// </summary>
        private DefineAOIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents errors that occur when a user doesn't have access to an offline repository.
    /// </summary>
    [Serializable]
    public sealed class InvalidOfflineRepositoryException : Exception
    {
        /// <summary>
        /// Derives directly from Exception and is unrelated to the connection exceptions.
        /// </summary>
        public InvalidOfflineRepositoryException()
            : base()
        {
        }

        public InvalidOfflineRepositoryException(string message)
            : base(message)
        {
        }

        public InvalidOfflineRepositoryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private InvalidOfflineRepositoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents errors that occur when an AOI overlaps with other AOIs in a job.
    /// </summary>
    [Serializable]
    public sealed class AOIOverlapException : Exception
    {
        /// <summary>
        /// Distinct from DefineAOIException, so a DefineAOIException handler does not catch an
        /// overlap.
        /// </summary>
        public AOIOverlapException()
            : base()
        {
        }

        public AOIOverlapException(string message)
            : base(message)
        {
        }

        public AOIOverlapException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private AOIOverlapException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents errors that occur while finalizing AOI for a job.
    /// </summary>
    [Serializable]
    public sealed class AOIFinalizeException : Exception
    {
        /// <summary>
        /// Finalize and save failures have separate types, so a caller can tell which stage failed.
        /// </summary>
        public AOIFinalizeException()
            : base()
        {
        }

        public AOIFinalizeException(string message)
            : base(message)
        {
        }

        public AOIFinalizeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private AOIFinalizeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents errors that occur while saving AOI for a job.
    /// </summary>
    [Serializable]
    public sealed class AOISaveException : Exception
    {
        /// <summary>
        /// A save failure is caught only by this type or by Exception, not by the other AOI types.
        /// </summary>
        public AOISaveException()
            : base()
        {
        }

        public AOISaveException(string message)
            : base(message)
        {
        }

        public AOISaveException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Each type keeps a deserialization constructor so it can be restored from serialized
        /// data.
        /// </summary>
        private AOISaveException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
