using System.Windows;

using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Subclasses CefSharp.Wpf.ChromiumWebBrowser
	/// </summary>
	public class ChromiumWebBrowser : CefSharp.Wpf.ChromiumWebBrowser
	{
		/// <summary>
		/// Static constructor
		/// </summary>
		static ChromiumWebBrowser()
		{
			// initialize Cef if required.
			// this needs to be called for correct cleanup
			InitCef();
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public ChromiumWebBrowser()
		{
			// When the hosting FW unloads, we do cleanup
			// if necessary to shut down other support processes
			CleanupElement = ArcGIS.Desktop.Framework.FrameworkWindow.Current;

			// Forces left-to-right layout so a right-to-left host does not mirror the embedded
			// page.
			FlowDirection = FlowDirection.LeftToRight;
		}

		protected override void Dispose(bool isDisposing)
		{
			base.Dispose(isDisposing);
		}

		protected override void OnIsBrowserInitializedChanged(bool oldValue, bool newValue)
		{
			base.OnIsBrowserInitializedChanged(oldValue, newValue);
		}

		/// <summary>
		/// Runs once, from the static constructor, before the first instance exists. It requires
		/// the current application to be a FrameworkApplication, otherwise this call throws.
		/// </summary>
		private static void InitCef()
		{
			// Initialize Cef if required
			((System.Windows.Application.Current as ArcGIS.Desktop.Framework.FrameworkApplication)).InitializeCef();
		}
	}
}
