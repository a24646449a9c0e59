/*
 * Hides the browser's right-click menu. RunContextMenu returns true, telling CefSharp that the
 * menu is handled here, but it never uses the callback to show one. So no menu appears, and the
 * other members keep the default behavior.
 */
using CefSharp;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
	internal class CustomMenuHandler : IContextMenuHandler
	{
		public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
		{
		}

		public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
		{
			return false;
		}

		public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
		{
		}

		public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
		{
			return true;
		}
	}
}
