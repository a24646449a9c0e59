/*
 * Wraps two shell calls through P/Invoke: LoadFileIcon turns the shell's icon for a file path into
 * a WPF ImageSource, and OpenFileUsingOpenWithDialog asks the shell to show its Open With chooser
 * for a file. The structs are passed by reference to native code, so their field order and sizes
 * must match the native layouts; with no StructLayout attribute they use sequential layout.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal static class SystemUtilities
    {
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

        public const uint SW_NORMAL = 1;

        [Serializable]
        public struct ShellExecuteInfo
        {
            /// <summary>
            /// Set to the marshaled byte size of the struct before each call.
            /// </summary>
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

        #region LoadIcon

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private class Win32
        {
            public const uint SHGFI_ICON = 0x000000100; // get icon
            public const uint SHGFI_LARGEICON = 0x000000000; // get large icon
            public const uint SHGFI_SMALLICON = 0x000000001; // get small icon
            /// <summary>
            /// With this flag the shell picks the icon from the path's extension and the given
            /// attributes without opening the file, so the path need not exist.
            /// </summary>
            public const Int32 SHGFI_USEFILEATTRIBUTES = 0x000000010; // use passed dwFileAttribute

            [DllImport("shell32.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
        }

        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            /// <summary>
            /// Fixed-length inline character buffers of 260 and 80 chars, which Marshal.SizeOf
            /// counts when sizing the call.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        public static ImageSource LoadFileIcon(string strFilePath)
        {
            SHFILEINFO shfi = new SHFILEINFO();
            // SHGFI_LARGEICON is 0, so with no SHGFI_SMALLICON flag the large icon is requested.
            Win32.SHGetFileInfo(strFilePath, 0, ref shfi, (uint)Marshal.SizeOf(shfi), Win32.SHGFI_ICON | (uint)Win32.SHGFI_USEFILEATTRIBUTES);

            try
            {
                return Imaging.CreateBitmapSourceFromHIcon(shfi.hIcon, System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                //Delete the Icon to prevent memory leaks!
                DestroyIcon(shfi.hIcon);
            }
        }

        #endregion LoadIcon

        #region FileOpen

        public static void OpenFileUsingOpenWithDialog(string file)
        {
            ShellExecuteInfo info = new ShellExecuteInfo();
            info.Size = Marshal.SizeOf(info);
            info.Verb = "openas";
            info.File = file;
            info.Show = SW_NORMAL;
            // SetLastError on the import lets the parameterless Win32Exception pick up the shell's
            // error code when the call returns false.
            if (!ShellExecuteEx(ref info))
                throw new Win32Exception();
        }

        #endregion FileOpen
    }
}
