using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Field order and marshal types fix the native layout: a 16-bit VARIANT_BOOL, then two 64-bit
    /// integers.
    /// </summary>
    internal struct CertificateErrorDlgInfo
    {
        /// <summary>
        /// True if the user clicked Yes to the prompt
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isYes;

        /// <summary>
        /// A pointer to the certification store in which the certificates are held
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long certStore;

        /// <summary>
        /// The error code for the error.
        /// </summary>
        [MarshalAs(UnmanagedType.I8)]
        public long wininetErrorCode;
    }
}
