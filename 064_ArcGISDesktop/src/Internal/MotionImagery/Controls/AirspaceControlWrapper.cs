using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
  /// <summary>
  /// Interaction logic for AirspaceControlWrapper.xaml
  /// </summary>
  internal partial class AirspaceControlWrapper : UserControl, System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Retries ConsiderMove later while the panel is hidden during a re-anchor. A pending pass is
    /// never run alongside a hidden one.
    /// </summary>
    private DelayedInvoker _move = new DelayedInvoker(500);

    /// <summary>
    /// These hold the position saved when the panel is parked at 0,0. They are put back once the
    /// content fits the window again.
    /// </summary>
    private double _resetX;
    private double _resetY;
    /// <summary>
    /// For named anchors these are distances from the anchor point. For the default case they are
    /// fractions of the free space. They must always be set by UpdateRelativePositionOffsets, which
    /// uses the same cases as MaintainRelativePosition.
    /// </summary>
    private double _relposOffsetX;
    private double _relposOffsetY;

    /// <summary>
    /// True for one dispatcher pass after the saved position is restored, so the size changes that
    /// restoring causes don't start another move.
    /// </summary>
    private bool _ignoreSizeChange;

    private Size _extent;
    private Size _window;

    private Thickness _ucMargin;

    private Window _parentWindow;

    /// <summary>
    /// -1 means no aspect ratio is enforced. Otherwise it is width / height of the content.
    /// </summary>
    public double AspectRatio { get; set; } = -1.0;

    /// <summary>
    /// Initializes a new instance of the <see cref="AirspaceControlWrapper"/> class.
    /// </summary>
    /// <param name="control">The control.</param>
    public AirspaceControlWrapper(IVideoPlayerOverlayControl control)
    {
      InitializeComponent();

      DataContext = this;
      UserControl = control;

      if (control is VideoPlayerOverlayControl videoOverlayControl)
      {
        UserContentMargin = videoOverlayControl.Margin;

        videoOverlayControl.PropertyChanged += Overlay_PropertyChanged;
      }
      else
      {
        UserContentMargin = control.Control.Margin;
      }

      UserContent.Margin = new Thickness(0);

      Loaded += OnLoaded;
      Unloaded += OnUnloaded;
    }

    /// <summary>
    /// Detaches the handlers attached in OnLoaded.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      if (_parentWindow != null)
        _parentWindow.SizeChanged -= ParentWindow_SizeChanged;
      _parentWindow = null;
      UserContent.SizeChanged -= UserContent_SizeChanged;
    }

    /// <summary>
    /// Gets the user content.
    /// </summary>
    /// <value>
    /// The user content.
    /// </value>
    public FrameworkElement UserContent
    {
      get { return UserControl?.Control; }
    }

    /// <summary>
    /// Gets the user control.
    /// </summary>
    /// <value>
    /// The user control.
    /// </value>
    public IVideoPlayerOverlayControl UserControl { get; private init; }

    /// <summary>
    /// Gets the X.
    /// </summary>
    /// <value>
    /// The X.
    /// </value>
    public double X
    {
      get { return Margin.Left + Padding.Left; }
      set { UpdateX(value); }
    }

    /// <summary>
    /// Gets the Y.
    /// </summary>
    /// <value>
    /// The Y.
    /// </value>
    public double Y
    {
      get { return Margin.Top + Padding.Top; }
      set { UpdateY(value); }
    }

    /// <summary>
    /// Gets or sets the extent.
    /// </summary>
    /// <value>
    /// The extent.
    /// </value>
    public Size Extent
    {
      get { return _extent; }
      set
      {
        // This is the arranged size less this control's padding plus the content margins, floored
        // at 0. For example, 300 wide with padding 2+2 and margins 10+10 gives 316.
        _extent = new Size(
          Math.Max(0, value.Width - (Padding.Left + Padding.Right) + (UserContentMargin.Left + UserContentMargin.Right)),
          Math.Max(0, value.Height - (Padding.Top + Padding.Bottom) + (UserContentMargin.Top + UserContentMargin.Bottom)));

        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the user content margin.
    /// </summary>
    /// <value>
    /// The user content margin.
    /// </value>
    public Thickness UserContentMargin
    {
      get { return _ucMargin; }
      set
      {
        _ucMargin = value;

        // A margin change moves the allowed area, so the current position is clamped again.
        UpdateX(X);
        UpdateY(Y);

        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Returns the <see cref="T:System.Windows.Size" /> that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </summary>
    /// <param name="arrangeBounds">The computed size that is used to arrange the content.</param>
    /// <returns>
    /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </returns>
    protected override Size ArrangeOverride(Size arrangeBounds)
    {
      var s = base.ArrangeOverride(arrangeBounds);

      // Before Loaded, _window is still empty and the extent is not kept.
      if (IsLoaded)
        Extent = s;

      return s;
    }

    /// <summary>
    /// Safes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="default">The default value.</param>
    /// <returns></returns>
    private static double Safe(double? value, double @default = 0)
    {
      // WPF leaves an unset Width or Height as NaN. NaN and null both fall back to the default.
      if (value.HasValue && !double.IsNaN(value.Value))
        return value.Value;

      return @default;
    }

    /// <summary>
    /// Updates the X.
    /// </summary>
    /// <param name="x">The x.</param>
    private void UpdateX(double x)
    {
      if (Double.IsNaN(x))
        return;

      var wWidth = _window.Width;
      // Only a negative right margin shortens the occupied width. A positive one is not reserved
      // here.
      var wWidth2 = UserContentWidth() + Math.Min(0, UserContentMargin.Right);

      if (x < UserContentMargin.Left)
      {
        x = UserContentMargin.Left;
      }

      if ((x + wWidth2) > wWidth)
      {
        // Pushes the content back against the right edge, but never left of 0.
        x = Math.Max(0, wWidth - wWidth2);
      }

      // NOTE: if close to bounds, snap to it
      if ((x + wWidth2) > (wWidth - 1))
      {
        // Within one unit of the right edge, x is floored so a fraction doesn't carry past it.
        // With window 800 and content 300, 499.6 becomes 499.
        x = Math.Floor(x);
      }

      // Margin stores the position. Left is x minus padding, so X reads back exactly x.
      Margin = new Thickness(x - Padding.Left, Margin.Top, UserContentMargin.Right - Padding.Right, UserContentMargin.Bottom - Padding.Bottom);

      NotifyPropertyChanged(nameof(X));
    }

    /// <summary>
    /// Updates the Y.
    /// </summary>
    /// <param name="y">The y.</param>
    private void UpdateY(double y)
    {
      if (Double.IsNaN(y))
        return;

      var wHeight = _window.Height;
      var wWidth2 = UserContentHeight() + Math.Min(0, UserContentMargin.Bottom);

      if (y < UserContentMargin.Top)
      {
        y = UserContentMargin.Top;
      }

      if ((y + wWidth2) > wHeight)
      {
        y = Math.Max(0, wHeight - wWidth2);
      }

      // NOTE: if close to bounds, snap to it
      if ((y + wWidth2) > (wHeight - 1))
      {
        // The same floor as for x: 299.7 becomes 299 when within one unit of the bottom.
        y = Math.Floor(y);
      }

      Margin = new Thickness(Margin.Left, y - Padding.Top, UserContentMargin.Right - Padding.Right, UserContentMargin.Bottom - Padding.Bottom);

      NotifyPropertyChanged(nameof(Y));
    }

    /// <summary>
    /// Bounds of the move
    /// </summary>
    /// <returns></returns>
    private Size Bounds()
    {
      // This is the largest X and Y that still keep the whole extent inside the window, and never
      // less than 0.
      return new Size(
        Math.Max(0, _window.Width - _extent.Width),
        Math.Max(0, _window.Height - _extent.Height));
    }

    /// <summary>
    /// Gets the width of the user content.
    /// </summary>
    /// <returns></returns>
    private double UserContentWidth()
    {
      // Takes the largest of MinWidth, Width and the laid-out width less 4. Unset values count as
      // 0.
      return Math.Max(Math.Max(Safe(UserContent.MinWidth), Safe(UserContent.Width)), Safe(MainGrid.DesiredSize.Width - 4));
    }

    /// <summary>
    /// Gets the height of the user content.
    /// </summary>
    /// <returns></returns>
    private double UserContentHeight()
    {
      return Math.Max(Math.Max(Safe(UserContent.MinHeight), Safe(UserContent.Height)), Safe(MainGrid.DesiredSize.Height - 4));
    }

    /// <summary>
    /// Considers the move.
    /// </summary>
    private void ConsiderMove()
    {
      // Opacity below 1 means a hidden re-anchor pass is still running, so this pass is deferred.
      if (Opacity == 1)
      {
        MaintainRelativePosition();
      }
      else
      {
        _move.Invoke(new Action(ConsiderMove));
      }
    }

    /// <summary>
    /// Maintains the relative position.
    /// </summary>
    private void MaintainRelativePosition()
    {
      var contentWidth = UserContentWidth();
      var contentHeight = UserContentHeight();

      // The content touches the right or bottom edge although it is smaller than the window. Park
      // it at 0,0 almost invisible and retry on a later dispatcher pass so layout can settle
      // first.
      if ((((X + contentWidth + UserContentMargin.Right) >= _window.Width && contentWidth < _window.Width) ||
           (((Y + contentHeight + UserContentMargin.Bottom) >= _window.Height && contentHeight < _window.Height)))) // NOTE: wait until user content will fit in window
      {
        _resetX = X;
        _resetY = Y;
        Opacity = 0.1;

        X = 0;
        Y = 0;

        Application.Current.Dispatcher.BeginInvoke(new Action(MaintainRelativePosition));
        return;
      }
      else if (Opacity < 1)
      {
        // The restore below changes layout. The flag is cleared on the next dispatcher pass so
        // UserContent_SizeChanged ignores only this change.
        _ignoreSizeChange = true;

        Application.Current.Dispatcher.BeginInvoke(() => _ignoreSizeChange = false);

        X = _resetX;
        Y = _resetY;
      }

      var x = X;
      var y = Y;

      var xIsRight = false;
      var yIsBottom = false;

      // The anchor point plus the stored offset gives the wanted position. With BottomRight,
      // window 800 and X 600, the offset is -200. If the window grows to 1000, x becomes 800.
      switch (UserControl.RelativePosition)
      {
        case OverlayControlRelativePosition.BottomRight:
          x = _relposOffsetX + _window.Width;
          y = _relposOffsetY + _window.Height;
          xIsRight = yIsBottom = true;
          break;

        case OverlayControlRelativePosition.BottomLeft:
          x = _relposOffsetX;
          y = _relposOffsetY + _window.Height;
          yIsBottom = true;
          break;

        case OverlayControlRelativePosition.TopRight:
          x = _relposOffsetX + _window.Width;
          y = _relposOffsetY;
          xIsRight = true;
          break;

        case OverlayControlRelativePosition.TopLeft:
          x = _relposOffsetX;
          y = _relposOffsetY;
          break;

        case OverlayControlRelativePosition.Center:
          x = _relposOffsetX + (_window.Width / 2);
          y = _relposOffsetY + (_window.Height / 2);
          break;

        case OverlayControlRelativePosition.TopCenter:
          x = _relposOffsetX + (_window.Width / 2);
          y = _relposOffsetY;
          break;

        case OverlayControlRelativePosition.BottomCenter:
          x = _relposOffsetX + (_window.Width / 2);
          y = _relposOffsetY + _window.Height;
          yIsBottom = true;
          break;

        case OverlayControlRelativePosition.CenterLeft:
          x = _relposOffsetX;
          y = _relposOffsetY + (_window.Height / 2);
          break;

        case OverlayControlRelativePosition.CenterRight:
          x = _relposOffsetX + _window.Width;
          y = _relposOffsetY + (_window.Height / 2);
          xIsRight = true;
          break;

        default:
          // Proportional case: the fraction of the free space is kept. A ratio of 0.5 with window
          // 600 and content 200 gives x = 200.
          x = _relposOffsetX * (_window.Width - UserContentWidth());
          y = _relposOffsetY * (_window.Height - UserContentHeight());
          break;
      }

      // When the content plus both margins don't fit, a right anchor keeps the right margin if
      // that alone fits, otherwise x is 0. A left anchor keeps the left margin if possible,
      // otherwise it eats into it.
      if (_window.Width <= (contentWidth + UserContentMargin.Left + UserContentMargin.Right))
      {
        if (xIsRight)
        {
          if (_window.Width >= (contentWidth + UserContentMargin.Right))
            x = _window.Width - (contentWidth + UserContentMargin.Right);
          else
            x = 0;
        }
        else
        {
          if (_window.Width >= (contentWidth + UserContentMargin.Left))
            x = UserContentMargin.Left;
          else
            x = Math.Max(0, _window.Width - contentWidth);
        }
      }
      else if (x < UserContentMargin.Left)
      {
        x = UserContentMargin.Left;
      }
      else if ((_window.Width - (x + contentWidth)) < UserContentMargin.Right)
      {
        x = _window.Width - (contentWidth + UserContentMargin.Right);
      }

      if (_window.Height <= (contentHeight + UserContentMargin.Top + UserContentMargin.Bottom))
      {
        if (yIsBottom)
        {
          if (_window.Height >= (contentHeight + UserContentMargin.Bottom))
            y = _window.Height - (contentHeight + UserContentMargin.Bottom);
          else
            y = 0;
        }
        else
        {
          if (_window.Height >= (contentHeight + UserContentMargin.Top))
            y = UserContentMargin.Top;
          else
            y = Math.Max(0, _window.Height - contentHeight);
        }
      }
      else if (y < UserContentMargin.Top)
      {
        y = UserContentMargin.Top;
      }
      else if ((_window.Height - (y + contentHeight)) < UserContentMargin.Bottom)
      {
        y = _window.Height - (contentHeight + UserContentMargin.Bottom);
      }

      // Setting X and Y and raising the event happen only on a real change.
      if (X != x || Y != y)
      {
        X = x;
        Y = y;

        SendPositionChanged();
      }

      // Full opacity ends the hidden state that ConsiderMove checks.
      if (Opacity < 1)
        Opacity = 1;
    }

    internal void SendPositionChanged()
    {
      // The divisor is clamped to 1 so content as wide as the window doesn't divide by zero. X
      // 400, window 1000 and content 200 give 0.5.
      var relx = X / Math.Max(1, _window.Width - UserContentWidth());
      var rely = Y / Math.Max(1, _window.Height - UserContentHeight());

      (UserControl as VideoPlayerOverlayControl)?.RaisePositionChanged(new OverlayControlPositionChangedEventArgs(
        X + ContentPresenter.Margin.Left, Y + ContentPresenter.Margin.Top,
        relx, rely));
    }

    /// <summary>
    /// This is the inverse of the position switch in MaintainRelativePosition. Call it whenever X,
    /// Y or RelativePosition is set on purpose, or the next re-anchor moves the panel back.
    /// </summary>
    internal void UpdateRelativePositionOffsets()
    {
      switch (UserControl.RelativePosition)
      {
        case OverlayControlRelativePosition.BottomRight:
          _relposOffsetX = X - _window.Width;
          _relposOffsetY = Y - _window.Height;
          break;

        case OverlayControlRelativePosition.BottomLeft:
          _relposOffsetX = X;
          _relposOffsetY = Y - _window.Height;
          break;

        case OverlayControlRelativePosition.TopRight:
          _relposOffsetX = X - _window.Width;
          _relposOffsetY = Y;
          break;

        case OverlayControlRelativePosition.TopLeft:
          _relposOffsetX = X;
          _relposOffsetY = Y;
          break;

        case OverlayControlRelativePosition.Center:
          _relposOffsetX = X - (_window.Width / 2);
          _relposOffsetY = Y - (_window.Height / 2);
          break;

        case OverlayControlRelativePosition.TopCenter:
          _relposOffsetX = X - (_window.Width / 2);
          _relposOffsetY = Y;
          break;

        case OverlayControlRelativePosition.BottomCenter:
          _relposOffsetX = X - (_window.Width / 2);
          _relposOffsetY = Y - _window.Height;
          break;

        case OverlayControlRelativePosition.CenterLeft:
          _relposOffsetX = X;
          _relposOffsetY = Y - (_window.Height / 2);
          break;

        case OverlayControlRelativePosition.CenterRight:
          _relposOffsetX = X - _window.Width;
          _relposOffsetY = Y - (_window.Height / 2);
          break;

        default:
          _relposOffsetX = X / Math.Max(1, _window.Width - UserContentWidth());
          _relposOffsetY = Y / Math.Max(1, _window.Height - UserContentHeight());
          break;
      }
    }

    /// <summary>
    /// Does the move.
    /// </summary>
    /// <param name="hOffset">The Right offset.</param>
    /// <param name="vOffset">The Bottom offset.</param>
    internal void DoMove(double hOffset, double vOffset)
    {
      var b = Bounds();

      // Only the upper end is limited here. UpdateX and UpdateY enforce the lower end and the
      // margins.
      X = Math.Min(b.Width, X + hOffset);
      Y = Math.Min(b.Height, Y + vOffset);
    }

    /// <summary>
    /// Gets the allowed change downward.
    /// </summary>
    /// <param name="change">The change.</param>
    /// <returns></returns>
    internal double AllowedChangeDown(ref double change)
    {
      // check content limits and constrain change (height)
      double h = Math.Min(Math.Max(UserContent.ActualHeight + change, Safe(UserContent.MinHeight)), Safe(UserContent.MaxHeight, double.PositiveInfinity));

      // The height is capped at the window bottom less the bottom margin. The change is rewritten
      // to the delta actually allowed.
      if ((Y + h + UserContentMargin.Bottom) > _window.Height)
        h = _window.Height - Y - UserContentMargin.Bottom;

      change = h - UserContent.ActualHeight;
      return h;
    }

    /// <summary>
    /// Gets the allowed change upward.
    /// </summary>
    /// <param name="change">The change.</param>
    /// <param name="newY">The new Y.</param>
    /// <returns></returns>
    internal double AllowedChangeUp(ref double change, ref double newY)
    {
      // check content limits and constrain change (height)
      double h = Math.Min(Math.Max(UserContent.ActualHeight - change, Safe(UserContent.MinHeight)), Safe(UserContent.MaxHeight, double.PositiveInfinity));

      // A negative change grows the panel upward. If the new top would go above 0, the height is
      // capped so the top lands at 0. With Y 50, height 100 and change -80, the height is capped
      // at 150 instead of 180.
      if ((Y + (UserContent.ActualHeight - h)) < 0)
        h = Y + UserContent.ActualHeight;

      // The top is kept between the top margin and the window height less the bottom margin.
      newY = Math.Min(_window.Height - UserContentMargin.Bottom, Math.Max((double)UserContentMargin.Top, Y + (UserContent.ActualHeight - h)));

      // check move bounds (again)
      if ((newY + h + UserContentMargin.Bottom) > _window.Height)
        h = _window.Height - newY - UserContentMargin.Bottom;

      change = UserContent.ActualHeight - h;
      return h;
    }

    /// <summary>
    /// Gets the allowed change rightwards.
    /// </summary>
    /// <param name="change">The change.</param>
    /// <returns></returns>
    internal double AllowedChangeRight(ref double change)
    {
      // check content limits and constrain change (width)
      double w = Math.Min(Math.Max(this.UserContent.ActualWidth + change, Safe(UserContent.MinWidth)), Safe(UserContent.MaxWidth, double.PositiveInfinity));

      if ((X + w + UserContentMargin.Right) > _window.Width)
        w = _window.Width - X - UserContentMargin.Right;

      change = w - UserContent.ActualWidth;
      return w;
    }

    /// <summary>
    /// Gets the allowed change leftwards.
    /// </summary>
    /// <param name="change">The change.</param>
    /// <param name="newX">The new X.</param>
    /// <returns></returns>
    internal double AllowedChangeLeft(ref double change, ref double newX)
    {
      // check content limits and constrain change (width)
      double w = Math.Min(Math.Max(UserContent.ActualWidth - change, Safe(UserContent.MinWidth)), Safe(UserContent.MaxWidth, double.PositiveInfinity));

      // This is the same rule as AllowedChangeUp, applied to the left edge.
      if ((X + (UserContent.ActualWidth - w)) < 0)
        w = X + UserContent.ActualWidth;

      newX = Math.Min(_window.Width - UserContentMargin.Right, Math.Max((double)UserContentMargin.Left, X + (UserContent.ActualWidth - w)));

      // check move bounds (again)
      if ((newX + w + UserContentMargin.Right) > _window.Width)
        w = _window.Width - newX - UserContentMargin.Right;

      change = UserContent.ActualWidth - w;
      return w;
    }

    /// <summary>
    /// Does the down change.
    /// </summary>
    /// <param name="change">The change.</param>
    internal void DoDown(double change)
    {
      if (change == 0)
        return;

      UserContent.Height = AllowedChangeDown(ref change);
    }

    /// <summary>
    /// Does the up change.
    /// </summary>
    /// <param name="change">The change.</param>
    internal void DoUp(double change)
    {
      if (change == 0)
        return;

      double newY = Y;
      var prevHeight = UserContent.Height;

      var h = AllowedChangeUp(ref change, ref newY);
      UserContent.Height = h;
      // If Height doesn't hold exactly h (a NaN h never compares equal), the old height is
      // restored and the top stays where it is.
      if (UserContent.Height != h)
      {
        UserContent.Height = prevHeight;
        return;
      }

      // The top moves by the height change, so the bottom edge stays put.
      Margin = new Thickness(Margin.Left, newY - Padding.Top, UserContentMargin.Right - Padding.Right, UserContentMargin.Bottom - Padding.Bottom);

      NotifyPropertyChanged(nameof(Y));
    }

    /// <summary>
    /// Does the right change.
    /// </summary>
    /// <param name="change">The change.</param>
    internal void DoRight(double change)
    {
      if (change == 0)
        return;

      UserContent.Width = AllowedChangeRight(ref change);
    }

    /// <summary>
    /// Does the left change.
    /// </summary>
    /// <param name="change">The change.</param>
    internal void DoLeft(double change)
    {
      if (change == 0)
        return;

      double newX = X;
      var prevWidth = UserContent.Width;

      var w = AllowedChangeLeft(ref change, ref newX);
      UserContent.Width = w;
      // This is the same check as DoUp. Width and left edge change together or not at all.
      if (UserContent.Width != w)
      {
        UserContent.Width = prevWidth;
        return;
      }

      // The left edge moves by the width change, so the right edge stays put.
      Margin = new Thickness(newX - Padding.Left, Margin.Top, UserContentMargin.Right - Padding.Right, UserContentMargin.Bottom - Padding.Bottom);

      NotifyPropertyChanged(nameof(X));
    }

    /// <summary>
    /// Called when [loaded].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnLoaded(object sender, EventArgs e)
    {
      var parent = Utilities.FindVisualParent<Window>(this);
      if (parent == null)
        return;

      // Dividing by the scale factor puts _window in the same units as X, Y and the content sizes.
      var scale = FrameworkApplication.ScaleFactor;
      var ww = parent.ActualWidth / scale;
      var wh = parent.ActualHeight / scale;

      _window = new Size(Math.Max(0, ww), Math.Max(0, wh));

      // A missing or NaN ratio starts the panel at the left or top.
      var xr = Safe(UserControl.InitialXRatio, 0);
      var yr = Safe(UserControl.InitialYRatio, 0);

      X = xr * (ww - UserContentWidth());
      Y = yr * (wh - UserContentHeight());

      // Offsets come from the initial position before ConsiderMove uses them.
      UpdateRelativePositionOffsets();
      ConsiderMove();

      // The handlers are attached only after _window is set, so they never compare against an
      // empty window.
      if (_parentWindow != null)
        _parentWindow.SizeChanged -= ParentWindow_SizeChanged;
      _parentWindow = parent;
      parent.SizeChanged += ParentWindow_SizeChanged;
      UserContent.SizeChanged -= UserContent_SizeChanged;
      UserContent.SizeChanged += UserContent_SizeChanged;
    }

    private void Overlay_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(VideoPlayerOverlayControl.RelativePosition))
      {
        UpdateRelativePositionOffsets();
      }

      if (e.PropertyName == nameof(VideoPlayerOverlayControl.MaintainAspectRatio))
      {
        var ucWidth = UserContentWidth();
        var ucHeight = UserContentHeight();

        // The ratio is only enforced when the flag is on and both sides are positive. Otherwise it
        // is -1.
        AspectRatio = ((UserControl as VideoPlayerOverlayControl)?.MaintainAspectRatio ?? false) && ucWidth > 0 && ucHeight > 0 ? (ucWidth / ucHeight) : -1;
      }

      if (e.PropertyName == nameof(VideoPlayerOverlayControl.Margin))
      {
        if (UserControl is VideoPlayerOverlayControl videoOverlayControl)
          UserContentMargin = videoOverlayControl.Margin;
      }
    }

    /// <summary>
    /// Called when [user content size changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
    private void UserContent_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Skips changes during loading, during the restore step, and during mouse or arrow-key
      // resizing, because those paths clamp the size themselves.
      if (!IsLoaded ||
          _ignoreSizeChange ||
          Mouse.Captured is ResizeContent ||
          ((ResizeBorder.IsKeyboardFocusWithin && (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right)))))
        return;

      var widthDiff = e.PreviousSize.Width - e.NewSize.Width;
      var heightDiff = e.PreviousSize.Height - e.NewSize.Height;

      var ucWidth = UserContentWidth();
      var ucHeight = UserContentHeight();

      // Only re-anchors for a change of more than 4 in either direction, or when the content
      // touches the far edge while it would fit.
      if (Math.Abs(widthDiff) > 4 || Math.Abs(heightDiff) > 4 ||
          (((X + ucWidth) >= _window.Width && ucWidth < _window.Width) ||
          (((Y + ucHeight) >= _window.Height && ucHeight < _window.Height)))) // NOTE: wait until user content will fit in window
      {
        ConsiderMove();
      }

      AspectRatio = ((UserControl as VideoPlayerOverlayControl)?.MaintainAspectRatio ?? false) && ucWidth > 0 && ucHeight > 0 ? (ucWidth / ucHeight) : -1;
    }

    /// <summary>
    /// Handles the SizeChanged event of the ParentWindow control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
    private void ParentWindow_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // While the window is hidden its size is ignored and _window keeps the last visible size.
      if (((sender as FrameworkElement)?.IsVisible == false))
        return;

      var scale = FrameworkApplication.ScaleFactor;
      var ns = new Size(e.NewSize.Width / scale, e.NewSize.Height / scale);

      var widthDiff = ns.Width - _window.Width;
      var heightDiff = ns.Height - _window.Height;

      _window = ns;

      if (IsLoaded)
      {
        // Re-anchors only when the size in scaled units actually changed.
        if (widthDiff != 0 || heightDiff != 0)
          ConsiderMove();
      }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Notifies the property changed.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
  }
}
