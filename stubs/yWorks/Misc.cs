// Stand-in for the smaller parts of the yFiles WPF graph library (not served by the package
// registry) that the link chart (023) and knowledge graph (026) files name: the annotation attribute,
// the graph decorator (which keeps the selection and highlight looks the callers install), the graph
// copier, the highlight manager of the control, and the image exporters, which fail with
// NotSupportedException since no renderer runs here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;

namespace yWorks.Annotations
{
  /// <summary>Marks a parameter or value that is never null.</summary>
  [AttributeUsage(AttributeTargets.All)]
  public sealed class NotNullAttribute : Attribute
  {
  }
}

namespace yWorks.Graph
{
  /// <summary>The looks that a graph's items take when selected or highlighted.</summary>
  public class GraphDecorator
  {
    private static readonly ConditionalWeakTable<IGraph, GraphDecorator> _decorators = new ConditionalWeakTable<IGraph, GraphDecorator>();

    internal static GraphDecorator Of(IGraph graph) => _decorators.GetValue(graph, g => new GraphDecorator());

    public ItemDecorator<INode> NodeDecorator { get; } = new ItemDecorator<INode>();

    public ItemDecorator<IEdge> EdgeDecorator { get; } = new ItemDecorator<IEdge>();
  }

  public class ItemDecorator<T>
  {
    public LookupDecorator<T, ISelectionIndicatorInstaller> SelectionDecorator { get; } = new LookupDecorator<T, ISelectionIndicatorInstaller>();

    public LookupDecorator<T, ISelectionIndicatorInstaller> HighlightDecorator { get; } = new LookupDecorator<T, ISelectionIndicatorInstaller>();
  }

  /// <summary>Gives each item a value: one for all items, or one made by a factory.</summary>
  public class LookupDecorator<T, V>
  {
    private Func<T, V> _factory;

    public void SetImplementation(V implementation)
    {
      _factory = item => implementation;
    }

    public void SetFactory(Func<T, V> factory)
    {
      _factory = factory;
    }

    internal V Get(T item) => _factory != null ? _factory(item) : default(V);
  }

  /// <summary>Copies the items of one graph into another.</summary>
  public class GraphCopier
  {
    /// <summary>Which values are cloned rather than shared (the stand-in shares styles and tags).</summary>
    public CloneTypes Clone { get; set; }

    /// <summary>Adds copies of the source's nodes, edges, labels and bends to the target.</summary>
    public void Copy(IGraph sourceGraph, IGraph targetGraph)
    {
      var nodes = new Dictionary<INode, INode>();
      foreach (INode node in sourceGraph.Nodes)
      {
        INode copy = targetGraph.CreateNode(node.Layout, node.Style, node.Tag);
        nodes[node] = copy;
        foreach (ILabel label in node.Labels)
          targetGraph.AddLabel(copy, label.Text, label.LayoutParameter, label.Style, label.PreferredSize, label.Tag);
      }
      foreach (IEdge edge in sourceGraph.Edges)
      {
        IEdge copy = targetGraph.CreateEdge(nodes[edge.SourceNode], nodes[edge.TargetNode], edge.Style, edge.Tag);
        foreach (ILabel label in edge.Labels)
          targetGraph.AddLabel(copy, label.Text, label.LayoutParameter, label.Style, label.PreferredSize, label.Tag);
        foreach (IBend bend in edge.Bends)
          targetGraph.AddBend(copy, bend.Location);
      }
    }

    [Flags]
    public enum CloneTypes
    {
      None = 0,
      All = 1
    }
  }
}

namespace yWorks.Controls
{
  /// <summary>The highlighted items of a control.</summary>
  public class HighlightIndicatorManager
  {
    private readonly List<IModelItem> _items = new List<IModelItem>();

    public bool Enabled { get; set; } = true;

    public void AddHighlight(IModelItem item)
    {
      if (!_items.Contains(item))
        _items.Add(item);
    }

    public void ClearHighlights()
    {
      _items.Clear();
    }
  }

  /// <summary>The part of a control's world that an export shows, and at which scale.</summary>
  public class ContextConfigurator
  {
    public ContextConfigurator(RectD worldBounds, double margin = 0)
    {
      WorldBounds = worldBounds;
      Margin = margin;
    }

    private RectD WorldBounds { get; }

    private double Margin { get; }

    public double Scale { get; set; } = 1;

    public double Zoom { get; set; } = 1;

    public int ViewWidth => (int)Math.Ceiling(WorldBounds.Width * Scale + 2 * Margin);

    public int ViewHeight => (int)Math.Ceiling(WorldBounds.Height * Scale + 2 * Margin);

    /// <summary>The scale at which the world bounds are the given width.</summary>
    public double CalculateScaleForWidth(double width) => WorldBounds.Width > 0 ? (width - 2 * Margin) / WorldBounds.Width : 1;

    public double CalculateScaleForHeight(double height) => WorldBounds.Height > 0 ? (height - 2 * Margin) / WorldBounds.Height : 1;
  }

  /// <summary>Exports a control as a picture. No renderer runs here: Export throws NotSupportedException.</summary>
  public class PixelImageExporter
  {
    public PixelImageExporter(ContextConfigurator configurator)
    {
    }

    public Brush Background { get; set; }

    public string OutputFormat { get; set; }

    public void Export(CanvasControl control, Stream stream)
    {
      throw new NotSupportedException("No graph renderer is available to export a picture.");
    }
  }

  /// <summary>Exports a control as XPS. No renderer runs here: Export throws NotSupportedException.</summary>
  public class XpsExporter
  {
    public XpsExporter(ContextConfigurator configurator)
    {
    }

    public void Export(CanvasControl control, Stream stream)
    {
      throw new NotSupportedException("No graph renderer is available to export XPS.");
    }
  }
}

namespace yWorks.Controls.Input
{
  /// <summary>Tells whether a point hits something.</summary>
  public interface IHitTestable
  {
    bool IsHit(IInputModeContext context, PointD location);
  }

  /// <summary>Finds the items of a kind at a point.</summary>
  public interface IHitTester<T>
  {
    IEnumerable<T> EnumerateHits(IInputModeContext context, PointD location);
  }
}
