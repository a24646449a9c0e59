using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Threading;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.ScaleControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	///   Interaction logic for PresentationPaneView.xaml
	/// </summary>
	/// <remarks>
	///   This is the view for PresentationViewModel
	/// </remarks>
	internal partial class PresentationPaneView : UserControl, IDisposable, INotifyPropertyChanged, IPresentationKeyHandler, IPresentationViewController, IMapViewIdentifyHandler
	{
		private bool _isPresenting;

		private object ToggleFullScreenLock { get; set; } = new object();
		private bool CanToggleFullScreen { get; set; } = true;
		private ManualResetEvent FullScreenResetEvent { get; set; } = new ManualResetEvent(false);
		public event PropertyChangedEventHandler PropertyChanged;

		public PresentationPaneView()
		{
			InitializeComponent();

			// data
			DataContextChanged += PresentationView_DataContextChanged;
			Loaded += PresentationView_Loaded;

			// map
			_vScrollbar.SizeChanged += Scrollbar_SizeChanged;
			_hScrollbar.SizeChanged += Scrollbar_SizeChanged;
			OverlayMapControl.SizeChanged += OverlayMapControl_SizeChanged;

			InternalPresentationEvent.Subscribe(OnPresentationEventFired);
		}

		private bool IsPresentationViewInitialized { get; set; }
		private PresentationAirspacePopup _overlayWindow;

		private PresentationAirspacePopup OverlayWindow
		{
			// Reading this property creates and shows the popup on first use. After that it
			// returns the same instance.
			get => CreateOverlayWindow();
			set { _overlayWindow = value; }
		}

		private PresentationOverlayControl _overlayControl;
		private WindowControlContainer _overlayWindowGrid;

		private PresentationOverlayControl OverlayControl
		{
			// Reading this property first ensures the overlay window exists, so the control is
			// never null afterwards.
			get
			{
				CreateOverlayWindow();
				return _overlayControl;
			}
			set { _overlayControl = value; }
		}

		private Panel ViewHost { get; set; }
		private bool NeedsFullProRedraw { get; set; }
		private bool IsFullExtentScaleChanged { get; set; }
		private FullScreenLauncher FullScreenLauncher { get; set; }

		public PresentationViewModel VM { get; private set; }

		/// <summary>
		/// Indicates if a presentation is in presentation mode(full screen) or not
		/// </summary>
		public bool IsPresenting
		{
			get { return _isPresenting; }

			private set
			{
				_isPresenting = value;
				NotifyPropertyChanged(nameof(IsPresenting));
			}
		}

		private void NotifyPropertyChanged(string propName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}

		#region Data

		private void PresentationView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			VM = DataContext as PresentationViewModel;

			if (VM != null)
			{
				VM.ViewController = this;

				// Unsubscribing first avoids a duplicate handler when the same view model is
				// assigned again.
				VM.PropertyChanged -= PresentationViewModel_PropertyChanged;
				VM.PropertyChanged += PresentationViewModel_PropertyChanged;
			}
		}

		private void PresentationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (VM == null)
				return;

			if (e.PropertyName == $"{nameof(VM.ActivePage)}")
			{
				// Reset the SpeakerNotesEditor
				Util.NonAwaitCall(() => ThisSpeakerNotesEditor.LoadPage(VM.ActivePage));
			}
			else if (e.PropertyName == $"{nameof(VM.HasPages)}")
			{
				// The editor reacts only to a change in HasPages. It is cleared when the last page
				// goes away and reloads the active page when pages return.
				if (!VM.HasPages && this.ThisSpeakerNotesEditor.IsEnabled)
				{
					this.ThisSpeakerNotesEditor.IsEnabled = false;
					this.ThisSpeakerNotesEditor.RTB.Document.Blocks.Clear();
				}
				else if (VM.HasPages && !this.ThisSpeakerNotesEditor.IsEnabled)
				{
					this.ThisSpeakerNotesEditor.IsEnabled = true;
					Util.NonAwaitCall(() => this.ThisSpeakerNotesEditor.LoadPage(VM.ActivePage));
				}
			}
		}

		#endregion Data

		#region Event Handlers

		private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
		{
			if (eventArgs is PresentationViewReadyEventArgs args)
			{
				// Only ready events for this pane's presentation are handled.
				if (args.URI == VM.Presentation.URI)
				{
					Utilities.RunOnUIThread(() =>
					{
						// The count check adds the pause text at most once to the shared overlay
						// control.
						if (OverlayControl.PauseTextGrid.Children.Count == 0)
							OverlayControl.PauseTextGrid.Children.Add(Utilities.CreatePauseDrawingText());

						CreateOverlayWindow();
					});
				}
			}
		}

		private void PresentationView_Loaded(object sender, RoutedEventArgs e)
		{
			if (FrameworkApplication.TestMode)
				return;
			InitializeView();
		}

		/// <summary>
		/// The View logic
		/// </summary>
		private void InitializeView()
		{
			// Setup runs once. Later Loaded events only force a redraw, and only while
			// NeedsFullProRedraw is set.
			if (IsPresentationViewInitialized || !IsLoaded)
			{
				// WPF is going to recreate content under the ViewHost of presentations on each navigation.
				// This happens when going back and forth between catalog and the currently active layout in the framework.
				// Now there is only one presentation, the active one and only gets torn down when a new presentation is opened.
				// If the NeedsFullProRedraw flag is on (and only at that point) then we need to force a redraw of all AirspacecControls, etc
				// AIRSPACE:  messy messy.
				if (IsPresentationViewInitialized && NeedsFullProRedraw)
				{
					NeedsFullProRedraw = false;
					if (ArcGIS.Desktop.Internal.Mapping.PresentationUtils.IsDirect11)
					{
						// Hiding and then showing the main window forces it to redraw.
						Application.Current.MainWindow.Visibility = Visibility.Hidden;
						Application.Current.MainWindow.Visibility = Visibility.Visible;
					}
				}
				return;
			}

			// do this stuff only once
			IsPresentationViewInitialized = true;

			OverlayMapControl.Visibility = Visibility.Visible;

			// Keyboard focus moves to the map viewer only when nothing else holds focus.
			if (Keyboard.FocusedElement == null)
			{
				if (OverlayMapControl.ActiveView?.ViewerHost != null)
					Keyboard.Focus(OverlayMapControl.ActiveView.ViewerHost);
			}

			OverlayMapControl.IsVisibleChanged += OverlayMapControl_IsVisibleChanged;
		}

		/// <summary>
		/// While presenting, the map control is forced back to visible whenever its visibility
		/// changes.
		/// </summary>
		private void OverlayMapControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (VM?.IsPresenting ?? false)
			{
				OverlayMapControl.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Switch input to the main window
		/// </summary>
		/// <param name="on">true to turn it on, false to off</param>
		private void ToggleMainWin(bool on)
		{
			// Owned windows whose runtime type is named HostingWindow are hidden while the main
			// window is disabled and shown again when it is enabled. Other owned windows are left
			// as they are.
			var mainWnd = Application.Current.MainWindow;
			if (mainWnd == null)
				return;
			mainWnd.IsEnabled = on;

			if (mainWnd.OwnedWindows != null)
			{
				foreach (var win in mainWnd.OwnedWindows)
				{
					var wndw = win as Window;
					if (wndw != null && wndw.GetType().Name == "HostingWindow")
					{
						wndw.Visibility = on ? Visibility.Visible : Visibility.Hidden;
					}
				}
			}

			if (on)
			{
				// Removing the handler before adding it on the next disable keeps it attached at
				// most once.
				mainWnd.Activated -= MainWindow_Activated;
				mainWnd.Activate();
			}
			else
			{
				mainWnd.Activated += MainWindow_Activated;
			}
		}

		private async Task<bool> ToggleFullScreenMode(bool? isFullScreen = null)
		{
			// Only one toggle may be in flight. The flag is cleared under the lock and set again
			// on every early return, when the full-screen window opens, or when it closes. A
			// second request before then returns false.
			lock (ToggleFullScreenLock)
			{
				if (!CanToggleFullScreen)
					return false;

				CanToggleFullScreen = false;
			}

			// An explicit request that matches the current state does nothing and returns false.
			// Asking to open while a launcher exists, or to close while none exists, counts as a
			// match.
			if (isFullScreen.HasValue)
			{
				if (isFullScreen.Value && FullScreenLauncher != null)
				{
					CanToggleFullScreen = true;
					return false;
				}

				if (!isFullScreen.Value && FullScreenLauncher == null)
				{
					CanToggleFullScreen = true;
					return false;
				}
			}

			// A non-null launcher means a full-screen window exists or is opening, so this branch
			// opens one and the other branch closes it.
			if (FullScreenLauncher == null)
			{
				// view a presentation as a slide show
				// do not open a fullscreen window if the presentation has no pages
				if (!VM.HasActivePage)
				{
					CanToggleFullScreen = true;
					return false;
				}

				IsPresenting = true;
				NeedsFullProRedraw = false;

				var sourceScreenInfo = PresentationsModule.GetPresentingScreen();
				var targetScreenInfo = PresentationUtils.FindDefaultPresenterScreen(sourceScreenInfo);

				FullScreenLauncher = new FullScreenLauncher(sourceScreenInfo.Screen, targetScreenInfo.Screen, VM, OverlayMapControl);
				FullScreenLauncher.OnFullScreenOpened += FullScreenWindow_Loaded;
				FullScreenLauncher.OnFullScreenClosed += FullScreenWindow_Unloaded;

				// When in presentation mode, we need view event handlers to handle identify.
				// The non-presentation event handlers update the flyout region. When in presenting mode, we want updates to the presentation overlay.
				if (VM.ActivePage is MapPresentationPage mapPage && mapPage.MapView != null)
					mapPage.MapView.IdentifyHandler = this; // The MainWindow is not the view's IMapViewIdentifyHandler when in fullscreen mode.

				// Pending speaker-note edits are saved before the main window is disabled and the
				// presenting window takes over.
				await this.ThisSpeakerNotesEditor.Save();

				ToggleMainWin(false);
				// Reset before starting so that the signal set in FullScreenWindow_Loaded means
				// this window has opened.
				FullScreenResetEvent.Reset();
				FullScreenLauncher.StartFullScreen();
			}
			else
			{
				IsPresenting = false;
				FullScreenLauncher.EndFullScreen();
			}

			return true;
		}

		private void RefocusOnPane()
		{
			// only makes sense if we're not the only pane!
			foreach (var pane in FrameworkApplication.Panes)
			{
				if (pane != VM)
				{
					pane?.Activate();
					break;
				}
			}

			VM?.Activate();
		}

		private void MainWindow_Activated(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Allow toggling full screen mode again once the full screen window has opened
		/// </summary>
		/// <param name="window"></param>
		private void FullScreenWindow_Loaded(PresentingWindowBase window)
		{
			lock (ToggleFullScreenLock)
			{
				CanToggleFullScreen = true;
			}

			FullScreenResetEvent.Set();
		}

		/// <summary>
		/// Closing unsubscribes and clears the launcher so the next toggle builds a new one. It
		/// then re-enables the main window and drops this pane as the identify handler.
		/// </summary>
		private void FullScreenWindow_Unloaded(PresentingWindowBase window)
		{
			FullScreenLauncher.OnFullScreenOpened -= FullScreenWindow_Loaded;
			FullScreenLauncher.OnFullScreenClosed -= FullScreenWindow_Unloaded;
			FullScreenLauncher = null;

			ToggleMainWin(true);
			// This re-enables toggling after the close that was started in the else branch of
			// ToggleFullScreenMode.
			CanToggleFullScreen = true;
			IsPresenting = false;

			// The handler was set on the map pages' views (ToggleFullScreenMode, OnPageOpening), not on VM.MapView.
			foreach (var mapPage in VM.Presentation?.GetAllPages().OfType<MapPresentationPage>().Where(p => p.MapView?.IdentifyHandler == this) ?? Enumerable.Empty<MapPresentationPage>())
				mapPage.MapView.IdentifyHandler = null;

			VM.ExitFullScreenCmd.Execute(null);
		}

		private void PresentationView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			VM.HandleKeyDown(e);
		}

		#endregion Event Handlers

		#region Presentation Overlay Window

		private PresentationAirspacePopup CreateOverlayWindow()
		{
			if (_overlayWindow != null)
				return _overlayWindow;

			var hostingWin = PresentationUtils.GetParentWindow(this);
			var hostingElement = ViewGrid as UIElement;
			_overlayWindow = new PresentationAirspacePopup(true, OverlayMapControl?.ActiveView?.ViewerHost)
			{
				PlacementTarget = hostingElement,
				ParentWindow = hostingWin,
				AllowsTransparency = true,
				WindowStyle = WindowStyle.None,
				Background = null,
				ShowInTaskbar = false,
			};

			// The overlay control is built once and reused by any later popup. The guide control
			// keeps its first DataContext.
			if (_overlayControl == null)
			{
				_overlayControl = new PresentationOverlayControl();
				_overlayWindowGrid = new WindowControlContainer();

				if (_overlayControl.PresentationGuideControl.DataContext == null)
				{
					_overlayControl.PresentationGuideControl.DataContext = DataContext;
				}
			}

			_overlayControl.Visibility = Visibility.Visible;
			_overlayControl.DataContext = VM;
			_overlayWindow.Content = _overlayControl;
			_overlayWindow.UseLayoutRounding = true;
			_overlayWindow.Show();
			return _overlayWindow;
		}
		#endregion
		#region Airspace Sizing

		/// <summary>
		/// A scrollbar growing from zero thickness flags the next map-control resize to zoom to the
		/// full page extent. Thickness is the height of the horizontal bar and the width of the
		/// vertical one.
		/// </summary>
		private void Scrollbar_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (sender == _hScrollbar)
			{
				if (e.PreviousSize.Height == 0)
					IsFullExtentScaleChanged = true;
			}
			else if (sender == _vScrollbar)
			{
				if (e.PreviousSize.Width == 0)
					IsFullExtentScaleChanged = true;
			}
		}

		private void OverlayMapControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// A locked page outside presenting mode is refitted to the full page extent on every
			// resize.
			if (IsFullExtentScaleChanged || (!IsPresenting && VM?.ActivePage?.IsLocked == true))
			{
				IsFullExtentScaleChanged = false;
				VM?.ZoomToFullPageExtentAsync();
			}
		}
		#endregion

		#region IDisposable Support
		public void Dispose()
		{
			InternalPresentationEvent.Unsubscribe(OnPresentationEventFired);
		}
		#endregion

		bool IPresentationKeyHandler.OnPresentationKeyDown(Key key)
		{
			return false;
		}

		/// <summary>
		/// Identify results go to the presenting window's popups only while presenting with a live
		/// launcher. In every other case false reports them as not handled here.
		/// </summary>
		bool IMapViewIdentifyHandler.HandleIdentifyResults(ArcGIS.Desktop.Internal.Mapping.MapViewInternal mapView,
			IEnumerable<InfoWindowItemViewModel> popupItems, bool addToExistingPopups)
		{
			if (VM == null || !VM.IsPresenting || FullScreenLauncher == null)
				return false;
			return FullScreenLauncher.ShowPopups(popupItems);
		}

		private void PercentCombo_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Typed text is rejected if it contains anything other than digits or '%'. "50%"
			// passes and "5.5" is blocked.
			e.Handled = e?.Text?.Any(p => !char.IsDigit(p) && p != '%') == true;
		}

		private void VScrollbar_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Each wheel notch moves one SmallChange, whatever the delta size. Wheeling up lowers
			// the value, and the result is clamped to Minimum..Maximum. For example, Value 10 with
			// SmallChange 1 becomes 11 on a wheel-down.
			var delta = e.Delta > 0 ? -1 : 1;
			var val = _vScrollbar.Value + _vScrollbar.SmallChange * delta;
			if (val > _vScrollbar.Maximum)
				val = _vScrollbar.Maximum;
			else if (val < _vScrollbar.Minimum)
				val = _vScrollbar.Minimum;

			if (_vScrollbar.Value != val)
				_vScrollbar.Value = val;
		}

		public virtual Task<bool> StartPresenting()
		{
			// A request to start while already presenting completes at once with false.
			if (_isPresenting)
				return Task.FromResult(false);

			return ToggleFullScreenMode(true);
		}

		public virtual void OnPageOpening()
		{
			// When in page navigation mode, the overlaycontroller always returns the conceptura view.  This allows page navigation interactions
			// to take place on the conceptual surface.  Otherwise, the active view should map to the active page.
			Utilities.NonAwaitScheduleUIThread(() =>
			{
				FullScreenLauncher?.ClosePopups();
				// In page navigation mode, and for non-map pages, the presentation's own MapView
				// becomes the active view.
				if (VM.IsPageNavigationMode || !(VM.ActivePage is MapPresentationPage))
					OverlayMapControl.ActiveView = VM.MapView;
			}, DispatcherPriority.Normal);
		}

		public virtual void OnPageOpened()
		{
			// When in page navigation mode, the overlaycontroller always returns the conceptura view.  This allows page navigation interactions
			// to take place on the conceptual surface.  Otherwise, the active view should map to the active page.
			Utilities.NonAwaitScheduleUIThread(() =>
			{
				FullScreenLauncher?.ClosePopups();
				if (VM.IsPageNavigationMode)
				{
					OverlayMapControl.ActiveView = VM.MapView;
					return;
				}

				if (VM.ActivePage is MapPresentationPage mapPage) // set the active view of the main window to the active slide's map's view
				{
					if (mapPage.MapView != null)
					{
						OverlayMapControl.ActiveView = mapPage.MapView;
						// While presenting, each newly opened map page's view routes identify
						// results here as well.
						if (VM.IsPresenting)
							mapPage.MapView.IdentifyHandler = this;
					}
					else
					{
						// NOTE: We dont need that pane to show at all. It would be as much work to collapse that tray as it would to
						// leave the window there. Leave alone for now.
						OverlayMapControl.ActiveView = VM.MapView;
					}
				}
			}, DispatcherPriority.Normal);
		}

		public virtual Task StopPresenting()
		{
			if (!_isPresenting)
				return Task.CompletedTask;

			return Task.FromResult(ToggleFullScreenMode(false));
		}

		public void ClosePopups()
		{
			FullScreenLauncher?.ClosePopups();
		}

		public virtual void ShowTiledView(bool show = true)
		{
			FullScreenLauncher?.ShowTiledView(show);
		}

		private void CustomGridSplitter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Capture the mouse when the drag starts
			Mouse.Capture(ParentGrid);
			// Capture goes to ParentGrid because it handles the move and button-up events, so
			// dragging continues after the pointer leaves the 4-pixel splitter.
			IsDraggingSplitter = true;
			ParentGrid.Cursor = Cursors.SizeWE; // Set the cursor when dragging starts
		}

		private bool IsDraggingSplitter { get; set; }

		private void CustomGridSplitter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Release the mouse capture when the drag ends
			if (IsDraggingSplitter)
				Mouse.Capture(ParentGrid, CaptureMode.None);

			IsDraggingSplitter = false;

			ParentGrid.Cursor = Cursors.Arrow; // Reset the cursor when dragging stops
		}

		private void CustomGridSplitter_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (!IsDraggingSplitter) return;

			Point mousePos = e.GetPosition(this); // Get mouse relative to this control

			// Convert the x position to a percentage of the total width
			double newSpeakerNotesWidth = Math.Clamp((ParentGrid.ActualWidth - mousePos.X) / ParentGrid.ActualWidth * 100, 5, 95);

			// get the percent width 
			VM.SpeakerNotesPercentWidth = newSpeakerNotesWidth;

		}

		private void CustomGridSplitter_MouseEnter(object sender, MouseEventArgs e)
		{
			ParentGrid.Cursor = Cursors.SizeWE; // Set the cursor when hovering over the slider
		}

		private void CustomGridSplitter_MouseLeave(object sender, MouseEventArgs e)
		{
			// The resize cursor stays during a drag even after the pointer leaves the splitter.
			if (!IsDraggingSplitter)
			{
				ParentGrid.Cursor = Cursors.Arrow; // Reset the cursor when not hovering
			}
		}
	}
}
