/*
 * Sets up each floating window of a docking site. Every window gets a minimize button, listeners
 * for size, location and unload, and, once it has a window handle, a message hook that forwards
 * horizontal mouse wheel messages to the pane under the cursor. A secondary pane's document window
 * is placed like the newest tracked window of the same pane, or from saved settings, and its
 * placement is saved back when it closes. _cascadeFloatingDWs links these steps: a window is added
 * after placement and removed when it is resized, moved or closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Docking;
using QuaneniaSoftware.Windows.Themes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Framework
{
	internal class FrameworkDockSite : DockSite
	{
		/// <summary>
		/// Windows message number for horizontal wheel tilt; FWProc compares each hooked message
		/// against it.
		/// </summary>
		internal const int WM_MOUSEHWHEEL = 0x020E;
		/// <summary>
		/// Document windows placed by InitializeFloatingWindow, in placement order; FindLast picks
		/// the newest entry for a pane as the position source for that pane's next window.
		/// </summary>
		private List<DocumentWindow> _cascadeFloatingDWs = new List<DocumentWindow>();

		protected override void InitializeFloatingWindow(Window window)
		{
			WindowChrome chrome = WindowChrome.GetChrome(window);
			chrome.HasOuterGlow = false;
			chrome.HasMinimizeButton = true;

			// Any resize or move takes the window out of the cascade list, so the next window of
			// that pane falls back to saved settings instead.
			window.SizeChanged += SecondaryFloatingWindow_StateChanged;
			window.LocationChanged += SecondaryFloatingWindow_StateChanged;
			window.Unloaded += Window_Unloaded;
			// SourceInitialized is the first point where the window has a handle, which the hook
			// and the Win32 placement calls below need.
			window.SourceInitialized += (s, e) =>
			 {
				 int iCurrentProcessId = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QuerySessionInformation();
				 // Outer glow, switched off above, is restored only when the session query returns
				 // 0 or 2.
				 if ((iCurrentProcessId == 0) || (iCurrentProcessId == 2))
				 {
					 chrome.HasOuterGlow = true;
				 }

				 DocumentWindow MainDocumentWindow = UIHelper.FindChild<DocumentWindow>(window, true);
				 ToolWindow MainToolWindow = UIHelper.FindChild<ToolWindow>(window, true);
				 // With neither kind of window hosted, there is nothing to hook or place.
				 if (MainDocumentWindow == null && MainToolWindow == null)
					 return;

				 Window mainWindow = null;
				 if (MainToolWindow != null)
					 mainWindow = Window.GetWindow(MainToolWindow);
				 // When both are found, the document window's host wins because it is assigned
				 // last.
				 if (MainDocumentWindow != null)
					 mainWindow = Window.GetWindow(MainDocumentWindow);

				 if (mainWindow != null)
				 {
					 var hWnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
					 System.Windows.Interop.HwndSource mainWindowSrc = System.Windows.Interop.HwndSource.FromHwnd(hWnd);
					 mainWindowSrc.AddHook(FWProc);
					 // On close, a secondary pane's final placement is stored under its pane ID,
					 // and the hook is removed from the source it was added to.
					 mainWindow.Closing += (s1, e1) =>
					 {
						 if (MainDocumentWindow != null && _cascadeFloatingDWs.Contains(MainDocumentWindow))
							 _cascadeFloatingDWs.Remove(MainDocumentWindow);
						 // The next secondary window of the pane opens where this one was.
						 Pane closingPane = FrameworkWindow.Current.DocumentWindowToPane(MainDocumentWindow);
						 if (closingPane != null && closingPane.Secondary)
						 {
							 var placements = ArcGIS.Desktop.Framework.Properties.Settings.Default.SecondaryFloatingWindowPlacement;
							 placements[closingPane.ID] = WindowPlacement.GetPlacement(hWnd);
							 ArcGIS.Desktop.Framework.Properties.Settings.Default.SecondaryFloatingWindowPlacement = placements;
						 }
						 mainWindowSrc.RemoveHook(FWProc);
					 };
				 }

				 Pane dwPane = FrameworkWindow.Current.DocumentWindowToPane(MainDocumentWindow);

				 //Remember the user's previous placement/size for Secondary floating windows
				 if (dwPane != null && dwPane.Secondary)
				 {
					 string paneID = dwPane.ID;
					 string windowPlacement = "";
					 int cnt = _cascadeFloatingDWs.Count;

					 bool IsLoaded = false;
					 Window PreviousWindow = null;
					 if (cnt > 0)
					 {
						 // Newest tracked window of the same pane: for a list [A(p1), B(p2),
						 // C(p1)] and pane p1 this returns C.
						 DocumentWindow lastdw = _cascadeFloatingDWs.FindLast(x =>
						 {
							 Pane pane = FrameworkWindow.Current.DocumentWindowToPane(x);
							 if (pane != null && pane.ID == paneID)
								 return true;

							 return false;
						 });

						 if (lastdw != null)
							 PreviousWindow = Window.GetWindow(lastdw);
					 }

					 // IsLoaded is true only when copying from a live window; with no source and
					 // no saved entry, SetPlacement gets an empty string.
					 if (PreviousWindow != null)// use last placement for Secondary floating window
					 {
						 IsLoaded = true;
						 windowPlacement = WindowPlacement.GetPlacement(new System.Windows.Interop.WindowInteropHelper(PreviousWindow).Handle);
					 }
					 else
					 {
						 // use settings info
						 var _key = ArcGIS.Desktop.Framework.Properties.Settings.Default.SecondaryFloatingWindowPlacement;
						 if (_key != null && _key.ContainsKey(paneID))
						 {
							 windowPlacement = _key[paneID];
						 }
					 }
					 WindowPlacement.SetPlacement(new System.Windows.Interop.WindowInteropHelper(window).Handle, windowPlacement, IsLoaded);
					 // Added after placement so the next window of this pane can take its position
					 // from this one.
					 _cascadeFloatingDWs.Add(MainDocumentWindow);
				 }
			 };
		}

		/// <summary>
		/// wParam's low word is the key state and its high word the signed wheel delta; lParam
		/// holds the x and y positions. For wParam 0x00780000, keyState is 0 and delta is 120. The
		/// loop walks up from the element under the mouse and stops at the first document window
		/// with a registered pane or tool window with a dock pane; other docking windows are passed
		/// over.
		/// </summary>
		public void FireHWheel(IntPtr wParam, IntPtr lParam)
		{
			UIElement element = Mouse.DirectlyOver as UIElement;
			short keyState = (short)Util.LOWORD(unchecked((int)wParam.ToInt64()));
			short delta = (short)Util.HIWORD(unchecked((int)wParam.ToInt64()));
			// The short casts make the 16-bit words signed again, so a low word of 0xFFF6 becomes
			// -10.
			short xPos = (short)Util.LOWORD((int)lParam);
			short yPos = (short)Util.HIWORD((int)lParam);

			if (element == null)
				return;

			for (System.Windows.DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
				parent != null; parent = System.Windows.Media.VisualTreeHelper.GetParent(parent))
			{
				if (parent is DockingWindow)
				{
					if (parent is DocumentWindow docWindow)
					{
						UInt32 tag = (UInt32)(docWindow?.Tag ?? null);
						Pane pane = FrameworkApplication.Panes.FindPane(tag);
						if(pane != null)
						{
							pane.OnMouseHWheel(xPos, yPos, keyState, delta);
							return;
						}
					}

					if (parent is ToolWindow w)
					{
						DockPaneRepresentation dpr = w?.DataContext as DockPaneRepresentation;
						if(dpr != null && dpr.DockPane != null)
						{
							dpr.DockPane.OnMouseHWheel(xPos, yPos, keyState, delta);
							return;
						}
					}

				}
			}
		}

		/// <summary>
		/// Returns zero and leaves handled false, so the message still gets the window's normal
		/// handling after being forwarded.
		/// </summary>
		public IntPtr FWProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_MOUSEHWHEEL)
			{
				FireHWheel(wParam, lParam);
			}

			return IntPtr.Zero;
		}

		private void Window_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			Window window = sender as Window;
			if (window == null) return;

			window.SizeChanged -= SecondaryFloatingWindow_StateChanged;
			window.LocationChanged -= SecondaryFloatingWindow_StateChanged;
			window.Unloaded -= Window_Unloaded;
		}
		private void SecondaryFloatingWindow_StateChanged(object sender, EventArgs e)
		{
			Window window = sender as Window;
			if (window == null)
				return;

			DocumentWindow dw = UIHelper.FindChild<DocumentWindow>(window, true);
			if (dw == null)
				return;

			if (_cascadeFloatingDWs.Contains(dw))
				_cascadeFloatingDWs.Remove(dw);
		}
		internal static class Util
		{
			/// <summary>
			/// The mask keeps the result in 0..65535 even for negative input; HIWORD(0x00780003) is
			/// 120.
			/// </summary>
			public static int HIWORD(int n) { return (n >> 16) & 0xffff; }

			public static int LOWORD(int n) { return n & 0xffff; }
		}
	}
}
