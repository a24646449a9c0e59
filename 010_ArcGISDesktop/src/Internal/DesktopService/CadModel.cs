/*
 * Holds one record passed across COM. Sequential layout keeps the native field order, so
 * reordering fields breaks the native reader.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct CadModel
    {
        [MarshalAs(UnmanagedType.BStr)]
		public string ID;
        /// <summary>
        /// Two-byte VARIANT_BOOL (true is -1), not the default four-byte struct BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
		public bool IsActive;
        [MarshalAs(UnmanagedType.VariantBool)]
		public bool Is3D;
        [MarshalAs(UnmanagedType.BStr)]
		public string Name;
        [MarshalAs(UnmanagedType.BStr)]
		public string Description;
        public CadModelType Type;
        [MarshalAs(UnmanagedType.BStr)]
		public string UnitsName;
    }
}
