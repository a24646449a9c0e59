/*
 * Wraps Windows shell calls through P/Invoke. LoadFileIcon asks SHGetFileInfo for the icon
 * associated with a path and converts the icon handle into a WPF ImageSource.
 * OpenFileUsingOpenWithDialog runs ShellExecuteEx with the openas verb to show the Open With
 * dialog for a file. The structs mirror the native layouts these calls fill or read, so their
 * field order and marshalling attributes must be kept.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// The <see cref="SystemUtilities"/> class contains system utilites pinvokes.
    /// </summary>
    internal static class SystemUtilities
    {

        /// <summary>
        /// Flag values for SHGetFileInfo; LoadFileIcon combines SHGFI_ICON with
        /// SHGFI_USEFILEATTRIBUTES.
        /// </summary>
        private class Win32
        {
            public const uint SHGFI_ICON = 0x000000100;     // get icon
            public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
            public const uint SHGFI_SMALLICON = 0x000000001;
            public const int SHGFI_USEFILEATTRIBUTES = 0x00000010;

            [DllImport("shell32.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
        }

        /// <summary>
        /// Sequential layout with Auto charset lets the marshaller match the native struct, and the
        /// fixed-size strings are marshalled inline.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// Gets the file icon
        /// </summary>
        /// <param name="strFilePath">string file path name</param>
        /// <returns>ImageSource image source</returns>
        public static ImageSource LoadFileIcon(string strFilePath)
        {
            SHFILEINFO fi = new SHFILEINFO();
            // With SHGFI_USEFILEATTRIBUTES the shell works from the path text and the given
            // attributes, here 0, so the file need not exist.
            Win32.SHGetFileInfo(strFilePath, 0, ref fi, (uint)Marshal.SizeOf(fi), Win32.SHGFI_ICON | Win32.SHGFI_USEFILEATTRIBUTES);

            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(fi.hIcon, System.Windows.Int32Rect.Empty,
                                                  System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                // The icon handle is released in finally, so it is freed even when bitmap creation
                // throws.
                DestroyIcon(fi.hIcon);
            }
        }

        // must be called with file
        public static void OpenFileUsingOpenWithDialog(string file)
        {
            ShellExecuteInfo shellExecInfo = new ShellExecuteInfo(); // Set up data structures

            // ShellExecuteEx requires Size to hold the struct's byte size before the call.
            shellExecInfo.Size = Marshal.SizeOf(shellExecInfo);
            shellExecInfo.Verb = "openas";
            shellExecInfo.File = file;
            shellExecInfo.Show = SW_NORMAL;

            // A parameterless Win32Exception reads the last Win32 error, which SetLastError on the
            // import preserves.
            if (!ShellExecuteEx(ref shellExecInfo))
                throw new Win32Exception(); // retrieve Win32 error code
        }
        //pInvoke declarations

        //used for openwithdialog
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

        [Serializable] // Open With dialog
        public struct ShellExecuteInfo
        {
            public int Size;
            public uint Mask;
            public IntPtr hwnd;
            public string Verb;
            public string File;
            public string Parameters;
            public string Directory;
            public uint Show;
            public IntPtr InstApp;
            public IntPtr IDList;
            public string Class;
            public IntPtr hkeyClass;
            public uint HotKey;
            public IntPtr Icon;
            public IntPtr Monitor;
        }

        public const uint SW_NORMAL = 1; //nCmdShow

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);
    }
}
