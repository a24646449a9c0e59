using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Operations
{
    /// <summary>
    /// Raised when exporting an in-memory map member (or undoing the export) fails; the message names the members,
    /// paths and connection involved and the inner exception is the cause.
    /// </summary>
    public sealed class ExportInMemoryMapMemberToGeoDatabaseOperationException : Exception
    {
        public ExportInMemoryMapMemberToGeoDatabaseOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
