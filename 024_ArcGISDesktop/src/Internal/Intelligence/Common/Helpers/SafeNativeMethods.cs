/*
 * Exposes shlwapi's StrCmpLogicalW, which compares Unicode strings treating digit runs as numbers,
 * with unmanaged-code security checks suppressed.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Common.Helpers
{
    using System.Security;
    using System.Runtime.InteropServices;

    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
