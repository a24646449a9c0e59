// Stand-in for the automatic layouts of the MindFusion WPF diagramming library (not served by the
// package registry), written from the model builder's (019) calls and the layout options that it
// keeps (its settings name each input). The layered layout places the nodes in layers along the links:
// each node one layer after the furthest node that links to it, layers a layer distance apart and
// nodes of a layer a node distance apart.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MindFusion.Diagramming.Wpf.Layout
{
  /// <summary>A layout that arranges the nodes of a diagram.</summary>
  public abstract class Layout : IDisposable
  {
    /// <summary>A layout holds nothing that needs releasing.</summary>
    public void Dispose()
    {
    }

    /// <summary>How separate graphs of the diagram are placed next to each other.</summary>
    public MultipleGraphsPlacement MultipleGraphsPlacement { get; set; }

    /// <summary>Arranges the diagram's nodes that take part in layout.</summary>
    public virtual bool Arrange(Diagram diagram)
    {
      var nodes = diagram.Nodes.Where(Arrangeable).ToList();
      ArrangeNodes(nodes, diagram.Links.Where(l => nodes.Contains(l.Origin) && nodes.Contains(l.Destination)).ToList(), diagram.GetContentBounds(false, true).TopLeft);
      return true;
    }

    /// <summary>Nodes that are attached to another item or held by a container move with it.</summary>
    internal static bool Arrangeable(DiagramNode node)
    {
      return !node.IgnoreLayout && node.MasterGroup == null && node.Container == null;
    }

    internal abstract void ArrangeNodes(IList<DiagramNode> nodes, IList<DiagramLink> links, Point origin);
  }

  /// <summary>Places nodes in layers along the direction of their links.</summary>
  public class LayeredLayout : Layout
  {
    /// <summary>The node placed first; null lets the layout start from the nodes without incoming links.</summary>
    public DiagramNode Root { get; set; }

    public Direction Direction { get; set; } = Direction.TopToBottom;

    public Orientation Orientation { get; set; } = Orientation.Vertical;

    public double LayerDistance { get; set; } = 20;

    public double NodeDistance { get; set; } = 20;

    public double LinkPadding { get; set; }

    public double LinksCompactFactor { get; set; }

    public Size Margins { get; set; }

    public int TimeLimit { get; set; }

    public int SwapPairIterations { get; set; }

    public bool SplitLayers { get; set; }

    public bool IgnoreNodeSize { get; set; }

    public bool StraightenLongLinks { get; set; }

    public bool EnforceLinkFlow { get; set; }

    public bool StableSort { get; set; }

    public bool GrowToFit { get; set; }

    public bool KeepGroupLayout { get; set; }

    public bool KeepRootPosition { get; set; }

    public LayeredLayoutLinkType LinkType { get; set; }

    public Anchoring Anchoring { get; set; }

    /// <summary>Arranges the given items (and the diagram's other nodes stay where they are).</summary>
    public bool Arrange(Diagram diagram, DiagramItemCollection items)
    {
      var nodes = items.OfType<DiagramNode>().Where(Arrangeable).ToList();
      var links = items.OfType<DiagramLink>().Concat(nodes.SelectMany(n => n.OutgoingLinks)).Distinct()
        .Where(l => nodes.Contains(l.Origin) && nodes.Contains(l.Destination)).ToList();
      Rect start = Root != null && nodes.Contains(Root) && KeepRootPosition ? Root.Bounds : Rect.Empty;
      Point origin = start.IsEmpty ? BoundsOf(nodes).TopLeft : start.TopLeft;
      ArrangeNodes(nodes, links, origin);
      return true;
    }

    private static Rect BoundsOf(IEnumerable<DiagramNode> nodes)
    {
      Rect bounds = Rect.Empty;
      foreach (DiagramNode node in nodes)
        bounds.Union(node.Bounds);
      return bounds.IsEmpty ? new Rect() : bounds;
    }

    internal override void ArrangeNodes(IList<DiagramNode> nodes, IList<DiagramLink> links, Point origin)
    {
      if (nodes.Count == 0)
        return;
      // Layer of a node: one after the furthest node that links to it (links that close a cycle are
      // not followed).
      var layer = nodes.ToDictionary(n => n, n => 0);
      var incoming = nodes.ToDictionary(n => n, n => links.Where(l => l.Destination == n && l.Origin != n).Select(l => l.Origin).ToList());
      var order = new List<DiagramNode>();
      var state = new Dictionary<DiagramNode, int>();
      void Visit(DiagramNode node)
      {
        state.TryGetValue(node, out int s);
        if (s != 0)
          return;
        state[node] = 1;
        foreach (DiagramNode from in incoming[node])
          if (!state.TryGetValue(from, out int fs) || fs != 1)
          {
            Visit(from);
            layer[node] = Math.Max(layer[node], layer[from] + 1);
          }
        state[node] = 2;
        order.Add(node);
      }
      if (Root != null && nodes.Contains(Root))
        Visit(Root);
      foreach (DiagramNode node in nodes)
        Visit(node);

      bool vertical = Orientation == Orientation.Vertical;
      bool reversed = Direction == Direction.BottomToTop;
      var layers = nodes.GroupBy(n => layer[n]).OrderBy(g => g.Key).Select(g => g.OrderBy(n => order.IndexOf(n)).ToList()).ToList();
      double across = origin.X + Margins.Width, along = origin.Y + Margins.Height;
      if (!vertical)
      {
        across = origin.Y + Margins.Height;
        along = origin.X + Margins.Width;
      }
      var depth = layers.Select(l => l.Max(n => vertical ? n.Bounds.Height : n.Bounds.Width)).ToList();
      double total = depth.Sum() + LayerDistance * (layers.Count - 1);
      double position = reversed ? along + total : along;
      for (int i = 0; i < layers.Count; i++)
      {
        double offset = across;
        if (reversed)
          position -= depth[i];
        foreach (DiagramNode node in layers[i])
        {
          Rect b = node.Bounds;
          node.Bounds = vertical ? new Rect(offset, position, b.Width, b.Height) : new Rect(position, offset, b.Width, b.Height);
          offset += (vertical ? b.Width : b.Height) + NodeDistance;
        }
        position = reversed ? position - LayerDistance : position + depth[i] + LayerDistance;
      }
      foreach (DiagramLink link in links)
        link.Route();
    }
  }

  // The enumerations below list the members that the callers name; they are numbered in the order of
  // their names.

  public enum Direction
  {
    BottomToTop,
    LeftToRight,
    Straight,
    TopToBottom
  }

  public enum Orientation
  {
    Horizontal,
    Vertical
  }

  public enum MultipleGraphsPlacement
  {
    Horizontal,
    HorizontalSortAscending,
    HorizontalSortDescending,
    LeftToRightNoEmptyLines,
    MinimalArea,
    Vertical,
    VerticalSortAscending,
    VerticalSortDescending
  }

  public enum LayeredLayoutLinkType
  {
    ConnectedDirectly,
    SharesEndPoints
  }
}
