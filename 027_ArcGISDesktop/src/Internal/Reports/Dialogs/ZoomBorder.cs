using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  /// <summary>
  /// The report preview's page area: zooms its child by a step (the preview's zoom in and out buttons, or
  /// the wheel about the point under the cursor), pans it with a left drag, and Reset shows the whole page.
  /// </summary>
  internal class ZoomBorder : Border
  {
    private const double MinScale = 0.2;
    private const double MaxScale = 8.0;

    private UIElement _child;
    private Point _origin;
    private Point _start;

    public ZoomBorder()
    {
      MouseWheel += OnMouseWheel;
      MouseLeftButtonDown += OnMouseLeftButtonDown;
      MouseLeftButtonUp += OnMouseLeftButtonUp;
      MouseMove += OnMouseMove;
    }

    public override UIElement Child
    {
      get => base.Child;
      set
      {
        if (value != null && value != Child)
        {
          _child = value;
          var group = new TransformGroup();
          group.Children.Add(new ScaleTransform());
          group.Children.Add(new TranslateTransform());
          _child.RenderTransform = group;
          _child.RenderTransformOrigin = new Point(0.0, 0.0);
        }
        base.Child = value;
      }
    }

    /// <summary>Back to the whole page: scale 1, no offset.</summary>
    public void Reset()
    {
      if (_child == null)
        return;
      var scale = GetScaleTransform();
      scale.ScaleX = scale.ScaleY = 1.0;
      var translate = GetTranslateTransform();
      translate.X = translate.Y = 0.0;
    }

    /// <summary>Changes the scale by the given step (0.2 zooms in by 20%) about the middle of the area.</summary>
    public void Zoom(double step)
    {
      Zoom(step, new Point(ActualWidth / 2.0, ActualHeight / 2.0));
    }

    // Keeps the point of the area given (in this border's coordinates) where it is.
    private void Zoom(double step, Point center)
    {
      if (_child == null)
        return;
      var scale = GetScaleTransform();
      var translate = GetTranslateTransform();
      double newScale = scale.ScaleX + step;
      if (newScale < MinScale || newScale > MaxScale)
        return;

      double childX = (center.X - translate.X) / scale.ScaleX;
      double childY = (center.Y - translate.Y) / scale.ScaleY;
      scale.ScaleX = scale.ScaleY = newScale;
      translate.X = center.X - childX * newScale;
      translate.Y = center.Y - childY * newScale;
    }

    private ScaleTransform GetScaleTransform() =>
      (ScaleTransform)((TransformGroup)_child.RenderTransform).Children.First(tr => tr is ScaleTransform);

    private TranslateTransform GetTranslateTransform() =>
      (TranslateTransform)((TransformGroup)_child.RenderTransform).Children.First(tr => tr is TranslateTransform);

    private void OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (_child == null)
        return;
      Zoom(e.Delta > 0 ? 0.2 : -0.2, e.GetPosition(this));
      e.Handled = true;
    }

    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (_child == null)
        return;
      var translate = GetTranslateTransform();
      _start = e.GetPosition(this);
      _origin = new Point(translate.X, translate.Y);
      Cursor = Cursors.Hand;
      _child.CaptureMouse();
    }

    private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (_child == null)
        return;
      _child.ReleaseMouseCapture();
      Cursor = Cursors.Arrow;
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      if (_child == null || !_child.IsMouseCaptured)
        return;
      var translate = GetTranslateTransform();
      Vector moved = _start - e.GetPosition(this);
      translate.X = _origin.X - moved.X;
      translate.Y = _origin.Y - moved.Y;
    }
  }
}
