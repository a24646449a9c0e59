using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// A window that floats over the airspace of a viewer (the native window of a view, over which WPF content in the
  /// same window cannot draw): it keeps the place and size of its placement target on the screen and goes with its
  /// parent window. A mouse transparent one lets the mouse through to the viewer below it; one that is not modal
  /// hands the parent window the activation that a click on it takes.
  /// </summary>
  public class AirspacePopup : Window
  {
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_TRANSPARENT = 0x00000020;
    private const int WS_EX_LAYERED = 0x00080000;

    private UIElement _placementTarget;
    private Window _parentWindow;

    public AirspacePopup(bool mouseTransparent = false, bool isModal = false)
    {
      MouseTransparent = mouseTransparent;
      IsModal = isModal;
      ShowActivated = isModal;
      ResizeMode = ResizeMode.NoResize;
      PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
      SourceInitialized += (s, e) =>
      {
        if (MouseTransparent)
        {
          var hwnd = new WindowInteropHelper(this).Handle;
          SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_TRANSPARENT | WS_EX_LAYERED);
        }
      };
    }

    /// <summary>Whether the mouse goes through the window to the viewer below it.</summary>
    public bool MouseTransparent { get; }

    /// <summary>Whether the window keeps the activation that a click on it takes.</summary>
    public bool IsModal { get; }

    /// <summary>The element whose place and size on the screen the window keeps.</summary>
    public UIElement PlacementTarget
    {
      get => _placementTarget;
      set
      {
        if (_placementTarget is FrameworkElement oldTarget)
          oldTarget.LayoutUpdated -= OnPlacementChanged;
        _placementTarget = value;
        if (_placementTarget is FrameworkElement newTarget)
          newTarget.LayoutUpdated += OnPlacementChanged;
        UpdatePlacement();
      }
    }

    /// <summary>The window the popup goes with (its owner): it moves, shows and closes with it.</summary>
    public Window ParentWindow
    {
      get => _parentWindow;
      set
      {
        if (_parentWindow != null)
          _parentWindow.LocationChanged -= OnPlacementChanged;
        _parentWindow = value;
        if (_parentWindow != null)
        {
          Owner = _parentWindow;
          _parentWindow.LocationChanged += OnPlacementChanged;
        }
      }
    }

    /// <summary>A click on a popup that is not modal activates its parent window again.</summary>
    protected virtual void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (!IsModal)
        ParentWindow?.Activate();
    }

    protected override void OnClosed(EventArgs e)
    {
      PlacementTarget = null;
      ParentWindow = null;
      base.OnClosed(e);
    }

    private void OnPlacementChanged(object sender, EventArgs e) => UpdatePlacement();

    private void UpdatePlacement()
    {
      if (_placementTarget is not FrameworkElement target || PresentationSource.FromVisual(target) is not PresentationSource source)
        return;
      var topLeft = target.PointToScreen(new Point(0, 0));
      var toDevice = source.CompositionTarget?.TransformFromDevice;
      if (toDevice.HasValue)
        topLeft = toDevice.Value.Transform(topLeft);
      Left = topLeft.X;
      Top = topLeft.Y;
      Width = target.ActualWidth;
      Height = target.ActualHeight;
    }

    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
  }
}
