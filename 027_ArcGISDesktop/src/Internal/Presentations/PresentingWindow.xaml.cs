/*
 * Fills one screen with a borderless, maximized window for presenting a view, and lays a
 * transparent overlay window over it that hosts an identify-results popup. On load it creates the
 * overlay, attaches the view, notifies PresentingWindowSync, then maximizes and activates itself;
 * on closing it detaches the view, notifies again and closes the overlay. Key presses from both
 * windows go through one handler that exits full screen, swallows some shortcuts while presenting,
 * lets HandleKey act and forwards the rest to the viewer host. The popup is created lazily by
 * ShowPopups, and its move, collapse and close callbacks arrive through IWindowControlSync and are
 * relayed to PresentingWindowSync.
 */
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;

using OverlayWindow = ArcGIS.Desktop.Internal.Mapping.Controls.AirspacePopup;
using WindowsForms = System.Windows.Forms;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class PresentingWindowBase : Window, IWindowControlSync
  {
    protected ViewerHost ViewerHost
    {
      get
      {
        // Null when there is no view model or view yet, so every caller checks it before use.
        return PresentationViewModel?.View?.ViewerHost;
      }
    }
    protected WindowsForms.Screen Screen;
    protected OverlayWindow OverlayWindow;
    protected UserControl OverlayControl;
    protected bool IsCreated { get; set; }
    protected WindowControlContainer OverlayWindowGrid;
    protected bool AutoFocus { get; set; } = true;
    protected FocusScopeManager _focusScopeManager = new FocusScopeManager();
    /// <summary>
    /// The AutoFocus parameter shadows the property of the same name, hence the explicit this.
    /// </summary>
    internal PresentingWindowBase(WindowsForms.Screen screen, PresentingWindowViewModel vm, ViewerControl presentationViewControl, bool AutoFocus)
    {
      // Copies the main window's flow direction so right-to-left layouts match the rest of the
      // application.
      FlowDirection = Application.Current.MainWindow.FlowDirection;

      Screen = screen;
      PresentationViewModel = vm.VM;
      PresentationViewControl = presentationViewControl;

      WindowStyle = WindowStyle.None;
      WindowStartupLocation = WindowStartupLocation.Manual;

      // The target screen's top-left corner becomes the window position, so the later maximize
      // happens on that screen.
      var topLeft = PresentationUtils.PointFromScreen(new Point(screen.Bounds.Left, screen.Bounds.Top));
      Left = topLeft.X;
      Top = topLeft.Y;

      this.AutoFocus = AutoFocus;

      this.DataContext = vm;
      // Hooked to the cancellable Closing event despite the handler's name, so cleanup runs before
      // the window is gone.
      this.Closing += new System.ComponentModel.CancelEventHandler(PresentingWindow_Closed);
      this.Loaded += new RoutedEventHandler(PresentingWindow_Loaded);
      this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(PresentingWindow_PreviewKeyDown);
    }

    protected PresentationViewModel PresentationViewModel { get; set; }
    protected ViewerControl PresentationViewControl { get; set; }

    #region IWindowControlSync
    void IWindowControlSync.OnClosed()
    {
      // Hides the popup first, then reports the close with the popup instance to the sync object.
      ClosePopups();
      PresentingWindowSync?.OnPopupControlClosed(this, IdentifyWindow);
    }
    void IWindowControlSync.OnCollapsed(bool collapsed)
    {
      PresentingWindowSync?.OnPopupControlCollapsed(this, IdentifyWindow, collapsed);
    }
    void IWindowControlSync.OnMoveStarted()
    {
      //Prevent trying to paint the html browser in the popup while it is being dragged. This can cause glitches
      //and even throws exceptions.
      if (InfoControl != null)
        InfoControl.FreezeBrowser().NonAwaitCall();
    }

    void IWindowControlSync.OnMoveFinished()
    {
      if (InfoControl != null)
        InfoControl.UnfreezeBrowser();

      PresentingWindowSync?.OnPopupControlMoved(this, IdentifyWindow);
    }
    #endregion IWindowControlSync

    protected virtual void PresentingWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Checked before everything else, so Escape exits full screen even while the tiled page view
      // is shown.
      if (e.Key == Key.Escape && PresentationViewModel != null)
      {
        PresentationViewModel.ExitFullScreenCmd.Execute(null);
        return;
      }

      // Disable Shift+A and Shift+Z while presenting
      if (PresentationViewModel?.IsPresenting == true && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
        if (Keyboard.IsKeyDown(Key.A) || Keyboard.IsKeyDown(Key.Z))
          return;

      // Disable Ctrl+S while presenting
      if (PresentationViewModel?.IsPresenting == true && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
        if (Keyboard.IsKeyDown(Key.S))
        {
          // Marking it handled stops the key from reaching any other element.
          e.Handled = true;
          return;
        }

      // let the window handle tab and enter
      if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Return)
        return;

      // A true result means the key was consumed, so it must not also reach the map view.
      if (HandleKey(e))
        return;

      // pass the remaining keys to the map view
      if (ViewerHost != null)
        ViewerHost.KeyDownExtension(e);
    }

    protected virtual bool HandleKey(System.Windows.Input.KeyEventArgs e)
    {
      var layoutVM = this.DataContext as PresentingWindowViewModel;

      if (layoutVM == null)
        return false;

      // tiled page view takes precidence
      if (layoutVM.ShowTiledPageView)
      {
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
          if (Keyboard.IsKeyDown(Key.T))
            layoutVM.ShowTiledPageView = false;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Unloading the popup closes it, which also reactivates this window.
    /// </summary>
    protected void IdentifyWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      ClosePopups();
    }

    protected virtual void PresentingWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Must run before ShowPopups can be used, since that reads OverlayWindowGrid, which is set
      // only here.
      this.CreateOverlayWindow();

      AttachView();

      PresentingWindowSync?.OnWindowOpened(this);

      this.WindowState = WindowState.Maximized;
      this.Activate();

      this.AfterActivated();
    }

    protected virtual void AfterActivated()
    { }

    protected void PresentingWindow_Closed(object sender, EventArgs e)
    {
      // Closes the overlay after notifying, and clears both fields so no stale overlay is reused.
      DetachView();

      PresentingWindowSync?.OnWindowClosed(this);

      if (OverlayWindow != null)
      {
        OverlayWindow.Close();
        OverlayWindow = null;
        OverlayControl = null;
      }
    }

    protected virtual UserControl CreateOverlayControl()
    {
      return new PresentingWindowOverlay();
    }

    /// <summary>
    /// OverlayControl must be assigned before OverlayViewGrid or OverlayPauseTextGrid are read,
    /// because both cast it to PresentingWindowOverlay.
    /// </summary>
    protected virtual OverlayWindow CreateOverlayWindow(bool show = true)
    {
      var mainGrid = PanelGetMainGrid();

      // create transparent overlay window
      OverlayWindow = new OverlayWindow(isModal: false) { PlacementTarget = this, ParentWindow = this };
      OverlayWindow.AllowsTransparency = true;
      OverlayWindow.WindowStyle = WindowStyle.None;
      OverlayWindow.Background = null;
      OverlayWindow.ShowInTaskbar = false;
      OverlayControl = CreateOverlayControl();

      OverlayWindowGrid = new WindowControlContainer();
      ((Panel)this.OverlayViewGrid).Children.Insert(0, OverlayWindowGrid);

      OverlayPauseTextGrid.Children.Add(ArcGIS.Desktop.Internal.Mapping.Utilities.CreatePauseDrawingText());

      // The overlay takes its own keyboard input, so it gets the same key handler as the main
      // window.
      OverlayWindow.PreviewKeyDown += new KeyEventHandler(PresentingWindow_PreviewKeyDown);
      OverlayControl.Visibility = Visibility.Visible;
      OverlayWindow.Content = OverlayControl;
      OverlayWindow.UseLayoutRounding = true;
      // Both share the presenting window's view model, so overlay bindings see the same state.
      OverlayWindow.DataContext = OverlayControl.DataContext = this.DataContext;

      // Passing false lets a caller finish setting up the overlay before showing it.
      if (show)
        OverlayWindow.Show();

      return OverlayWindow;
    }

    /// <summary>
    /// Returns the first panel in the window's visual tree.
    /// </summary>
    protected virtual Panel PanelGetMainGrid()
    {
      return ArcGIS.Desktop.Internal.Mapping.Utilities.FindVisualChild<Panel>((System.Windows.DependencyObject)this);
    }

    protected virtual Grid OverlayViewGrid
    {
      get { return ((OverlayControl as PresentingWindowOverlay).MainGrid); }
    }

    protected virtual Grid OverlayPauseTextGrid
    {
      get { return ((OverlayControl as PresentingWindowOverlay).PauseTextGrid); }
    }

    #region IWindowControlSync
    public WindowControl IdentifyWindow { get; protected set; }
    #endregion IWindowControlSync

    public IPresentingWindowSync PresentingWindowSync { get; set; }

    public void ShowPopups(PresentationInfoWindowVM infoViewModel)
    {
      // Null or empty results hide any open popup instead of showing an empty one.
      if ((infoViewModel == null) || (infoViewModel.Items.Any() == false))
      {
        // There are no displayable results
        ClosePopups();
        return;
      }

      if (IdentifyWindow == null)
      {
        // The popup is square, 30% of the overlay width, at the top-left: a 1920-wide overlay
        // gives 576 by 576.
        var width = OverlayWindowGrid.ActualWidth * 0.3;
        var height = width;
        IdentifyWindow = OverlayWindowGrid.CreateWindowControl(new Point(0d, 0d), new Size(width, height));
        IdentifyWindow.WindowControlSync = this;
        IdentifyWindow.Unloaded += new RoutedEventHandler(IdentifyWindow_Unloaded);
      }

      IdentifyWindow.Visibility = Visibility.Visible;

      // The info control is reused while it exists, only its data context is swapped; the popup's
      // own data context is set once, when the control is first added.
      if (InfoControl == null)
      {
        InfoControl = new InfoDockPaneControl();
        InfoControl.DataContext = (object)infoViewModel;
        IdentifyWindow.DataContext = (object)infoViewModel;
        IdentifyWindow.AddChild(InfoControl);
      }
      else
        InfoControl.DataContext = (object)infoViewModel;
    }
    public void ClosePopups(bool focus = true)
    {
      // The control is removed only when the popup is visible, but InfoControl is cleared in every
      // case, so the next ShowPopups builds a new one.
      if (((this.InfoControl != null) && (this.IdentifyWindow != null)) && (this.IdentifyWindow.Visibility == Visibility.Visible))
      {
        this.IdentifyWindow.Visibility = Visibility.Collapsed;
        if (this.InfoControl != null)
          IdentifyWindow.RemoveChild(InfoControl);
      }
      this.InfoControl = null;

      // Gives keyboard focus back to this window after the popup goes away.
      if (focus)
        this.Activate();
    }

    public InfoDockPaneControl InfoControl { get; protected set; }

    public virtual void AttachView()
    { }

    public virtual void DetachView()
    {
      // Turns the focus scope manager off; subclasses override to detach their own view.
      _focusScopeManager.Activate(false);
    }
  }
}
