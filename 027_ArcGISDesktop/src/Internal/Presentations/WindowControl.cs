using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// A small window over a presentation's page (the popups of an identify): a bar that moves it, collapses its
  /// content and closes it, over the content added with AddChild. It lies in a WindowControlContainer, which
  /// places it by its top left corner.
  /// </summary>
  internal class WindowControl : Border
  {
    private readonly Grid _content = new Grid();
    private readonly Button _collapseButton = new Button { Content = "\u25B4", Width = 20, Margin = new Thickness(2) };
    private readonly Button _closeButton = new Button { Content = "\u2715", Width = 20, Margin = new Thickness(2) };
    private readonly DockPanel _titleBar = new DockPanel { Background = Brushes.Transparent, LastChildFill = true };
    private Point _dragStart;
    private Point _positionAtDragStart;
    private bool _isMoving;

    public WindowControl()
    {
      BorderThickness = new Thickness(1);
      BorderBrush = Brushes.Gray;
      Background = Brushes.White;

      DockPanel.SetDock(_closeButton, Dock.Right);
      DockPanel.SetDock(_collapseButton, Dock.Right);
      _titleBar.Children.Add(_closeButton);
      _titleBar.Children.Add(_collapseButton);
      _titleBar.Children.Add(new Border { MinHeight = 20 });

      var panel = new DockPanel();
      DockPanel.SetDock(_titleBar, Dock.Top);
      panel.Children.Add(_titleBar);
      panel.Children.Add(_content);
      Child = panel;

      _closeButton.Click += (s, e) => Close();
      _collapseButton.Click += (s, e) => IsCollapsed = !IsCollapsed;
      _titleBar.MouseLeftButtonDown += TitleBar_MouseLeftButtonDown;
      _titleBar.MouseMove += TitleBar_MouseMove;
      _titleBar.MouseLeftButtonUp += TitleBar_MouseLeftButtonUp;
    }

    /// <summary>Called when the window is closed from its bar.</summary>
    public Action CloseAction { get; set; }

    public Action OnMoveStarted { get; set; }

    public Action OnMoveFinished { get; set; }

    /// <summary>Told of the window's closing, collapsing and moves (a full screen window that keeps the others in step).</summary>
    public IWindowControlSync WindowControlSync { get; set; }

    public Point Position
    {
      get
      {
        double left = Canvas.GetLeft(this), top = Canvas.GetTop(this);
        return new Point(double.IsNaN(left) ? 0.0 : left, double.IsNaN(top) ? 0.0 : top);
      }
      set
      {
        Canvas.SetLeft(this, value.X);
        Canvas.SetTop(this, value.Y);
      }
    }

    /// <summary>Only the bar shows while collapsed.</summary>
    public bool IsCollapsed
    {
      get => _content.Visibility != Visibility.Visible;
      set
      {
        if (value == IsCollapsed)
          return;
        _content.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
        _collapseButton.Content = value ? "\u25BE" : "\u25B4";
        WindowControlSync?.OnCollapsed(value);
      }
    }

    public void AddChild(UIElement child)
    {
      if (child != null && !_content.Children.Contains(child))
        _content.Children.Add(child);
    }

    public void RemoveChild(UIElement child)
    {
      if (child != null)
        _content.Children.Remove(child);
    }

    /// <summary>Takes the size and place of the other window (the same popup shown on another screen).</summary>
    public void SyncSizeAndPosition(WindowControl other)
    {
      if (other == null || other == this)
        return;
      Width = other.ActualWidth > 0 ? other.ActualWidth : other.Width;
      Height = other.ActualHeight > 0 ? other.ActualHeight : other.Height;
      Position = other.Position;
    }

    private void Close()
    {
      CloseAction?.Invoke();
      WindowControlSync?.OnClosed();
    }

    private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (!(Parent is UIElement container))
        return;
      _dragStart = e.GetPosition(container);
      _positionAtDragStart = Position;
      _isMoving = _titleBar.CaptureMouse();
      if (!_isMoving)
        return;
      OnMoveStarted?.Invoke();
      WindowControlSync?.OnMoveStarted();
      e.Handled = true;
    }

    private void TitleBar_MouseMove(object sender, MouseEventArgs e)
    {
      if (!_isMoving || !(Parent is UIElement container))
        return;
      Vector moved = e.GetPosition(container) - _dragStart;
      Position = _positionAtDragStart + moved;
    }

    private void TitleBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (!_isMoving)
        return;
      _isMoving = false;
      _titleBar.ReleaseMouseCapture();
      OnMoveFinished?.Invoke();
      WindowControlSync?.OnMoveFinished();
      e.Handled = true;
    }
  }

  /// <summary>
  /// The layer over a presentation's page that holds its WindowControls.
  /// </summary>
  internal class WindowControlContainer : Canvas
  {
    /// <summary>A new window at the given top left corner and of the given size, added to this layer.</summary>
    public WindowControl CreateWindowControl(Point position, Size size)
    {
      var windowControl = new WindowControl { Width = size.Width, Height = size.Height, Position = position };
      Children.Add(windowControl);
      return windowControl;
    }
  }
}
