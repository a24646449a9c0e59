/*
 * Win32 declarations for getting a file type's small icon: SHGetFileInfo fills SHFILEINFO with an
 * icon handle, which the caller must then free through DestroyIcon.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The shell calls that give a file type's icon from its extension (Utilities.ImageHelper's
  /// GetImageSource): SHGetFileInfo and the icon's release.
  /// </summary>
  internal static class NativeMethods
  {
    internal const int MAX_PATH = 260;
    internal const uint FILE_ATTRIBUTE_NORMAL = 0x80;
    /// <summary>
    /// The SHGFI flags are OR-ed into uFlags; with SHGFI_USEFILEATTRIBUTES the shell does not touch
    /// the path, so a bare extension is enough.
    /// </summary>
    internal const uint SHGFI_ICON = 0x100;
    internal const uint SHGFI_SMALLICON = 0x1;
    internal const uint SHGFI_USEFILEATTRIBUTES = 0x10;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SHFILEINFO
    {
      /// <summary>
      /// Once filled, the caller owns this icon handle and must pass it to DestroyIcon.
      /// </summary>
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    internal static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool DestroyIcon(IntPtr hIcon);
  }
}
