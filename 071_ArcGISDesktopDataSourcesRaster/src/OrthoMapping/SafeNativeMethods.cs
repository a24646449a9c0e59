/*
 * Binds StrCmpLogicalW from shlwapi.dll, the Windows string comparison that treats runs of digits
 * as numbers, so "img2" orders before "img10"; like a comparer, it returns a negative, zero or
 * positive int.
 */
using System.Runtime.InteropServices;

using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

using ESRI.ArcGIS.ItemIndex;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// CharSet.Unicode marshals both strings as UTF-16, which matches the W entry point.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
