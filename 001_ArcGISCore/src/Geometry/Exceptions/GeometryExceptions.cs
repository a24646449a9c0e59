using System;

namespace ArcGIS.Core.Geometry.Exceptions
{
    /// <summary>
    /// This exception is thrown when a null geometry is passed into a method that requires it non-null.
    /// </summary>
    [Serializable]
    public class NullGeometryObjectException : GeometryObjectException
    {
        /// <summary>
        /// This default code lies inside the GEOMETRY_ERROR_START to GEOMETRY_ERROR_END range.
        /// </summary>
        internal NullGeometryObjectException() : this(-2147188963, new Exception()) { }
        internal NullGeometryObjectException(int code, Exception exc) : base(code, exc) { }
    }

    /// <summary>
    /// This exception is thrown when a SpatialReference object is altered after it has been already initialized
    /// </summary>
    [Serializable]
    public class SpatialReferenceImmutableException : Exception
    {
        internal SpatialReferenceImmutableException() { }

        /// <summary>
        /// The message describing when a SpatialReference object can be altered.
        /// </summary>
        public override string Message
        {
            get
            {
                return @"A spatial reference object cannot be altered once it has been initialized.";
            }
        }
    }

    /// <summary>
    /// This exception is thrown when a SR is attempted to be applied on a non-recycling geomtery.
    /// </summary>
    [Serializable]
    internal class GeometryRecyclingException : Exception
    {
        /// <summary>
        /// Selects which of the two messages is reported.
        /// </summary>
        private bool _isRecycling = false;

        internal GeometryRecyclingException(bool isRecycling)
        {
            _isRecycling = isRecycling;
        }

        /// <summary>
        /// The exception message.
        /// </summary>
        public override string Message
        {
            get
            {
                // The message depends on the flag: true for a recycling geometry, false for a
                // non-recycling one.
                if (_isRecycling)
                {
                    return @"This method cannot be called on a recycling geometry.";
                }
                else
                {
                    return @"This method must be called on a recycling geometry. Call CreateRecyclingGeometry().";
                }
            }
        }
    }

    /// <summary>
    /// GeometryBufferSizeException is thrown when an attempt has been made to calculate a buffer
    /// that is too tight around the geometry to create a valid output polygon. For instance, if
    /// the geometry is enlarged, but its boundary vertices remain unchanged, then their might
    /// not be enough room to create a valid polygon.
    /// </summary>
    [Serializable]
    internal class GeometryInvalidBufferSizeException : Exception
    {
        internal GeometryInvalidBufferSizeException() { }

        /// <summary>
        /// "The buffer size is invalid for this geometry."
        /// </summary>
        public override string Message
        {
            get
            {
                return @"The buffer size is invalid for this geometry.";
            }
        }

    }

    /// <summary>
    /// The base class for all geometry specific exceptions.
    ///
    /// If the generic geometry exception is thrown make sure to down_cast to
    /// the specific Type to help find out if its a problem with any
    /// exception conditions specific to 3dtools system.
    /// </summary>
    [Serializable]
    public class GeometryException : System.Exception
    {
        internal enum Code
        {
            E_GEOMETRY_INTERNALERROR = -2147188935, // -2147188935 = 0x80040C79.  
            E_GEOMETRY_OUTOFMEMORY = -2147188932, // -2147188932 = 0x80040C7C.  
            E_GEOMETRY_UNKNOWNERROR = -2147188930, // -2147188930 = 0x80040C7E.  
        }

        /// <summary>
        /// ExceptionType enum for specific Geometry Exceptions
        /// </summary>
        public enum GeometryExceptionType
        {
            /// <summary>
            /// Type for GeometryException
            /// </summary>
            GeometryException = 0,

            /// <summary>
            /// Type for GeometryObjectException
            /// </summary>
            GeometryObjectException = 1,

            /// <summary>
            /// Type for InvalidParameterException
            /// </summary>
            InvalidParameterException = 2,

            /// <summary>
            /// Type for OperationException
            /// </summary>
            OperationException = 3,

            /// <summary>
            /// Type for ProjectionEngineException
            /// </summary>
            ProjectionEngineException = 4,

            /// <summary>
            /// The Type for JsonException
            /// </summary>
            JsonException = 5
        }

        /// <summary>
        /// Exception Type
        /// </summary>
        public virtual GeometryExceptionType ExceptionType
        {
            get
            {
                return GeometryExceptionType.GeometryException;
            }
        }

        private const string _exMessage = @"GeometryException";
        /// <summary>
        /// Geometry HRESULTs fall between 0x80040C40 and 0x80040D3F inclusive.
        /// </summary>
        protected const int GEOMETRY_ERROR_START = -2147188992; // -2147188992 = 0x80040C40. Keep consistent with geometrylibraryinterop.idl
        protected const int GEOMETRY_ERROR_END = -2147188737; // -2147188737 = 0x80040D3F. Keep consistent with geometrylibraryinterop.idl

        internal GeometryException(int code, Exception inExc) :
            base(@"GeometryException" + DetailFromHR(code), inExc)
        {
            // HResult keeps the original COM code so callers can match it.
            HResult = code;
        }

        internal GeometryException(string message, int code, Exception inExc) :
            base(message, inExc)
        {
            HResult = code;
        }

        private static string DetailFromHR(int code)
        {
            // Unlisted codes add no detail, so the message is just "GeometryException".
            switch (code)
            {
                case (int)Code.E_GEOMETRY_INTERNALERROR:
                    return @": An internal error has occurred in the geometry system.";
                case (int)Code.E_GEOMETRY_OUTOFMEMORY:
                    return @": There is not enough memory.";
                case (int)Code.E_GEOMETRY_UNKNOWNERROR:
                    return @": An unknown error has occurred in the geometry system.";
                default:
                    return @"";
            }
        }
    }
}
