using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace QuaneniaSoftware.Windows.Interop
{
	/// <summary>Helpers over the application's windows and the native window manager.</summary>
	internal static class NativeMethodsHelper
	{
		/// <summary>Returns the active window of the application, else its main window, else <c>null</c>.</summary>
		public static Window GetTopWindow()
		{
			var application = Application.Current;
			if (application == null)
				return null;

			return application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
		}

		/// <summary>Returns whether the window is active and, when its handle is known, brings it to the foreground.</summary>
		public static bool ActivateWindowByHandle(IntPtr handle)
		{
			if (handle == IntPtr.Zero || !NativeMethods.IsWindow(handle))
				return false;
			return NativeMethods.SetForegroundWindow(handle);
		}

		/// <summary>Gives the window the tool window style, which keeps it out of the task bar and the ALT+TAB list.</summary>
		public static void ApplyToolWindowExStyle(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return;
			var style = NativeMethods.GetWindowLong(handle, GWL.EXSTYLE);
			NativeMethods.SetWindowLong(handle, GWL.EXSTYLE, style | NativeMethods.WS_EX_TOOLWINDOW);
		}

		/// <summary>Returns the resize cursor for the operation; <c>null</c> for none.</summary>
		public static Cursor GetCursor(ResizeOperation operation)
		{
			switch (operation)
			{
				case ResizeOperation.Left:
				case ResizeOperation.Right:
					return Cursors.SizeWE;
				case ResizeOperation.Top:
				case ResizeOperation.Bottom:
					return Cursors.SizeNS;
				case ResizeOperation.TopLeft:
				case ResizeOperation.BottomRight:
					return Cursors.SizeNWSE;
				case ResizeOperation.TopRight:
				case ResizeOperation.BottomLeft:
					return Cursors.SizeNESW;
				default:
					return null;
			}
		}

		/// <summary>Returns the most height a popup of the element should measure to: the height of the work area it is on.</summary>
		public static double GetDefaultMaxPopupMeasureHeight(UIElement element)
		{
			var source = (element != null) ? PresentationSource.FromVisual(element) as HwndSource : null;
			if (source != null && GetNearestMonitorInfo(source.Handle, out _, out var workArea, out _))
				return workArea.Height;
			return SystemParameters.WorkArea.Height;
		}

		/// <summary>
		/// Gets the bounds and work area, in device-independent units, and the DPI multiplier of the
		/// monitor nearest the window; returns false when the monitor can't be read.
		/// </summary>
		public static bool GetNearestMonitorInfo(IntPtr handle, out Rect monitorBounds, out Rect monitorWorkArea, out Point monitorDpiMultiplier)
		{
			monitorBounds = Rect.Empty;
			monitorWorkArea = Rect.Empty;
			monitorDpiMultiplier = new Point(1, 1);

			var monitor = NativeMethods.MonitorFromWindow(handle, MONITOR.DEFAULTTONEAREST);
			if (monitor == IntPtr.Zero)
				return false;

			var info = new NativeMethods.MONITORINFO { cbSize = System.Runtime.InteropServices.Marshal.SizeOf<NativeMethods.MONITORINFO>() };
			if (!NativeMethods.GetMonitorInfo(monitor, ref info))
				return false;

			if (NativeMethods.GetDpiForMonitor(monitor, 0, out var dpiX, out var dpiY) == 0 && dpiX > 0 && dpiY > 0)
				monitorDpiMultiplier = new Point(dpiX / 96.0, dpiY / 96.0);

			monitorBounds = ToLogicalRect(info.rcMonitor, monitorDpiMultiplier);
			monitorWorkArea = ToLogicalRect(info.rcWork, monitorDpiMultiplier);
			return true;
		}

		/// <summary>Returns the system DPI as a multiplier of 96 DPI in each direction.</summary>
		public static Point GetSystemDpiMultiplier()
		{
			var dpi = NativeMethods.GetDpiForSystem();
			var multiplier = (dpi > 0) ? dpi / 96.0 : 1.0;
			return new Point(multiplier, multiplier);
		}

		/// <summary>Returns whether the system draws rounded corners and a drop shadow around the window itself, as Windows 11 does.</summary>
		public static bool HasWindowRoundedCornerOrDropShadow(Window window)
		{
			return window != null && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Build >= 22000;
		}

		/// <summary>Returns the resize operation of the border <paramref name="resizeBorderThickness"/> wide inside <paramref name="bounds"/> at <paramref name="location"/>.</summary>
		public static ResizeOperation HitTest(Rect bounds, Thickness resizeBorderThickness, Point location)
		{
			if (!bounds.Contains(location))
				return ResizeOperation.None;

			var left = location.X < bounds.Left + resizeBorderThickness.Left;
			var right = location.X >= bounds.Right - resizeBorderThickness.Right;
			var top = location.Y < bounds.Top + resizeBorderThickness.Top;
			var bottom = location.Y >= bounds.Bottom - resizeBorderThickness.Bottom;

			if (top)
				return left ? ResizeOperation.TopLeft : (right ? ResizeOperation.TopRight : ResizeOperation.Top);
			if (bottom)
				return left ? ResizeOperation.BottomLeft : (right ? ResizeOperation.BottomRight : ResizeOperation.Bottom);
			if (left)
				return ResizeOperation.Left;
			if (right)
				return ResizeOperation.Right;
			return ResizeOperation.None;
		}

		/// <summary>Places the window behind <paramref name="primaryWindow"/>, over its bounds inflated by <paramref name="inflate"/> on each side.</summary>
		public static void MoveWindowToInflatedBoundsBehind(Window window, Window primaryWindow, double inflate)
		{
			var handle = new WindowInteropHelper(window).Handle;
			var primaryHandle = new WindowInteropHelper(primaryWindow).Handle;
			if (handle == IntPtr.Zero || primaryHandle == IntPtr.Zero || !NativeMethods.GetWindowRect(primaryHandle, out var rect))
				return;

			var dpi = System.Windows.Media.VisualTreeHelper.GetDpi(primaryWindow);
			var inflateX = (int)Math.Round(inflate * dpi.DpiScaleX);
			var inflateY = (int)Math.Round(inflate * dpi.DpiScaleY);
			NativeMethods.SetWindowPos(handle, primaryHandle, rect.left - inflateX, rect.top - inflateY,
				rect.right - rect.left + 2 * inflateX, rect.bottom - rect.top + 2 * inflateY, SWP.NOACTIVATE);
		}

		/// <summary>Sends the window a non-client double-click on the edge of the operation.</summary>
		public static void NotifyNonClientDoubleClick(IntPtr handle, ResizeOperation operation)
		{
			NativeMethods.SendMessage(handle, NativeMethods.WM_NCLBUTTONDBLCLK, (IntPtr)(int)operation, IntPtr.Zero);
		}

		/// <summary>Starts the system's resize loop of the window on the edge of the operation.</summary>
		public static void StartResizeOperation(IntPtr handle, ResizeOperation operation)
		{
			if (operation == ResizeOperation.None)
				return;
			NativeMethods.ReleaseCapture();
			NativeMethods.SendMessage(handle, WM.NCLBUTTONDOWN, (IntPtr)(int)operation, IntPtr.Zero);
		}

		/// <summary>Puts the shadow window right behind the primary window in the z-order.</summary>
		public static void UpdateZOrderBehind(IntPtr primaryHandle, IntPtr shadowHandle)
		{
			if (primaryHandle == IntPtr.Zero || shadowHandle == IntPtr.Zero)
				return;
			NativeMethods.SetWindowPos(shadowHandle, primaryHandle, 0, 0, 0, 0, SWP.NOMOVE | SWP.NOSIZE | SWP.NOACTIVATE);
		}

		/// <summary>Answers WM_MOUSEACTIVATE so that a click does not activate the window.</summary>
		public static IntPtr WmMouseActivate_NoActivate(ref bool handled)
		{
			handled = true;
			return (IntPtr)MA.NOACTIVATE;
		}

		/// <summary>Returns the DPI multiplier of the monitor nearest the window, else the system's.</summary>
		public static Point GetWindowDpiMultiplier(Window window)
		{
			var handle = (window != null) ? new WindowInteropHelper(window).Handle : IntPtr.Zero;
			if (handle != IntPtr.Zero && GetNearestMonitorInfo(handle, out _, out _, out var multiplier))
				return multiplier;
			return GetSystemDpiMultiplier();
		}

		/// <summary>Converts a point in device-independent units to screen pixels.</summary>
		public static Point LogicalUnitsToScreenUnits(Point point, double dpiMultiplier) => new Point(point.X * dpiMultiplier, point.Y * dpiMultiplier);

		/// <summary>Converts a size in device-independent units to screen pixels.</summary>
		public static Size LogicalUnitsToScreenUnits(Size size, double dpiMultiplier) => new Size(size.Width * dpiMultiplier, size.Height * dpiMultiplier);

		/// <summary>Moves the window to a location in screen pixels, keeping its size and z-order.</summary>
		public static void MoveWindowTo(Window window, Point screenLocation)
		{
			var handle = new WindowInteropHelper(window).Handle;
			if (handle == IntPtr.Zero)
				return;
			NativeMethods.SetWindowPos(handle, IntPtr.Zero, (int)Math.Round(screenLocation.X), (int)Math.Round(screenLocation.Y), 0, 0, SWP.NOSIZE | SWP.NOZORDER | SWP.NOACTIVATE);
		}

		/// <summary>Brings the window to the top of the z-order without activating it.</summary>
		public static void MoveWindowToFront(Window window)
		{
			var handle = new WindowInteropHelper(window).Handle;
			if (handle != IntPtr.Zero)
				NativeMethods.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SWP.NOMOVE | SWP.NOSIZE | SWP.NOACTIVATE);
		}

		/// <summary>
		/// Returns the bounds, in screen pixels, moved so that at least <paramref name="minimumVisibleExtent"/> pixels
		/// of them (or all of them, if smaller) lie on the virtual screen.
		/// </summary>
		public static Rect EnsureBoundsOnScreen(Rect bounds, double minimumVisibleExtent)
		{
			var dpi = GetSystemDpiMultiplier();
			var screen = new Rect(SystemParameters.VirtualScreenLeft * dpi.X, SystemParameters.VirtualScreenTop * dpi.Y,
				SystemParameters.VirtualScreenWidth * dpi.X, SystemParameters.VirtualScreenHeight * dpi.Y);
			var visibleX = Math.Min(minimumVisibleExtent, bounds.Width);
			var visibleY = Math.Min(minimumVisibleExtent, bounds.Height);
			var x = Math.Min(Math.Max(bounds.X, screen.Left - bounds.Width + visibleX), screen.Right - visibleX);
			var y = Math.Min(Math.Max(bounds.Y, screen.Top), screen.Bottom - visibleY);
			return new Rect(x, y, bounds.Width, bounds.Height);
		}

		private static Rect ToLogicalRect(RECT rect, Point dpiMultiplier)
			=> new Rect(rect.left / dpiMultiplier.X, rect.top / dpiMultiplier.Y, (rect.right - rect.left) / dpiMultiplier.X, (rect.bottom - rect.top) / dpiMultiplier.Y);
	}
}
