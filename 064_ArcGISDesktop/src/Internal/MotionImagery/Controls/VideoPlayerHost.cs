/*
 * Hosts a native video player window inside WPF by handing window creation and destruction to the
 * provider given at construction. A failed build is recorded as a crash-dump comment and yields a
 * default handle. Destruction drops the provider and DataContext, so the host cannot build again
 * afterwards.
 */
using System;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;

using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
	public class VideoPlayerHost : EsriHwndHost
	{
		protected IHostProvider _hostProvider;

		public VideoPlayerHost(IHostProvider hostProvider)
		{
			_hostProvider = hostProvider;
		}

		protected override HandleRef BuildWindowCore(HandleRef hwndParent)
		{
			try
			{
				return _hostProvider.BuildWindowCore(hwndParent);
			}
			catch (Exception exc)
			{
				FrameworkApplication.SetCrashDumpComment("VideoPlayerHost Failure", exc.Message);
			}
			return default;
		}

		protected override void DestroyWindowCore(HandleRef hwnd)
		{
			_hostProvider.DestroyWindowCore(hwnd);
			_hostProvider = null;
			DataContext = null;
		}

		internal void BuildWindowCoreForTest()
		{
			if (!FrameworkApplication.TestMode)
				return;

			// Queued on the dispatcher, so the build runs on the UI thread after the current work
			// rather than inline.
			Application.Current.Dispatcher.BeginInvoke(() => this.BuildWindowCore(default));
		}

		internal void DestroyWindowCoreForTest()
		{
			if (!FrameworkApplication.TestMode)
				return;

			this.DestroyWindowCore(default);
		}
	}
}
