/*
 * Exception that carries only a caller-supplied message and adds no state of its own.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
    public class InvalidConnectionException : Exception
    {
        public InvalidConnectionException(string message)
            : base(message)
        {
        }
    }
}
