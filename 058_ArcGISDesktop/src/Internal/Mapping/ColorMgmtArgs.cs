/*
 * Groups a color model with RGB and CMYK color profile names, laid out in field order for passing
 * to unmanaged code.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [StructLayout(LayoutKind.Sequential, Pack = 0)]
    public struct ColorMgmtArgs
    {
        public ColorModel colorModel;
        /// <summary>
        /// Both profile names are marshaled as BSTRs.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string rgbColorProfile;
        [MarshalAs(UnmanagedType.BStr)]
        public string cmykColorProfile;
    }
}
