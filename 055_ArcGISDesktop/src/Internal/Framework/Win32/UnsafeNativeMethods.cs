using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
  /// <summary>Monitor choice of MonitorFromPoint and MonitorFromWindow.</summary>
  internal enum MONITOR : uint
  {
    MONITOR_DEFAULTTONULL = 0,
    MONITOR_DEFAULTTOPRIMARY = 1,
    MONITOR_DEFAULTTONEAREST = 2,
  }

  /// <summary>A monitor's bounds and work area, as GetMonitorInfo fills them (cbSize set).</summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  internal class MONITORINFO
  {
    public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
    public MONITORRECT rcMonitor;
    public MONITORRECT rcWork;
    public int dwFlags;
  }

  /// <summary>MONITORINFO with the monitor's device name, as GetMonitorInfo fills it (cbSize set).</summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  internal class MONITORINFOEX
  {
    public int cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
    public MONITORRECT rcMonitor;
    public MONITORRECT rcWork;
    public int dwFlags;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szDevice;
  }

  /// <summary>A rectangle of MONITORINFO, in pixels.</summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct MONITORRECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public int Width => right - left;
    public int Height => bottom - top;
  }

  /// <summary>
  /// The Windows calls of the framework, and the entry points of its native part (declarations of
  /// the native engine, which is not part of this build).
  /// </summary>
  internal static partial class UnsafeNativeMethods
  {
    [StructLayout(LayoutKind.Sequential)]
    internal struct Win32Point
    {
      public int X;
      public int Y;
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    internal static extern int MessageBoxW(IntPtr hWnd, string text, string caption, int type);

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern bool TerminateProcess(IntPtr hProcess, uint exitCode);

    [DllImport("kernel32.dll")]
    internal static extern IntPtr GetCurrentProcess();

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr GetModuleHandle(string moduleName);

    [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
    private static extern IntPtr GetProcAddress(IntPtr module, string procName);

    [DllImport("user32.dll")]
    internal static extern bool GetCursorPos(out Win32Point point);

    [DllImport("user32.dll")]
    internal static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint flags);

    [DllImport("user32.dll")]
    internal static extern IntPtr MonitorFromPoint(System.Drawing.Point pt, MONITOR flags);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern bool GetMonitorInfo(IntPtr monitor, [In, Out] MONITORINFO info);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern bool GetMonitorInfo(HandleRef monitor, [In, Out] MONITORINFO info);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern bool GetMonitorInfo(HandleRef monitor, [In, Out] MONITORINFOEX info);

    [DllImport("user32.dll")]
    internal static extern int GetWindowLong(IntPtr hWnd, int index);

    [DllImport("user32.dll")]
    internal static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);

    [DllImport("user32.dll")]
    internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

    /// <summary>
    /// True when Windows has the update (KB2533623) that the program's safe loading of native
    /// libraries needs: kernel32 then exports SetDefaultDllDirectories.
    /// </summary>
    internal static bool CheckForKB2533623()
    {
      IntPtr kernel = GetModuleHandle("kernel32.dll");
      return kernel != IntPtr.Zero && GetProcAddress(kernel, "SetDefaultDllDirectories") != IntPtr.Zero;
    }

    /// <summary>Starts the native threading services of the engine (its task pool and GUI thread hooks).</summary>
    [DllImport("DADFLib.dll")]
    internal static extern int ThreadingServicesInit([MarshalAs(UnmanagedType.IUnknown)] out object services);

    /// <summary>Flushes and closes the native event log.</summary>
    [DllImport("DADFLib.dll")]
    internal static extern void EventLogClose();
  }
}
