// Stand-in for the diagram view of the MindFusion WPF diagramming library (not served by the package
// registry), written from the model builder's (019) calls: the scrolling, zooming control that shows
// a diagram. Zoom, scroll position and viewport are kept as numbers and converted between view and
// diagram units; it is a plain WPF control that draws nothing.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.Diagramming.Wpf
{
  /// <summary>A control that shows a diagram at a zoom factor and scroll position.</summary>
  public class DiagramView : Control
  {
    private Diagram _diagram;
    private double _zoomFactor = 100;
    private double _scrollX;
    private double _scrollY;

    public Diagram Diagram
    {
      get { return _diagram; }
      set
      {
        if (_diagram == value)
          return;
        if (_diagram != null)
          _diagram.View = null;
        _diagram = value;
        if (_diagram != null)
          _diagram.View = this;
        DiagramChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public Behavior Behavior { get; set; }

    public event EventHandler DiagramChanged;

    public event EventHandler ZoomFactorChanged;

    public event EventHandler ScrollChanged;

    /// <summary>The zoom in percent.</summary>
    public double ZoomFactor
    {
      get { return _zoomFactor; }
      set
      {
        value = Math.Max(1, value);
        if (_zoomFactor == value)
          return;
        _zoomFactor = value;
        ZoomFactorChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>The left of the view, in diagram units.</summary>
    public double ScrollX
    {
      get { return _scrollX; }
      set { _scrollX = value; ScrollChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>The top of the view, in diagram units.</summary>
    public double ScrollY
    {
      get { return _scrollY; }
      set { _scrollY = value; ScrollChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>The part of the diagram in view, in diagram units.</summary>
    public Rect Viewport => new Rect(_scrollX, _scrollY, ActualWidth * 100 / _zoomFactor, ActualHeight * 100 / _zoomFactor);

    /// <summary>Zooms while keeping the pivot (in diagram units) where it is in the view.</summary>
    public void SetZoomFactor(double zoomFactor, Point pivot)
    {
      Point pivotInView = DiagramToView(pivot);
      ZoomFactor = zoomFactor;
      ScrollTo(new Point(pivot.X - pivotInView.X * 100 / _zoomFactor, pivot.Y - pivotInView.Y * 100 / _zoomFactor));
    }

    /// <summary>Zooms so that the rectangle fills the view and scrolls to it.</summary>
    public void ZoomToRect(Rect rect)
    {
      if (rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0)
        return;
      if (ActualWidth > 0 && ActualHeight > 0)
        ZoomFactor = 100 * Math.Min(ActualWidth / rect.Width, ActualHeight / rect.Height);
      ScrollTo(rect.TopLeft);
    }

    public void ScrollTo(Point point)
    {
      _scrollX = point.X;
      _scrollY = point.Y;
      ScrollChanged?.Invoke(this, EventArgs.Empty);
    }

    public Point ViewToDiagram(Point point)
    {
      return new Point(_scrollX + point.X * 100 / _zoomFactor, _scrollY + point.Y * 100 / _zoomFactor);
    }

    public Point DiagramToView(Point point)
    {
      return new Point((point.X - _scrollX) * _zoomFactor / 100, (point.Y - _scrollY) * _zoomFactor / 100);
    }

    public Rect DiagramToView(Rect rect)
    {
      return rect.IsEmpty ? rect : new Rect(DiagramToView(rect.TopLeft), DiagramToView(rect.BottomRight));
    }
  }
}
