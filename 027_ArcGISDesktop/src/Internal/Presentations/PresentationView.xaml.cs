using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Presentations.Events;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Interaction logic for PresentationView.xaml
  /// </summary>
  internal partial class PresentationView : UserControl, IDisposable, INotifyPropertyChanged, IPresentationKeyHandler, IPresentationViewController, IMapViewIdentifyHandler
  {
    #region Private fields

    private object ToggleFullScreenLock { get; set; } = new object();
    private bool CanToggleFullScreen { get; set; } = true;
    /// <summary>
    /// Uses the primary screen until presenting picks a screen.
    /// </summary>
    private Monitor PresentingScreen { get; set; } = PresentationUtils.CreateMonitor(System.Windows.Forms.Screen.PrimaryScreen);

    private System.Threading.ManualResetEvent FullScreenResetEvent { get; set; } = new System.Threading.ManualResetEvent(false);

    #endregion

    #region Constructor/Destructor

    public PresentationView()
    {
      this.InitializeComponent();

      this.DataContextChanged += PresentationView_DataContextChanged;
      this.Loaded += PresentationView_Loaded;

      _vScrollbar.SizeChanged += Scrollbar_SizeChanged;
      _hScrollbar.SizeChanged += Scrollbar_SizeChanged;
      OverlayMapControl.SizeChanged += OverlayMapControl_SizeChanged;

      InternalPresentationEvent.Subscribe(OnPresentationEventFired, false);
    }
    #endregion

    #region Properties

    private bool IsPresentationViewInitialized { get; set; }

    private PresentingWindow FullScreenWindow { get; set; }

    // Stand-in window for when in windowed mode
    private PresentationAirspacePopup OverlayWindow
    {
      // Creates the popup on first use only; it is never rebuilt here.
      get
      {
        return CreateOverlayWindow(false);
      }
      set
      {
        _overlayWindow = value;
      }
    }

    // Stand-in window for when in windowed mode
    private PresentationOverlayControl OverlayControl
    {
      get
      {
        // Ensures the popup exists, which also creates _overlayControl on the first call.
        CreateOverlayWindow();
        return _overlayControl;
      }
      set
      {
        _overlayControl = value;
      }
    }

    private System.Windows.Controls.Panel ViewHost { get; set; }

    private bool NeedsFullProRedraw { get; set; }

    #endregion

    #region "public" Properties

    private bool IsFullExtentScaleChanged { get; set; }

    public PresentationViewModel VM { get; private set; }

    private PresentationAirspacePopup _overlayWindow;
    private PresentationOverlayControl _overlayControl;
    private WindowControlContainer _overlayWindowGrid;

    // Presenting within a window or fullscreen?
    private bool _isPresenting;
    public bool IsPresenting
    {
      get { return _isPresenting; }
      private set
      {
        _isPresenting = value;
        NotifyPropertyChanged("IsPresenting");
      }
    }

    #endregion

    #region Event Handling

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(string propName)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }

    private void PresentationView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      this.VM = this.DataContext as PresentationViewModel;
      if (this.VM != null)
        this.VM.ViewController = this;
    }

    /// <summary>
    /// Reacts only to the view-ready event for this view's presentation. The pause text is added
    /// only when the grid is empty, so repeated events do not stack copies.
    /// </summary>
    private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
    {
      var viewReadyArgs = eventArgs as PresentationViewReadyEventArgs;
      if (viewReadyArgs != null && viewReadyArgs.URI == VM.Presentation.URI)
      {
        ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
        {
          //Here because of a race condition between PresentationView_Loaded() and OnPresentationEventFired().

          if (OverlayControl.PauseTextGrid.Children.Count == 0)
          {
            var txt = ArcGIS.Desktop.Internal.Mapping.Utilities.CreatePauseDrawingText();
            OverlayControl.PauseTextGrid.Children.Add(txt);
          }
          CreateOverlayWindow(true);
          return;
        });
      }
    }

    private void PresentationView_Loaded(object sender, RoutedEventArgs e)
    {
      if (FrameworkApplication.TestMode)
        return;

      this.InitializeView();
    }

    private void InitializeView()
    {
      // Loaded fires again each time this view is moved into or out of the presenting window.
      // After the first run, those later calls only do the pending full redraw.
      if (IsPresentationViewInitialized || !this.IsLoaded)
      {
        if (IsPresentationViewInitialized && NeedsFullProRedraw)
        {
          // Force full pro redraw when entering or exiting full-screen mode.
          //
          // Ensures the correct menu/pane/toolbars/etc are rendered and in the proper state 
          // per enter/exit fs mode
          //
          NeedsFullProRedraw = false;

          if (ArcGIS.Desktop.Internal.Mapping.PresentationUtils.IsDirect11)
          {
            // Hiding and reshowing the main window forces it to render again.
            Application.Current.MainWindow.Visibility = System.Windows.Visibility.Hidden;
            Application.Current.MainWindow.Visibility = System.Windows.Visibility.Visible;
          }
        }

        return;
      }

      IsPresentationViewInitialized = true;

      // Initialized after Pro finishes loading, ensures we can grab the display resolution
      OverlayMapControl.Visibility = System.Windows.Visibility.Visible;

      /*
       * Need to call focus after the map view is shown, 
       * otherwise pressing an arrow key for the first time immediately after 
       * presenting may not have any affect (probably bc the map view is hidden??)
       */
      if (Keyboard.FocusedElement == null)
      {
        if (OverlayMapControl.ActiveView?.ViewerHost != null)
        {
          Keyboard.Focus(OverlayMapControl.ActiveView.ViewerHost);
        }
      }

      // Subscribed only on the first run, so the handler is attached once.
      OverlayMapControl.IsVisibleChanged += OverlayMapControl_IsVisibleChanged;
    }

    private void OverlayMapControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // When entering fullscreen, make sure the MapView is visible -- we hide it when other presentation views appear
      if (VM?.IsPresenting == true)
        OverlayMapControl.Visibility = System.Windows.Visibility.Visible;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Disables the main window while presenting (on is false) and hides its owned windows whose
    /// type is named "HostingWindow". The Activated handler is attached only while disabled and
    /// detached before the window is activated again.
    /// </summary>
    private void ToggleMainWin(bool on)
    {
      var mainWin = System.Windows.Application.Current.MainWindow;
      if (mainWin == null)
        return;

      mainWin.IsEnabled = on;

      if (mainWin.OwnedWindows != null)
      {
        foreach (var ownedWin in mainWin.OwnedWindows)
        {
          var win = ownedWin as System.Windows.Window;
          if (win != null && win.GetType().Name == "HostingWindow")
            win.Visibility = on ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }
      }

      if (on)
      {
        mainWin.Activated -= MainWindow_Activated;
        mainWin.Activate();
      }
      else
      {
        mainWin.Activated += MainWindow_Activated;
      }
    }

    /// <summary>
    /// Enters full screen or leaves it, and completes once the presenting window has loaded or
    /// unloaded. CanToggleFullScreen is cleared under the lock so that only one toggle runs at a
    /// time. Every early return must set it back to true, or later toggles are refused for good.
    /// Returns false when the requested state already holds or no page is active.
    /// </summary>
    private async Task<bool> ToggleFullScreenMode(bool? isFullScreen = null)
    {
      lock (ToggleFullScreenLock)
      {
        if (!CanToggleFullScreen)
          return false;
        else
          CanToggleFullScreen = false;
      }

      // If a state was specified then make sure we're not being asked to "toggle" to the same state we are already in
      if (isFullScreen.HasValue)
      {
        if (isFullScreen.Value && FullScreenWindow != null)
        {
          CanToggleFullScreen = true;
          return false;
        }

        if (!isFullScreen.Value && FullScreenWindow == null)
        {
          CanToggleFullScreen = true;
          return false;
        }
      }

      if (FullScreenWindow == null)
      {
        // Display the presentation in an exclusive full-screen window

        // Guard against trying to present before a presentation is loaded.
        if (!VM.HasActivePage)
        {
          CanToggleFullScreen = true;
          return false;
        }


        // Tell the VM we are presenting, we tell VM we have finished almost at the end at ToggleMainWin.
        IsPresenting = true;

        NeedsFullProRedraw = false;

        // Hide the MapView, otherwise the full-screen overlay mapview will conflict over the 
        // same mapview resource.  If this happens then when you try closing this presentation view or opening 
        //another presentation view in full-screen after exiting this presentation the overlay mapview will be black.
        OverlayMapControl.Visibility = System.Windows.Visibility.Hidden;

        PresentingScreen = ArcGIS.Desktop.Presentations.PresentationsModule.GetPresentingScreen();

        // Reset before Show so the wait at the end blocks until FullScreenWindow_Loaded sets the
        // event.
        this.FullScreenResetEvent.Reset();

        this.FullScreenWindow = new PresentingWindow(PresentingScreen.Screen, OverlayMapControl.ActiveView?.ViewerHost);
        this.FullScreenWindow.DataContext = this;
        this.FullScreenWindow.Loaded += this.FullScreenWindow_Loaded;
        this.FullScreenWindow.Unloaded += this.FullScreenWindow_Unloaded;

        // Identify results on the active map page are routed to this view while presenting.
        // Leaving full screen clears the handler on the active page's map view.
        if (VM.ActivePage is MapPresentationPage page && page.MapView != null)
          ((MapViewInternal)page.MapView).IdentifyHandler = this;

        //Other windows, doesn't matter if we do before or after.
        ToggleMainWin(false);

        this.FullScreenResetEvent.Reset();
        this.FullScreenWindow.Show();
      }
      else
      {
        IsPresenting = false;

        // Restore/recreate the view we hid prior to entering fullscreen
        // Resurrects the complement overlay provided by OverlayWindow in non-fs mode
        OverlayMapControl.Visibility = System.Windows.Visibility.Visible;

        // Remove the this presentation view from the presenting window
        if (this.FullScreenWindow.BackgroundGrid.Children.Contains(this))
        {
          this.FullScreenWindow.BackgroundGrid.Children.Remove(this);

          // Force full pro redraw upon container change
          NeedsFullProRedraw = true;

          // Add this presentation view back to the panel hosting it
          this.ViewHost.Children.Add(this);
        }

        //Other windows, doesn't matter if we do before or after.
        ToggleMainWin(true);

        // Close the presenting window
        this.FullScreenResetEvent.Reset();
        this.FullScreenWindow.Close();
        // Leaving full screen raises no Loaded event, so toggling is re-enabled right away.
        CanToggleFullScreen = true;

        if (VM.ActivePage is MapPresentationPage activePage && activePage.MapView != null)
          ((MapViewInternal)activePage.MapView).IdentifyHandler = null;
      }

      // Wait on a pool thread, not the UI thread. FullScreenWindow_Loaded and
      // FullScreenWindow_Unloaded set this event on the UI thread, so blocking the dispatcher here
      // would stop it from ever being set.
      await Task.Run(() =>
      {
        return this.FullScreenResetEvent.WaitOne();
      });

      return true;
    }

    /// <summary>
    /// Activates the first pane that is not this view model, then this view model, so this view
    /// model ends up active after a switch.
    /// </summary>
    private void RefocusOnPane()
    {
      foreach (var pane in FrameworkApplication.Panes)
      {
        if (pane != this.VM)
        {
          pane?.Activate();
          break;
        }
      }

      this.VM?.Activate();
    }

    private void MainWindow_Activated(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Toggling is re-enabled here, not in ToggleFullScreenMode, because entering full screen only
    /// finishes once the window has loaded. The view is moved out of its host panel and into the
    /// presenting window. ViewHost keeps that panel so leaving full screen can put the view back.
    /// </summary>
    void FullScreenWindow_Loaded(object sender, RoutedEventArgs e)
    {
      lock (ToggleFullScreenLock)
      {
        CanToggleFullScreen = true;
      }

      this.FullScreenWindow.WindowState = System.Windows.WindowState.Maximized;
      this.FullScreenWindow.Activate();

      // Remove this presentation view from the panel hosting it and add it to the fullscreen window
      this.ViewHost = System.Windows.Media.VisualTreeHelper.GetParent(this) as Panel;
      this.ViewHost.Children.Remove(this);
      this.FullScreenWindow.BackgroundGrid.Children.Add(this);

      // Rebuilt after the move: IsPresenting is already true, so the new overlay is parented to
      // FullScreenWindow and placed on its BackgroundGrid.
      CreateOverlayWindow(true);

      // Set last, so awaiting callers resume only after the view and overlay are in place.
      this.FullScreenResetEvent.Set();
    }

    /// <summary>
    /// By this point IsPresenting is already false. FullScreenWindow is cleared before the overlay
    /// is rebuilt, so the new overlay attaches to ViewGrid in the main window.
    /// </summary>
    void FullScreenWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      this.FullScreenWindow.Loaded -= this.FullScreenWindow_Loaded;
      this.FullScreenWindow = null;

      this.FullScreenResetEvent.Set();

      // Restored it when ending presentation or exiting fullscreen mode
      CreateOverlayWindow(true);
    }

    private void PresentationView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      this.VM.HandleKeyDown(e);
    }

    /// <summary>
    /// Creates the overlay control used for windowed presentation, which displays
    /// a "transparent" duplicate of the MapView, a duplicate of the navigation 
    /// controls, and some settings/feedback controls
    /// </summary>
    private PresentationAirspacePopup CreateOverlayWindow(bool createNew = false)
    {
      //if nothing to be done, return;
      if (!createNew && _overlayWindow != null)
        return _overlayWindow;

      if (_overlayWindow != null)
      {
        // Content is cleared before Close so the overlay control has no parent and can become the
        // content of the new popup.
        _overlayWindow.Content = null;
        _overlayWindow.Close();
      }
      _overlayWindow = null;

      // Which window owns the popup and where it is placed depend on IsPresenting: the presenting
      // window while presenting, otherwise this view's parent window and ViewGrid.
      var parentWin = !IsPresenting ? PresentationUtils.GetParentWindow(this) : FullScreenWindow as Window;
      var attachFrame = IsPresenting ? FullScreenWindow?.BackgroundGrid : this.ViewGrid as UIElement;

      this._overlayWindow = new PresentationAirspacePopup(!IsPresenting, OverlayMapControl?.ActiveView?.ViewerHost)
      {
        PlacementTarget = attachFrame,
        ParentWindow = parentWin,
        AllowsTransparency = true,
        WindowStyle = System.Windows.WindowStyle.None,
        Background = null
      };

      this._overlayWindow.ShowInTaskbar = false;

      if (_overlayControl == null)
      {
        _overlayControl = new PresentationOverlayControl();
        _overlayWindowGrid = new WindowControlContainer();
        _overlayControl.MainGrid.Children.Add(OverlayWindowGrid);
       // The guide control's DataContext is set only when the control is first made. Later
       // rebuilds refresh only the overlay's own DataContext.
       if (_overlayControl.PresentationGuideControl.DataContext == null)
        _overlayControl.PresentationGuideControl.DataContext = DataContext;
      }

      _overlayControl.Visibility = System.Windows.Visibility.Visible;
      _overlayControl.DataContext = VM;

      _overlayWindow.Content = _overlayControl;

      _overlayWindow.UseLayoutRounding = true;

      _overlayWindow.Show();
      return _overlayWindow;
    }

    /// <summary>
    /// A scroll bar growing from zero size means the layout around the map changed. This flags the
    /// next map control resize to zoom to the full page extent.
    /// </summary>
    private void Scrollbar_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (sender == _hScrollbar)
      {
        if (e.PreviousSize.Height == 0)
        {
          this.IsFullExtentScaleChanged = true;
          return;
        }
      }
      else if (sender == _vScrollbar)
      {
        if (e.PreviousSize.Width == 0)
        {
          this.IsFullExtentScaleChanged = true;
        }
      }
    }

    /// <summary>
    /// Zooms when flagged, or when not presenting and the active page is locked. In every other
    /// case a resize leaves the extent as it is.
    /// </summary>
    private void OverlayMapControl_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (!this.IsFullExtentScaleChanged)
      {
        if (this.IsPresenting || this.VM?.ActivePage?.IsLocked != true)
          return;
      }

      // stop re-running ZoomToFullPageExtent during the loading of this page
      this.IsFullExtentScaleChanged = false;

      // handle map extent on size changed. Don't need to worry about layout (not an "airspace") as we are the top layout and fill the control
      this.VM?.ZoomToFullPageExtent();
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Only stops listening to presentation events.
    /// </summary>
    public void Dispose()
    {
      InternalPresentationEvent.Unsubscribe(OnPresentationEventFired);
    }

    #endregion

    #region IPresentationKeyHandler Members

    bool IPresentationKeyHandler.OnPresentationKeyDown(Key key)
    {
      return false;
    }
    #endregion

    #region Drill-down

    private PresentationInfoWindowVM InfoViewModel { get; set; }

    private InfoWindowControlBase InfoControl { get; set; }

    private WindowControl IdentifyWindow { get; set; }

    private WindowControlContainer OverlayWindowGrid
    {
      get
      {
        CreateOverlayWindow(false);
        return _overlayWindowGrid;
      }
      set
      {
        _overlayWindowGrid = value;
      }
    }

    #endregion

    #region IMapViewIdentifyHandler

    /// <summary>
    /// Identify results are taken only while presenting; returning false leaves them unhandled by
    /// this view.
    /// </summary>
    bool IMapViewIdentifyHandler.HandleIdentifyResults(MapViewInternal mapView, IEnumerable<InfoWindowItemViewModel> popupItems, bool addToExistingPopups)
    {
      if (this.VM == null || !this.VM.IsPresenting)
        return false;

      this.ShowPopups(popupItems);
      return true;
    }

    private void IdentifyWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      this.ClosePopups();
    }

    /// <summary>
    /// Closes the popups once the last item has been removed.
    /// </summary>
    private void OnPopupItemRemoved()
    {
      // Close the display if they remove the last item
      if (this.InfoViewModel != null && this.InfoViewModel.Items.Count == 0)
      {
        this.ClosePopups();
      }
    }

    private void OnPopupWindowMoveStarted()
    {
      if (this.InfoControl != null)
        ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(this.InfoControl.FreezeBrowser());
    }

    private void OnPopupWindowMoveFinished()
    {
      if (this.InfoControl != null)
        this.InfoControl.UnfreezeBrowser();
    }

    /// <summary>
    /// An empty result set closes the popups. The popup window is created once, at 0,0 with a 300
    /// by 300 size, and reused. Later calls pass new items to the existing view model. Pages that
    /// are not map pages, or have no MapView, show nothing.
    /// </summary>
    public void ShowPopups(IEnumerable<InfoWindowItemViewModel> popupItems)
    {
      if (!popupItems.Any())
      {
        this.ClosePopups();
        return;
      }

      if (this.VM.ActivePage is MapPresentationPage page && page.MapView != null)
      {
        if (this.IdentifyWindow == null)
        {
          // IdentifyWindow
          this.IdentifyWindow = this.OverlayWindowGrid.CreateWindowControl(new Point(0, 0), new Size(300, 300));
          this.IdentifyWindow.CloseAction = new Action(this.ClosePopups);
          this.IdentifyWindow.Unloaded += this.IdentifyWindow_Unloaded;
        }

        this.IdentifyWindow.Visibility = Visibility.Visible;

        // InfoViewModel
        if (this.InfoViewModel == null)
        {
          this.InfoViewModel = new PresentationInfoWindowVM(page.MapView, popupItems, this.OnPopupItemRemoved);
          this.InfoViewModel.Title = PresentationRes.Popup;
          this.InfoViewModel.Initialize();
        }
        else
        {
          this.InfoViewModel.SetPopups(popupItems, null);
        }

        if (this.InfoControl == null)
        {
          this.InfoControl = new InfoWindowControlBase();
          this.InfoControl.DataContext = this.InfoViewModel;

          // Set the DataContext so we notify the IdentifyText properly
          this.IdentifyWindow.DataContext = this.InfoViewModel;

          this.IdentifyWindow.OnMoveStarted = this.OnPopupWindowMoveStarted;
          this.IdentifyWindow.OnMoveFinished = this.OnPopupWindowMoveFinished;
          this.IdentifyWindow.AddChild(this.InfoControl);
        }
        else
        {
          this.InfoControl.DataContext = this.InfoViewModel;
        }
      }
    }

    /// <summary>
    /// The window is hidden, not destroyed, so ShowPopups can reuse it. The view model is disposed
    /// and cleared. The presenting window gets focus back so keys keep reaching the presentation.
    /// </summary>
    public void ClosePopups()
    {
      if (this.IdentifyWindow != null)
      {
        this.IdentifyWindow.Visibility = Visibility.Hidden;

        if (this.InfoControl != null)
          this.IdentifyWindow.RemoveChild(this.InfoControl);
      }

      if (this.InfoViewModel != null)
        this.InfoViewModel.Dispose();

      this.InfoControl = null;
      this.InfoViewModel = null;

      if (this.FullScreenWindow != null)
      {
        this.FullScreenWindow.Activate();
        Keyboard.Focus(this.FullScreenWindow);
      }
    }

    #endregion

    private void PercentCombo_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      // Rejects any input that has a character other than a digit or '%'. For example, "50%"
      // passes and "5.5" is refused.
      e.Handled = e?.Text?.Any(p => !char.IsDigit(p) && p != '%') == true;
    }

    #region Overrides

    /// <summary>
    /// Custom mouse wheel handler to support mouse wheel scrolling on the vertical scroll bar.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void VScrollbar_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Moves one SmallChange per wheel event, whatever the size of Delta, and clamps to the
      // scroll range. Wheel up moves toward Minimum. With Value 10, SmallChange 1 and Delta 120,
      // the new value is 9.
      var inc = (e.Delta > 0) ? -1 : 1;
      var val = this._vScrollbar.Value + (this._vScrollbar.SmallChange * inc);
      if (val > this._vScrollbar.Maximum)
        val = this._vScrollbar.Maximum;
      else if (val < this._vScrollbar.Minimum)
        val = this._vScrollbar.Minimum;

      if (this._vScrollbar.Value != val)
      {
        this._vScrollbar.Value = val;
      }
    }

    /// <summary>
    /// Completes with false right away when already presenting.
    /// </summary>
    public virtual Task<bool> StartPresenting()
    {
      if (this._isPresenting)
        return Task.FromResult(false);

      var task = ToggleFullScreenMode(true);
      return task;
    }

    /// <summary>
    /// Runs later on the UI thread. In page navigation mode, or for pages that are not map pages,
    /// the overlay map shows VM.MapView.
    /// </summary>
    public virtual void OnPageOpening()
    {
      ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
      {
        this.ClosePopups();

        if (VM.IsPageNavigationMode || !(VM.ActivePage is MapPresentationPage))
          OverlayMapControl.ActiveView = VM.MapView;
      }, System.Windows.Threading.DispatcherPriority.Normal);
    }

    /// <summary>
    /// A map page with a MapView shows that view and, while presenting, sends identify to this
    /// view. A map page without one falls back to VM.MapView.
    /// </summary>
    public virtual void OnPageOpened()
    {
      ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
      {
        this.ClosePopups();

        if (VM.IsPageNavigationMode)
        {
          OverlayMapControl.ActiveView = VM.MapView;
          return;
        }
        else
        {
          if (VM.ActivePage is MapPresentationPage page)
          {
            var activeMapView = page.MapView;
            if (activeMapView != null)
            {
              OverlayMapControl.ActiveView = activeMapView;

              if (VM.IsPresenting)
                ((MapViewInternal)activeMapView).IdentifyHandler = this;
            }
            else
            {
              OverlayMapControl.ActiveView = VM.MapView;
            }
          }
        }
      }, System.Windows.Threading.DispatcherPriority.Normal);
    }

    /// <summary>
    /// Completes right away when not presenting.
    /// </summary>
    public virtual Task StopPresenting()
    {
      if (!this._isPresenting)
        return Task.CompletedTask;

      var task = ToggleFullScreenMode(false);
      return task;
    }

    #endregion

    #region Experimental Play/Pause button hack

    // If we handle MouseLeftButtonUp, then the pause/play command doesn't execute,
    // but we do need to cancel the MouseDown if we are on top of (e.g.) the pause button.
    // otherwise a map drag operation will be initiated implicitly.

    private void PlayButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (this.VM?.CanPlay != true)
        return;

      // Marked handled so the press does not also start a map drag.
      e.Handled = true;
      this.VM.PlayCmd.Execute(null);
    }

    private void PauseButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (this.VM?.CanPause != true)
        return;

      e.Handled = true;
      this.VM.PauseCmd.Execute(null);
    }
    #endregion

  }
}
