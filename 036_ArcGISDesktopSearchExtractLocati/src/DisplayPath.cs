/*
 * Represents a file or folder path for display, adding whether it is a folder, its parent
 * directory, and the shell's type description and small icon. The shell lookup runs lazily through
 * SetFileInfo on the first read of FileTypeDescription or SmallIcon and is cached in _hIcon, which
 * the finalizer releases. IsFolder is fixed at construction, so a folder created later still reads
 * as a file.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// With opt-in serialization only members marked JsonProperty are written, and none of the
    /// members declared here carry that attribute.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    class DisplayPath : SelectablePath
    {
        /// <summary>
        /// Managed copy of the shell's file-info record; the fixed-length strings are marshalled
        /// inline so Marshal.SizeOf gives the size the native call expects.
        /// </summary>
        struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        const uint FILE_ATTRIBUTE_READONLY = 0x00000001;
        const uint FILE_ATTRIBUTE_HIDDEN = 0x00000002;
        const uint FILE_ATTRIBUTE_SYSTEM = 0x00000004;
        const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        const uint FILE_ATTRIBUTE_ARCHIVE = 0x00000020;
        const uint FILE_ATTRIBUTE_DEVICE = 0x00000040;
        const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        const uint FILE_ATTRIBUTE_TEMPORARY = 0x00000100;
        const uint FILE_ATTRIBUTE_SPARSE_FILE = 0x00000200;
        const uint FILE_ATTRIBUTE_REPARSE_POINT = 0x00000400;
        const uint FILE_ATTRIBUTE_COMPRESSED = 0x00000800;
        const uint FILE_ATTRIBUTE_OFFLINE = 0x00001000;
        const uint FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000;
        const uint FILE_ATTRIBUTE_ENCRYPTED = 0x00004000;
        const uint FILE_ATTRIBUTE_VIRTUAL = 0x00010000;

        const uint SHGFI_ICON = 0x000000100;
        const uint SHGFI_DISPLAYNAME = 0x000000200;
        const uint SHGFI_TYPENAME = 0x000000400;
        const uint SHGFI_ATTRIBUTES = 0x000000800;
        const uint SHGFI_ICONLOCATION = 0x000001000;
        const uint SHGFI_EXETYPE = 0x000002000;
        const uint SHGFI_SYSICONINDEX = 0x000004000;
        const uint SHGFI_LINKOVERLAY = 0x000008000;
        const uint SHGFI_SELECTED = 0x000010000;
        const uint SHGFI_ATTR_SPECIFIED = 0x000020000;

        const uint SHGFI_LARGEICON = 0x000000000;
        const uint SHGFI_SMALLICON = 0x000000001;
        const uint SHGFI_OPENICON = 0x000000002;
        const uint SHGFI_SHELLICONSIZE = 0x000000004;
        const uint SHGFI_PIDL = 0x000000008;
        const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;

        [System.Runtime.InteropServices.DllImport("shell32")]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        extern static bool DestroyIcon(IntPtr handle);

        private IntPtr _hIcon = IntPtr.Zero;
        private string _fileTypeDescription;
        private ImageSource _iconImageSource;

        public DisplayPath(string fullPath) : base(fullPath)
        {
            // Checked only once; a path that does not exist yields false and is then treated as a
            // file.
            IsFolder = Directory.Exists(fullPath);
        }

        public static implicit operator DisplayPath(string fullPath)
        {
            return new DisplayPath(fullPath);
        }

        /// <summary>
        /// Frees the native icon handle obtained from SHGetFileInfo, so each instance that fetched
        /// an icon gives that resource back.
        /// </summary>
        ~DisplayPath()
        {
            if (IntPtr.Zero != _hIcon)
                DestroyIcon(_hIcon);
            _hIcon = IntPtr.Zero;
        }

        public bool IsFolder { get; }

        public string DirectoryName
        {
            get
            {
                try
                {
                    // Any exception from an invalid path becomes an empty string; a root path
                    // gives null from GetDirectoryName rather than throwing.
                    return System.IO.Path.GetDirectoryName(FullPath);
                }
                catch
                {
                    return "";
                }
            }
        }

        public string FileTypeDescription
        {
            get
            {
                SetFileInfo();
                return _fileTypeDescription;
            }
        }

        public ImageSource SmallIcon
        {
            get
            {
                GetSmallIcon();

                return _iconImageSource;
            }
        }

        private void GetSmallIcon()
        {
            if (_iconImageSource != null)
                return;

            SetFileInfo();

            // Converts the native icon into a WPF bitmap cropped to 16 by 16, the small-icon size
            // requested from the shell; the result is cached by the null check above.
            _iconImageSource = Imaging.CreateBitmapSourceFromHIcon(
                _hIcon,
                new Int32Rect(0, 0, 16, 16),
                BitmapSizeOptions.FromEmptyOptions());
        }

        private void SetFileInfo()
        {
            // A nonzero handle means the lookup already succeeded; if the shell call fails, both
            // fields stay unset and the lookup is tried again on the next read.
            if (IntPtr.Zero != _hIcon)
                return;
            SHFILEINFO shinfo = new SHFILEINFO();
            // USEFILEATTRIBUTES makes the shell answer from the given attribute and the path's
            // extension instead of opening the file, so the result depends on IsFolder choosing
            // the directory or normal attribute.
            if (IntPtr.Zero != SHGetFileInfo(FullPath,
                IsFolder ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL,
                out shinfo,
                (uint)Marshal.SizeOf(typeof(SHFILEINFO)),
                SHGFI_ICON
                | SHGFI_SMALLICON
                | SHGFI_USEFILEATTRIBUTES
                | SHGFI_TYPENAME))
            {
                _fileTypeDescription = shinfo.szTypeName;
                _hIcon = shinfo.hIcon;
            }
        }
    }
}
