using System;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// How a view navigates under the explore tool: the viewer pans, zooms and turns by itself
  /// with the mouse layout the view gives it; a left click that does not move is the
  /// navigation's own action (a map view identifies what is under it). The viewer's window
  /// messages come here before the viewer takes them; a tool's feedback takes them instead while
  /// a tool is active.
  /// </summary>
  public class ViewerNavigation : IViewerNavigation
  {
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONUP = 0x0202;

    /// <summary>The pixels the pointer may move between press and release of a click.</summary>
    private const double ClickTolerance = 3.0;

    protected readonly View _view;
    private readonly Cursor _cursor;
    private bool _isFeedbackActive;
    private ViewerMouseAction _leftMouseAction;
    private bool _sendingEvent;

    public ViewerNavigation(View view, Cursor cursor)
    {
      _view = view;
      _cursor = cursor;
    }

    /// <summary>The cursor the view shows while navigating (null: the viewer's own).</summary>
    public Cursor Cursor => _cursor;

    /// <summary>Whether the navigation takes the messages even while a tool's feedback is active.</summary>
    public bool IsOverriding { get; set; }

    /// <summary>The window the navigation works in instead of the view's (zero: the view's).</summary>
    public IntPtr ViewHwndOverride { get; set; }

    /// <summary>The window the navigation works in.</summary>
    protected IntPtr ViewHwnd => ViewHwndOverride != IntPtr.Zero ? ViewHwndOverride : _view.GetWindowHandle(IntPtr.Zero);

    /// <summary>The action of a left click (a map view identifies).</summary>
    protected virtual ViewerMouseAction CreateLeftMouseAction() => new MapViewerLeftMouseAction(_view, ViewHwnd);

    /// <summary>Makes the navigation the view's: no tool feedback, the viewer's default mouse layout.</summary>
    public virtual void Activate()
    {
      _view.Feedback = null;
      _view.SetDefaultMouseActions();
      _leftMouseAction = null;
    }

    public void OnFeedbackChanged(bool isActive)
    {
      _isFeedbackActive = isActive;
      _leftMouseAction = null;
    }

    private bool Takes => !_isFeedbackActive || IsOverriding;

    public virtual bool OnMouseDown(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
    {
      if (!Takes || msg != WM_LBUTTONDOWN)
        return false;
      _leftMouseAction = CreateLeftMouseAction();
      _leftMouseAction?.Begin(PointOf(lParam));
      return false;
    }

    public bool OnMouseUp(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
    {
      var action = _leftMouseAction;
      _leftMouseAction = null;
      if (!Takes || msg != WM_LBUTTONUP || action == null)
        return false;
      _sendingEvent = true;
      try
      {
        return action.End(PointOf(lParam), ClickTolerance);
      }
      finally
      {
        _sendingEvent = false;
      }
    }

    public bool OnMouseDoubleClick(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
    {
      _leftMouseAction = null;
      return false;
    }

    public virtual bool OnMouseMove(IntPtr hwnd, IntPtr wParam, IntPtr lParam)
    {
      _leftMouseAction?.Move(PointOf(lParam));
      if (_view is MapViewInternal mapView)
        mapView.UpdateCoordinateReadout(PointOf(lParam));
      return false;
    }

    public bool OnMouseWheel(IntPtr hwnd, IntPtr wParam, IntPtr lParam) => false;

    public bool OnKeyDown(IntPtr hwnd, IntPtr wParam, IntPtr lParam) => false;

    public bool OnKeyUp(IntPtr hwnd, IntPtr wParam, IntPtr lParam) => false;

    public void Uninitialize()
    {
      _leftMouseAction = null;
    }

    /// <summary>Whether the navigation is handing a message on (its action runs).</summary>
    public bool IsSendingEvent() => _sendingEvent;

    public virtual IViewerNavigation Clone() => new ViewerNavigation(_view, _cursor) { IsOverriding = IsOverriding, ViewHwndOverride = ViewHwndOverride };

    /// <summary>The client point a mouse message's lParam holds (low word x, high word y, signed).</summary>
    internal static Point PointOf(IntPtr lParam)
    {
      long value = lParam.ToInt64();
      return new Point((short)(value & 0xFFFF), (short)((value >> 16) & 0xFFFF));
    }
  }

  /// <summary>What a mouse press and release in a view does when the pointer did not move further than a click.</summary>
  public abstract class ViewerMouseAction
  {
    protected readonly View _view;
    protected readonly IntPtr _viewHwnd;
    protected Point? _initialPoint;
    private bool _moved;

    protected ViewerMouseAction(View view, IntPtr viewHwnd)
    {
      _view = view;
      _viewHwnd = viewHwnd;
    }

    internal void Begin(Point point)
    {
      _initialPoint = point;
      _moved = false;
    }

    internal void Move(Point point)
    {
      if (_initialPoint.HasValue && (point - _initialPoint.Value).Length > 3.0)
        _moved = true;
    }

    /// <summary>Runs the action when the press and release make a click; whether it took the click.</summary>
    internal bool End(Point point, double tolerance)
    {
      if (!_initialPoint.HasValue || _moved || (point - _initialPoint.Value).Length > tolerance)
        return false;
      return Execute();
    }

    /// <summary>What the click does; whether it took the click.</summary>
    protected abstract bool Execute();
  }

  /// <summary>A left click in a map view identifies the features under it.</summary>
  public class MapViewerLeftMouseAction : ViewerMouseAction
  {
    public MapViewerLeftMouseAction(View view, IntPtr viewHwnd)
      : base(view, viewHwnd)
    {
    }

    protected override bool Execute()
    {
      if (!(_view is MapViewInternal mapView) || !_initialPoint.HasValue)
        return false;
      mapView.Identify(_initialPoint, false, false, null);
      return true;
    }
  }
}
