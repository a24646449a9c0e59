using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Field order and types define the unmanaged layout, so reordering or adding fields changes
    /// what native code reads. Each bool is marshalled as a two-byte VARIANT_BOOL rather than a
    /// four-byte Win32 BOOL, which the native side must match.
    /// </summary>
    internal struct GroundToGridCorrectionInterop
    {
        /// <summary>
        /// true or false
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool enabled;

        /// <summary>
        /// Using direction?
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool useDirection;

        /// <summary>
        /// Using scale?
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool useScale;

        /// <summary>
        /// Using constant scale?
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool useConstantScale;
    
        /// <summary>
        /// direction
        /// </summary>
        public double direction;

        /// <summary>
        /// constantScaleFactor
        /// </summary>
        public double constantScaleFactor;
    }
}
