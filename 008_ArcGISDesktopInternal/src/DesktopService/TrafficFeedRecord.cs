/*
 * Holds a name and an ID as a COM-visible struct with sequential layout, so both strings can be
 * passed across interop.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TrafficFeedRecord
    {
        /// <summary>
        /// BStr takes precedence over CharSet.Auto, so both fields marshal as Unicode BSTRs.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;
    }
}
