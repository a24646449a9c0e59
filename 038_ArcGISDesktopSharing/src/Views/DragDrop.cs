/*
 * Declares the delegate type for range-selection change events and two Win32 imports: one returns
 * the icon tied to a file path, and the other frees an icon handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ArcGIS.Desktop.Internal.Core.Sharing;


namespace ArcGIS.Desktop.Sharing.Views
{
    public delegate void RangeSelectionChangedEventHandler(object sender, RangeSelectionChangedEventArgs e);

    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr ExtractAssociatedIcon(HandleRef hInst, System.Text.StringBuilder iconPath, ref int index);

        /// <summary>
        /// A handle returned by ExtractAssociatedIcon must be released here once it is no longer
        /// needed.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool DestroyIcon(IntPtr handle);
    }
}
