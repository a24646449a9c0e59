/*
 * Declares Win32 calls for the clipboard and for enhanced metafiles, plus one native license
 * check. Clipboard calls follow the system's order: OpenClipboard comes first, then EmptyClipboard
 * and SetClipboardData to write or GetClipboardData to read, then CloseClipboard. Every import
 * sets SetLastError, so after a failed call Marshal.GetLastWin32Error gives the error code.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static class ClipboardAPI
  {
    /// <summary>
    /// A zero hWnd opens the clipboard for the current task, but EmptyClipboard then leaves no
    /// owner and SetClipboardData fails, so code that writes passes a window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "OpenClipboard", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern bool OpenClipboard(nint hWnd);

    [DllImport("user32.dll", EntryPoint = "EmptyClipboard", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern bool EmptyClipboard();

    /// <summary>
    /// On success the system owns the handle passed in, and the caller must not free it afterwards.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetClipboardData", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern nint SetClipboardData(int uFormat, nint hWnd);

    [DllImport("user32.dll", EntryPoint = "CloseClipboard", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern bool CloseClipboard();

    /// <summary>
    /// The returned handle belongs to the clipboard and must not be deleted; copy it with
    /// CopyEnhMetaFileW to keep the data after CloseClipboard.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetClipboardData", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern nint GetClipboardData(int uFormat);

    /// <summary>
    /// This call needs no open clipboard; a nonzero result means the format is available.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "IsClipboardFormatAvailable", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern short IsClipboardFormatAvailable(int uFormat);

    public enum Formats
    {
      /// <summary>
      /// This is the standard clipboard format identifier for enhanced metafiles.
      /// </summary>
      EnhancedMetafile = 14,
    }
  }

  internal static class MetafileAPI
  {
    [DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern uint GetEnhMetaFileBits(nint hemf, uint cbBuffer, byte[] lpbBuffer);

    [DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern bool DeleteEnhMetaFile(nint hemf);

    [DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFileW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern nint CopyEnhMetaFileW(nint hemfSrc, string lpszFile);
  }

  /// <summary>
  /// Skips the code access security demand on each call where the runtime still performs one.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  internal static class NativeMethods
  {
    [DllImport("UIFrameworkUtil.dll", EntryPoint = "IsExtensionLicenseCheckedOut", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
  }
}
