using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// PresentationModule Utility class which opens a new WPF FullScreen window
	/// Add a ViewerControl dockpane to the window and sync it to the SceneView or MapView opened in the TOC
	/// </summary>
	internal class FullScreenLauncher : IPresentingWindowSync
	{
		private List<PresentingWindowBase> FullScreens { get; set; } = new List<PresentingWindowBase>();
		private ViewerControl PresentationViewControl { get; set; }
		private System.Windows.Forms.Screen PresentingScreen { get; set; }
		private System.Windows.Forms.Screen PresenterScreen { get; set; }
		private PresentationViewModel PresentationViewModel { get; set; }
		private PresentationInfoWindowVM InfoViewModel { get; set; }
        public Action<PresentingWindowBase> OnFullScreenOpened { get; set; }
        public Action<PresentingWindowBase> OnFullScreenClosed { get; set; }

		public FullScreenLauncher(System.Windows.Forms.Screen presentingScreen, System.Windows.Forms.Screen presenterScreen, PresentationViewModel presentationViewModel, ViewerControl viewerControl)
		{
			PresentingScreen = presentingScreen;
			PresenterScreen = presenterScreen;
			PresentationViewModel = presentationViewModel;
			PresentationViewControl = viewerControl;
		}

		private PresentingWindowBase CreateFullScreen(bool presentingWindow, System.Windows.Forms.Screen screen)
		{
			PresentingWindowBase window = null;
			if (presentingWindow)
				window = new PresentingWindow(
					screen,
					new PresentingWindowViewModel(PresentationViewModel, false),
					PresentationViewControl,
                    FullScreens.Count == 1);  //Only the first presenter window will have titlebar in 2 display mode.
            else
				window = new PresenterWindow(screen, PresentingScreen, new PresenterWindowViewModel(PresentationViewModel, true), PresentationViewControl);

			window.PresentingWindowSync = this;
			return window;
		}

		/// <summary>
		/// Open full screen windows
		/// //  For each display used, creates a new FullScreen window and sets it's presentation viewer to the target mapview or scene view.
		/// </summary>
		public void StartFullScreen()
		{
			// Create windows for the displays used. We start with the presenter window to take advantage of a dual monitor setup 
			//     since we're going to activate that one first, which ensures that the presenter's window handle points to the presenter screen
			FullScreens = [
				CreateFullScreen(true, PresentingScreen)
			];

            if (PresentationsModule.PresenterModeOn)
			    FullScreens.Add(CreateFullScreen(false, PresenterScreen));

			//Show the windows
			// We show the window for the main screen first, and in a slight delay the secondary screen.
			//     The API used (MW.Show()) is asynchronous and can behave unpredictably if we try to open both in the same cycle.
			if (PresenterScreen.DeviceName == PresentingScreen.DeviceName && FullScreens.Count > 1)
			{
				// Open full screen window on the same screen
				FullScreens[0].Show();
				PresentingWindowBase presenterScreen = FullScreens[1];
				ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(async () =>
				{
					// wait for full screen to load
					await Task.Delay(500);
					presenterScreen.Show();
				});

			}
			else
			{
				FullScreens.ForEach(screen => screen.Show());
			}
		}

		/// <summary>
		/// Close full screen windows
		/// </summary>
		public void EndFullScreen()
		{
			// since the collection can change while iterating through it, we iterate over a copy
			foreach (var screen in FullScreens.ToList())
			{
				screen.Close();
			}
		}

		/// <summary>
		/// Handle item removal from the ViewModel (the user closed the popup)
		/// </summary>
		protected void OnPopupItemRemoved()
		{
			if (InfoViewModel != null && InfoViewModel.Items.Count == 0)
			{
				// close popups locally
				ClosePopups();
			}
		}

		public bool ShowPopups(IEnumerable<InfoWindowItemViewModel> popupItems)
		{
			var page = PresentationViewModel?.ActivePage as MapPresentationPage;
			if (page?.MapView == null)
				return false;

			if (!popupItems.Any() || page == null)
			{
				foreach (var window in FullScreens)
					window.ClosePopups();
				return FullScreens.Any();
			}

			if (InfoViewModel == null)
			{
				InfoViewModel = new PresentationInfoWindowVM(page.MapView, popupItems, OnPopupItemRemoved);
				InfoViewModel.Title = PresentationRes.Popup;
				InfoViewModel.Initialize();
				InfoViewModel.IsAddToMapEnabled = false;
				InfoViewModel.IsLayerPropsEnabled = false;
				InfoViewModel.IsMarkLocationEnabled = false;
				InfoViewModel.IsPinEnabled = false;
				InfoViewModel.IsPrintEnabled = false;
				InfoViewModel.IsPromoteToTopEnabled = false;
				InfoViewModel.IsRemoveEnabled = false;
				InfoViewModel.IsGridSplitterEnabled = false;
				InfoViewModel.IsBrowserZoomEnabled = false;
			}
			else
			{
				InfoViewModel.SetPopups(popupItems, null);
			}

			bool samescreen = PresenterScreen.DeviceName == PresentingScreen.DeviceName && FullScreens.Count > 1;

			// The popup is always shown on the presenter screen except when there is a separate presenter screen and the presenter screen is disabled
			foreach (var window in FullScreens)
			{
				if (!samescreen || window is PresenterWindow)
					window.ShowPopups(InfoViewModel);
			}

			var presenterWindow = FullScreens.Where(item => item is PresenterWindow).FirstOrDefault() as PresenterWindow;
			var presentingWindow = FullScreens.Where(item => !(item is PresenterWindow)).FirstOrDefault() as PresentingWindow;
			if (presenterWindow?.InfoControl?.BrowserControl != null)
				presenterWindow.InfoControl.BrowserControl.OnScrollChanged += BrowserControl_OnScrollChanged;

            if (presentingWindow?.InfoControl?.BrowserControl != null)
				presentingWindow.InfoControl.BrowserControl.OnScrollChanged += BrowserControl_OnScrollChanged; 

			return FullScreens.Any();
		}

		private void BrowserControl_OnScrollChanged(InfoBrowserControl browserControl, double horizontalOffset, double verticalOffset)
		{
			if (!FullScreens.Any())
				return;

			var presenterWindow = FullScreens.Where(item => item is PresenterWindow).FirstOrDefault() as PresenterWindow;
			var presentingWindow = FullScreens.Where(item => !(item is PresenterWindow)).FirstOrDefault() as PresentingWindow;
			if (presentingWindow?.InfoControl?.BrowserControl?.WebViewBrowser == null || presenterWindow?.InfoControl?.BrowserControl?.WebViewBrowser == null)
				return; //For some reason the browser controls are null. Ignore

			if (presenterWindow.InfoControl.BrowserControl.ActualHeight <= 1  || presentingWindow.InfoControl.BrowserControl.ActualHeight <= 1 ||
				presenterWindow.InfoControl.BrowserControl.ActualWidth <= 1 || presentingWindow.InfoControl.BrowserControl.ActualWidth <= 1)
				return; //For some reason a resize is happening. Ignore

			var sourceWindow = FullScreens.Where(item => browserControl == item.InfoControl?.BrowserControl).FirstOrDefault();
			if (sourceWindow == null)
				return;

			var targetWindow = FullScreens.Where(item => browserControl != item.InfoControl?.BrowserControl).FirstOrDefault();
			if (targetWindow == null || targetWindow == sourceWindow)
				return;

			// make sure cursor is on same screen as src window. otherwise dont sync
			System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(sourceWindow).Handle);
			System.Drawing.Point cursorPosition = System.Windows.Forms.Cursor.Position;
			if (!screen.Bounds.Contains(cursorPosition))
				return;

			// update window
			targetWindow.InfoControl.BrowserControl.ScrollTo(horizontalOffset, verticalOffset);
		}

		public void ClosePopups()
		{
			InfoViewModel?.Dispose();
			InfoViewModel = null;

			foreach (var window in FullScreens)
			{
				window.ClosePopups();
			}
		}

		public void ShowTiledView(bool show = true)
		{
			var viewModel =(FullScreens.Where(item => item is PresenterWindow).FirstOrDefault() as PresenterWindow)?.DataContext as PresentingWindowViewModel;
			if (viewModel != null)
				viewModel.ShowTiledPageView = show;
		}

		#region IPresentingWindowSync
		void IPresentingWindowSync.OnWindowOpened(PresentingWindowBase window)
		{
			if (window == null)
				return;

			OnFullScreenOpened?.Invoke(window);
			OnFullScreenOpened = null;
		}

		/// <summary>
		/// Callback for fullscreen window closed.
		/// </summary>
		void IPresentingWindowSync.OnWindowClosed(PresentingWindowBase window)
		{
			if (window == null)
				return;

			// If we are closing a window we didn't open, ignore it
			if (!FullScreens.Contains(window))
				return;

			// Remove the window form the list of Presenter Screens
			FullScreens.Remove(window);

			//Any other windows need to close to
			foreach (PresentingWindowBase win in FullScreens.ToList())
				if (win != window)
					win.Close();

            OnFullScreenClosed?.Invoke(window);
			OnFullScreenClosed = null;
		}

		private void SyncToOtherWindow(PresentingWindowBase window, WindowControl popupControl, Action<PresentingWindowBase> action)
		{
			if (popupControl == null)
				return;

			foreach (PresentingWindowBase win in FullScreens)
			{
				if (window == win)
					continue;

				if (win.IdentifyWindow != null && win.IdentifyWindow != popupControl)
					action(win);
			}
		}

		/// <summary>
		/// Sync info control to the other windows when moved
		/// Warning: This callback will be executed in the Window's UI Thread.
		/// </summary>
		void IPresentingWindowSync.OnPopupControlMoved(PresentingWindowBase window, WindowControl popupControl)
		{
			if (popupControl == null)
				return;

			SyncToOtherWindow(window, popupControl, w => w.IdentifyWindow.SyncSizeAndPosition(popupControl));

			if (FullScreens.Count > 1)
			{
				var presenterWindow = FullScreens.Where(item => item is PresenterWindow).FirstOrDefault() as PresenterWindow;
				var presentingWindow = FullScreens.Where(item => !(item is PresenterWindow)).FirstOrDefault() as PresentingWindow;

				if (presentingWindow?.InfoControl?.BrowserControl?.WebViewBrowser != null)
				{
					if (presenterWindow?.InfoControl?.BrowserControl?.WebViewBrowser != null)
					{
						double zoomFactor = presenterWindow.InfoControl.BrowserControl.ActualHeight / presentingWindow.InfoControl.BrowserControl.ActualHeight;
						zoomFactor *= ArcGIS.Desktop.Framework.FrameworkApplication.ScaleFactor;
						presenterWindow.InfoControl.BrowserControl.ZoomFactorOverride = zoomFactor;
					}
				}
			}
		}

		/// <summary>
		/// Callback for when the info control is closed from ArcPro (this window passed along the event as [window])
		/// Warning: This callback will be called from some arbitrary Window's UI Thread.
		/// </summary>
		void IPresentingWindowSync.OnPopupControlClosed(PresentingWindowBase window, WindowControl popupControl)
		{
			if (popupControl == null)
				return;

			SyncToOtherWindow(window, popupControl, w => w.ClosePopups(false));
		}

		/// <summary>
		/// Callback for when the info control is minimized from ArcPro (this window passed along the event as [window])
		/// Warning: This callback will be called from some arbitrary Window's UI Thread.
		/// </summary>
		void IPresentingWindowSync.OnPopupControlCollapsed(PresentingWindowBase window, WindowControl popupControl, bool collapsed)
		{
			if (popupControl == null)
				return;

			SyncToOtherWindow(window, popupControl, w =>
			{
				if (w.IdentifyWindow.DataContext is PresentationInfoWindowVM viewModel)
					viewModel.IsExpanded = !collapsed;
			});
		}
		#endregion
	}
}
