using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework.DragDrop
{
  /// <summary>The adorners a drop target may ask for (DropInfo.DropTargetAdorner).</summary>
  public static class DropTargetAdorners
  {
    /// <summary>Highlights the item under the mouse (a drop into it).</summary>
    public static Type Highlight => typeof(DropTargetHighlightAdorner);

    /// <summary>Draws a line where the dropped items go (a drop between items).</summary>
    public static Type Insert => typeof(DropTargetInsertionAdorner);
  }

  /// <summary>Shows on the target's items where a drop goes; made by type (DropTargetAdorners) on the target's items presenter.</summary>
  public abstract class DropTargetAdorner : Adorner
  {
    private readonly AdornerLayer _layer;

    protected DropTargetAdorner(UIElement adornedElement) : base(adornedElement)
    {
      IsHitTestVisible = false;
      _layer = AdornerLayer.GetAdornerLayer(adornedElement);
      _layer?.Add(this);
    }

    /// <summary>The drop it shows.</summary>
    public DropInfo DropInfo { get; set; }

    /// <summary>Takes the adorner off its element.</summary>
    public void Detatch() => _layer?.Remove(this);

    /// <summary>Makes the adorner of the type on the element.</summary>
    internal static DropTargetAdorner Create(Type type, UIElement adornedElement) =>
      (DropTargetAdorner)Activator.CreateInstance(type, adornedElement);
  }

  /// <summary>A frame around the item under the mouse.</summary>
  public class DropTargetHighlightAdorner : DropTargetAdorner
  {
    public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
    {
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      if (DropInfo?.VisualTargetItem is UIElement item)
      {
        Rect bounds = item.TransformToAncestor(AdornedElement).TransformBounds(new Rect(item.RenderSize));
        drawingContext.DrawRoundedRectangle(null, new Pen(SystemColors.HighlightBrush, 2), bounds, 2, 2);
      }
    }
  }

  /// <summary>A line before the item where the dropped items go (after the last one at the end).</summary>
  public class DropTargetInsertionAdorner : DropTargetAdorner
  {
    public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
    {
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      if (!(DropInfo?.VisualTargetItem is UIElement item))
        return;
      Rect bounds = item.TransformToAncestor(AdornedElement).TransformBounds(new Rect(item.RenderSize));
      bool vertical = DropInfo.VisualTargetOrientation == System.Windows.Controls.Orientation.Vertical;
      bool after = DropInfo.InsertIndex > (DropInfo.VisualTarget as System.Windows.Controls.ItemsControl)?.ItemContainerGenerator.IndexFromContainer(item);
      var pen = new Pen(SystemColors.HighlightBrush, 2);
      if (vertical)
      {
        double y = after ? bounds.Bottom : bounds.Top;
        drawingContext.DrawLine(pen, new Point(bounds.Left, y), new Point(bounds.Right, y));
      }
      else
      {
        double x = after ? bounds.Right : bounds.Left;
        drawingContext.DrawLine(pen, new Point(x, bounds.Top), new Point(x, bounds.Bottom));
      }
    }
  }

  /// <summary>Shows the dragged data beside the mouse while it moves over the application.</summary>
  internal class DragAdorner : Adorner
  {
    private readonly UIElement _content;
    private readonly AdornerLayer _layer;

    public DragAdorner(UIElement adornedElement, UIElement content) : base(adornedElement)
    {
      _content = content;
      IsHitTestVisible = false;
      AddVisualChild(_content);
      _layer = AdornerLayer.GetAdornerLayer(adornedElement);
      _layer?.Add(this);
    }

    /// <summary>The mouse's position relative to the adorned element.</summary>
    public Point MousePosition { get; set; }

    public void Detatch() => _layer?.Remove(this);

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => _content;

    protected override Size MeasureOverride(Size constraint)
    {
      _content.Measure(constraint);
      return _content.DesiredSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      _content.Arrange(new Rect(finalSize));
      return finalSize;
    }

    public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
    {
      var result = new GeneralTransformGroup();
      result.Children.Add(base.GetDesiredTransform(transform));
      result.Children.Add(new TranslateTransform(MousePosition.X + 8, MousePosition.Y + 8));
      return result;
    }
  }
}
