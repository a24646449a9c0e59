// Stand-in for the styles of the yFiles WPF graph library (yWorks.Graph.Styles; not served by the
// package registry), written from the link chart (023) and knowledge graph (026) calls. A style here
// keeps the values it is given (pens, brushes, arrows, fonts); no renderer draws it.
using System;
using System.Windows;
using System.Windows.Media;
using yWorks.Controls;
using yWorks.Geometry;

namespace yWorks.Graph.Styles
{
  /// <summary>How a node looks.</summary>
  public interface INodeStyle
  {
  }

  /// <summary>How an edge looks.</summary>
  public interface IEdgeStyle
  {
  }

  /// <summary>How a label looks.</summary>
  public interface ILabelStyle
  {
  }

  /// <summary>A base for node styles that make their own visuals (no renderer asks for them here).</summary>
  public abstract class NodeStyleBase<TVisual> : INodeStyle where TVisual : Visual
  {
    protected abstract TVisual CreateVisual(IRenderContext context, INode node);

    protected virtual TVisual UpdateVisual(IRenderContext context, TVisual oldVisual, INode node)
    {
      return CreateVisual(context, node);
    }
  }

  /// <summary>A node drawn as a shape with a pen and a brush.</summary>
  public class ShapeNodeStyle : INodeStyle
  {
    public Pen Pen { get; set; }

    public Brush Brush { get; set; }

    public ShapeNodeShape Shape { get; set; }
  }

  public enum ShapeNodeShape
  {
    Ellipse
  }

  /// <summary>A style with arrows at the ends of its edges.</summary>
  public interface IArrowOwner
  {
    Arrow SourceArrow { get; }

    Arrow TargetArrow { get; }
  }

  /// <summary>An edge drawn as a polyline with arrows.</summary>
  public class PolylineEdgeStyle : IEdgeStyle, IArrowOwner
  {
    public Pen Pen { get; set; }

    public double SmoothingLength { get; set; }

    public Arrow SourceArrow { get; set; } = Arrows.None;

    public Arrow TargetArrow { get; set; } = Arrows.None;
  }

  /// <summary>An edge drawn with bridges where it crosses others.</summary>
  public class BridgeEdgeStyle : IEdgeStyle, IArrowOwner
  {
    public Pen Pen { get; set; }

    public double Height { get; set; }

    public Arrow SourceArrow { get; set; } = Arrows.None;

    public Arrow TargetArrow { get; set; } = Arrows.None;
  }

  /// <summary>An edge that is not drawn.</summary>
  public sealed class VoidEdgeStyle : IEdgeStyle
  {
    public static VoidEdgeStyle Instance { get; } = new VoidEdgeStyle();

    private VoidEdgeStyle()
    {
    }
  }

  /// <summary>A label that is not drawn.</summary>
  public sealed class VoidLabelStyle : ILabelStyle
  {
    public static VoidLabelStyle Instance { get; } = new VoidLabelStyle();

    private VoidLabelStyle()
    {
    }
  }

  /// <summary>A label drawn as text.</summary>
  public class DefaultLabelStyle : ILabelStyle
  {
    public Brush BackgroundBrush { get; set; }

    public Brush TextBrush { get; set; } = Brushes.Black;

    public double TextSize { get; set; } = 12;

    public Typeface Typeface { get; set; }

    public InsetsD Insets { get; set; }
  }

  /// <summary>An arrow at an end of an edge.</summary>
  public class Arrow
  {
    public ArrowType Type { get; set; }

    public Pen Pen { get; set; }

    public Brush Brush { get; set; }

    public double Scale { get; set; } = 1;

    public double CropLength { get; set; }
  }

  /// <summary>The stock arrows.</summary>
  public static class Arrows
  {
    public static Arrow None { get; } = new Arrow { Type = ArrowType.None };
  }

  // The enumerations below list the members that the callers name; they are numbered in the order of
  // their names.

  public enum ArrowType
  {
    Block,
    Circle,
    Crows_foot_many,
    Dash,
    Diamond,
    None,
    Plain,
    Short,
    Triangle
  }

  /// <summary>How a decoration scales with the zoom.</summary>
  public enum StyleDecorationZoomPolicy
  {
    Mixed,
    WorldCoordinates
  }

  /// <summary>Shows selected or highlighted edges with another style.</summary>
  public class EdgeStyleDecorationInstaller : ISelectionIndicatorInstaller
  {
    public IEdgeStyle EdgeStyle { get; set; }

    public StyleDecorationZoomPolicy ZoomPolicy { get; set; }
  }

  /// <summary>Shows selected or highlighted nodes with another style.</summary>
  public class NodeStyleDecorationInstaller : ISelectionIndicatorInstaller
  {
    public INodeStyle NodeStyle { get; set; }

    public InsetsD Margins { get; set; }

    public StyleDecorationZoomPolicy ZoomPolicy { get; set; }
  }
}
