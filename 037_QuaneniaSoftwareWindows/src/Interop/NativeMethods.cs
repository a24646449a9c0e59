/*
 * Declares the Win32 and UI Automation imports, constants and monitor struct that
 * NativeMethodsHelper calls, plus two managed helpers: one reads a visual's DPI scale, the other
 * sets a window's size only when it differs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Automation;

namespace QuaneniaSoftware.Windows.Interop
{
	/// <summary>
	/// Native entry points and message constants the library calls.
	/// </summary>
	internal static class NativeMethods
	{
		public const int WA_INACTIVE = 0;
		public const int WM_ACTIVATE = WM.ACTIVATE;
		public const int WM_MOUSEACTIVATE = WM.MOUSEACTIVATE;
		public const int WM_NCLBUTTONDBLCLK = 0x00A3;
		public const int WS_EX_TOOLWINDOW = 0x00000080;

		/// <summary>
		/// Sequential layout mirrors the native struct; callers must set cbSize to its marshalled
		/// size before calling GetMonitorInfo, as GetNearestMonitorInfo does.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct MONITORINFO
		{
			public int cbSize;
			public RECT rcMonitor;
			public RECT rcWork;
			public int dwFlags;
		}

		[DllImport("UIAutomationCore.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool UiaClientsAreListening();

		/// <summary>
		/// Returns an HRESULT instead of throwing, and marshals both strings as UTF-16.
		/// </summary>
		[DllImport("UIAutomationCore.dll", CharSet = CharSet.Unicode)]
		public static extern int UiaRaiseNotificationEvent(IRawElementProviderSimple provider, AutomationNotificationKind notificationKind,
			AutomationNotificationProcessing notificationProcessing, string displayString, string activityId);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ReleaseCapture();

		/// <summary>
		/// NativeMethodsHelper passes a ResizeOperation value as wParam, and calls ReleaseCapture
		/// first when it starts a resize loop.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

		/// <summary>
		/// ApplyToolWindowExStyle reads the extended style here and writes it back with
		/// WS_EX_TOOLWINDOW added, keeping the other bits.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
		public static extern int GetWindowLong(IntPtr hWnd, int index);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		public static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromWindow(IntPtr hWnd, int flags);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO info);

		/// <summary>
		/// Returns an HRESULT; GetNearestMonitorInfo uses the DPIs only when it is 0 and both are
		/// positive, and otherwise keeps a multiplier of 1.
		/// </summary>
		[DllImport("shcore.dll")]
		public static extern int GetDpiForMonitor(IntPtr hMonitor, int dpiType, out uint dpiX, out uint dpiY);

		[DllImport("user32.dll")]
		public static extern uint GetDpiForSystem();

		/// <summary>Returns the DPI scale of the visual as a multiplier of 96 DPI in each direction.</summary>
		public static Point GetVisualDpiMultiplier(Visual visual)
		{
			var dpi = VisualTreeHelper.GetDpi(visual);
			// DpiScale values are the DPI divided by 96, so a 144 DPI display gives (1.5, 1.5).
			return new Point(dpi.DpiScaleX, dpi.DpiScaleY);
		}

		/// <summary>Sets the size of the element's window, in device-independent units; returns whether the size changed.</summary>
		public static bool SetSize(Window window, double width, double height)
		{
			// An unchanged size returns false without writing; NaN never equals itself, so a NaN
			// width or height is always written and reported as changed.
			if (window.Width == width && window.Height == height)
				return false;
			window.Width = width;
			window.Height = height;
			return true;
		}
	}
}
