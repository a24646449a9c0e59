using System;
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Products {
    /// <summary>
    /// Represents an exception that is thrown when an assembly attempts to validate an invalid license.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class LicenseException : System.ComponentModel.LicenseException {
        /// <summary>
        /// Initializes a new instance of the LicenseException class.
        /// </summary>
        /// <param name="message">The message.</param>
        public LicenseException(string message)
            : this(null, message) {
        }

        /// <summary>
        /// Initializes a new instance of the LicenseException class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="message">The message.</param>
        public LicenseException(Type type, string message)
            : base(type, null, message) {
        }
    }
}
