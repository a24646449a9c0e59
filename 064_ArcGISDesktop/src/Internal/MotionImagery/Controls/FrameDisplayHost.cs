/*
 * Hosts a native window, built by a host provider, inside WPF layout and sizes it to the largest
 * rectangle with the video frame's aspect ratio that fits the space it is given. UpdateFrameSize
 * stores the frame dimensions and schedules a new arrange pass. ArrangeOverride then stores the
 * window size, recomputes the fitted size and raises a render-size change that compares the old
 * and new fitted sizes. Creating and destroying the window are handed to the provider. After
 * destruction, the provider reference and the data context are released.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
	public class FrameDisplayHost : EsriHwndHost
	{
		protected IHostProvider _hostProvider;
		private Size _frame = Size.Empty;
		private Size _window = Size.Empty;

		public FrameDisplayHost(IHostProvider hostProvider)
			: base() => _hostProvider = hostProvider;

		public bool IsHandleValid => Handle != IntPtr.Zero;

		internal Size Size
		{
			get
			{
				// Return a default size when the frame isn't initialized
				if (_frame.IsEmpty || _window.IsEmpty)
					return new Size(1, 1);

				// Calculate a size that maintains aspect ratio and fits within the window
				double aspectRatio = _frame.Width / _frame.Height;
				// For example, a 1920x1080 frame (ratio about 1.78) in a 1000x400 window (ratio
				// 2.5) is limited by height, giving 711x400. In a 400x400 window it is limited by
				// width, giving 400x225.
				if (_window.Width / _window.Height > aspectRatio)
					return new Size(_window.Height * aspectRatio, _window.Height);
				else
					return new Size(_window.Width, _window.Width / aspectRatio);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Differences no larger than double.Epsilon count as equal, so a dimension is flagged
			// only when the fitted value actually changes.
			static bool NotEqual(double a, double b) => Math.Abs(a - b) > double.Epsilon;
			// The old fitted size must be read before _window is replaced, so the change info
			// compares the previous arrange pass with this one.
			Size oldSize = Size;
			_window = finalSize;
			Size newSize = Size;
			OnRenderSizeChanged(new SizeChangedInfo(this, oldSize, NotEqual(oldSize.Width, newSize.Width), NotEqual(oldSize.Height, newSize.Height)));

			// Returning the fitted size rather than finalSize makes the host take up only the area
			// that keeps the aspect ratio.
			return newSize;
		}
		protected override HandleRef BuildWindowCore(HandleRef hParentWND)
		{
			try
			{
				var ret = _hostProvider.BuildWindowCore(hParentWND);
				return ret;
			}
			catch (Exception exc)
			{
				// A failure is written to the crash-dump comment and the event log, and a default
				// (null) handle is returned instead of rethrowing.
				FrameworkApplication.SetCrashDumpComment("FrameDisplayHost Failure", exc.Message);
				if (EventLog.ShouldLog(EventLog.EventType.Error))
					EventLog.Write(EventLog.EventType.Error, $"FrameDisplayHost.BuildWindowCore() - Failed to create frame display window. Ex: {exc}");
			}

			return default;
		}

		protected override void DestroyWindowCore(HandleRef hWND)
		{
			_hostProvider.DestroyWindowCore(hWND);
			_hostProvider = null;
			DataContext = null;
		}

		internal void BuildWindowCoreForTest()
		{
			if (FrameworkApplication.TestMode)
			{
				// The build is queued on the UI dispatcher. Outside test mode these helpers do
				// nothing.
				Application.Current.Dispatcher.BeginInvoke(() => BuildWindowCore(default));
			}
		}

		internal void DestroyWindowCoreForTets()
		{
			if (FrameworkApplication.TestMode)
			{
				DestroyWindowCore(default);
			}
		}

		internal void UpdateFrameSize(int width, int height)
		{
			_frame = new Size(width, height);
			// Only the frame size is stored here. The fitted size is recomputed in the arrange
			// pass, which is invalidated on the UI thread.
			Mapping.Utilities.RunOnUIThread(InvalidateArrange);
		}
    }
}
