// Stand-in for the layout algorithms of the yFiles WPF graph library (yWorks.Layout and its
// namespaces; not served by the package registry), written from the link chart (023) and knowledge
// graph (026) calls. Each layout keeps the inputs that its callers set (orientation, distances,
// policies, the items its layout data selects). Run on a graph, a layout places the nodes simply:
// circular layouts on a circle, radial and balloon layouts on rings around the first node, organic
// layouts on a grid, the others in layers along the edges; the edge routers straighten the edges
// they route. Stages pass the graph on to their core layout; a partial layout moves only the
// affected nodes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;

namespace yWorks.Layout
{
  /// <summary>
  /// LayoutExecutor.Start runs a layout through LayoutAlgorithm.Run, which hands every node of the
  /// graph to Arrange; a layout that does not derive from LayoutAlgorithm leaves the graph
  /// untouched. A stage first calls its core layout's Arrange and then straightens or filters, so a
  /// chain of stages works from the inside out, and PartialLayout narrows the node list before
  /// passing it on. Each algorithm finds its own data through Find, which flattens the parts joined
  /// by CombineWith and takes the first part of the matching type. Unset item sets and mappings
  /// give the default that each caller passes, so an unset set of affected edges means all edges,
  /// and an unset centre set means no chosen centre.
  /// </summary>
  public interface ILayoutAlgorithm
  {
  }

  /// <summary>A layout step that wraps a core layout.</summary>
  public interface ILayoutStage : ILayoutAlgorithm
  {
    ILayoutAlgorithm CoreLayout { get; set; }
  }

  /// <summary>A set of items given by one item, a list, a mapper to true, or a predicate.</summary>
  public class ItemCollection<T>
  {
    public T Item { get; set; }

    public IEnumerable<T> Source { get; set; }

    public IMapper<T, bool> Mapper { get; set; }

    public Predicate<T> Delegate { get; set; }

    internal bool IsSet => Item != null || Source != null || Mapper != null || Delegate != null;

    /// <summary>Whether the item belongs to the set; when nothing is set, the answer given.</summary>
    internal bool Includes(T item, bool whenUnset)
    {
      if (!IsSet)
        return whenUnset;
      return (Item != null && Equals(Item, item)) || (Source != null && Source.Contains(item)) || (Mapper != null && Mapper[item]) || (Delegate != null && Delegate(item));
    }
  }

  /// <summary>A value for each item, given by a constant, a mapper or a function.</summary>
  public class ItemMapping<TItem, TValue>
  {
    public TValue Constant { get; set; }

    public IMapper<TItem, TValue> Mapper { get; set; }

    public Func<TItem, TValue> Delegate { get; set; }

    internal TValue Get(TItem item, TValue whenUnset)
    {
      if (Delegate != null)
        return Delegate(item);
      if (Mapper != null)
        return Mapper[item];
      return Equals(Constant, default(TValue)) ? whenUnset : Constant;
    }
  }

  /// <summary>What a layout is told about the items of a graph.</summary>
  public abstract class LayoutData
  {
    public LayoutData CombineWith(LayoutData data)
    {
      return new CompositeLayoutData(this, data);
    }

    internal virtual IEnumerable<LayoutData> Parts
    {
      get { yield return this; }
    }

    internal T Find<T>() where T : LayoutData => Parts.OfType<T>().FirstOrDefault();
  }

  internal sealed class CompositeLayoutData : LayoutData
  {
    private readonly LayoutData[] _parts;

    internal CompositeLayoutData(params LayoutData[] parts)
    {
      _parts = parts;
    }

    internal override IEnumerable<LayoutData> Parts => _parts.Where(p => p != null).SelectMany(p => p.Parts);
  }

  /// <summary>Places the nodes of a graph; the layouts and stages below derive from it.</summary>
  public abstract class LayoutAlgorithm : ILayoutAlgorithm
  {
    internal abstract void Arrange(IGraph graph, IList<INode> nodes, LayoutData data);

    /// <summary>Runs a layout on all nodes of the graph.</summary>
    internal static void Run(ILayoutAlgorithm layout, IGraph graph, LayoutData data)
    {
      if (layout is LayoutAlgorithm algorithm)
        algorithm.Arrange(graph, graph.Nodes.ToList(), data);
    }

    internal static void Straighten(IGraph graph, IEnumerable<IEdge> edges)
    {
      foreach (IEdge edge in edges.ToList())
        foreach (IBend bend in edge.Bends.ToList())
          graph.Remove(bend);
    }

    internal static void PlaceLayered(IGraph graph, IList<INode> nodes, LayoutOrientation orientation, double layerDistance, double nodeDistance)
    {
      if (nodes.Count == 0)
        return;
      var set = new HashSet<INode>(nodes);
      var layer = nodes.ToDictionary(n => n, n => 0);
      var state = new Dictionary<INode, int>();
      void Visit(INode node)
      {
        state.TryGetValue(node, out int s);
        if (s != 0)
          return;
        state[node] = 1;
        foreach (INode from in graph.Predecessors(node).Where(set.Contains))
          if (!state.TryGetValue(from, out int fs) || fs != 1)
          {
            Visit(from);
            layer[node] = Math.Max(layer[node], layer[from] + 1);
          }
        state[node] = 2;
      }
      foreach (INode node in nodes)
        Visit(node);
      double startX = nodes.Min(n => n.Layout.X), startY = nodes.Min(n => n.Layout.Y);
      bool vertical = orientation == LayoutOrientation.TopToBottom || orientation == LayoutOrientation.BottomToTop;
      bool reversed = orientation == LayoutOrientation.BottomToTop || orientation == LayoutOrientation.RightToLeft;
      var layers = nodes.GroupBy(n => layer[n]).OrderBy(g => reversed ? -g.Key : g.Key).ToList();
      double along = 0;
      foreach (var group in layers)
      {
        double across = 0, depth = 0;
        foreach (INode node in group)
        {
          RectD r = node.Layout;
          graph.SetNodeLayout(node, vertical ? new RectD(startX + across, startY + along, r.Width, r.Height) : new RectD(startX + along, startY + across, r.Width, r.Height));
          across += (vertical ? r.Width : r.Height) + nodeDistance;
          depth = Math.Max(depth, vertical ? r.Height : r.Width);
        }
        along += depth + layerDistance;
      }
    }

    internal static void PlaceOnCircle(IGraph graph, IList<INode> nodes, PointD center, double radius)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        double angle = 2 * Math.PI * i / nodes.Count;
        graph.SetNodeCenter(nodes[i], new PointD(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle)));
      }
    }

    internal static PointD CenterOf(IList<INode> nodes)
    {
      return nodes.Count == 0 ? new PointD() : new PointD(nodes.Average(n => n.Layout.Center.X), nodes.Average(n => n.Layout.Center.Y));
    }

    internal static double Spacing(IList<INode> nodes)
    {
      return nodes.Count == 0 ? 0 : nodes.Max(n => Math.Max(n.Layout.Width, n.Layout.Height)) + 20;
    }
  }

  /// <summary>A layout with a labeling step, an orientation and stages run before it.</summary>
  public abstract class MultiStageLayout : LayoutAlgorithm
  {
    private readonly List<ILayoutStage> _stages = new List<ILayoutStage>();

    public ILayoutStage Labeling { get; set; }

    public LayoutOrientation LayoutOrientation { get; set; } = LayoutOrientation.TopToBottom;

    public bool IntegratedEdgeLabeling { get; set; }

    /// <summary>
    /// Stages added here or by PrependStage are only stored, and Labeling is only stored as well:
    /// this stub's Arrange never runs any of them, whereas yFiles runs a multi-stage layout's
    /// stages and labeling around its core layout.
    /// </summary>
    public void AppendStage(ILayoutStage stage)
    {
      _stages.Add(stage);
    }

    public void PrependStage(ILayoutStage stage)
    {
      _stages.Insert(0, stage);
    }

    internal override void Arrange(IGraph graph, IList<INode> nodes, LayoutData data)
    {
      Place(graph, nodes, data);
      Straighten(graph, graph.Edges.Where(e => nodes.Contains(e.SourceNode) || nodes.Contains(e.TargetNode)));
    }

    internal virtual void Place(IGraph graph, IList<INode> nodes, LayoutData data)
    {
      PlaceLayered(graph, nodes, LayoutOrientation, 40, 20);
    }
  }

  /// <summary>
  /// Routes the self-loops (edges from a node to itself) around their node's top right corner, the
  /// loops of one node stacked outwards; other edges are left as they are.
  /// </summary>
  public class SelfLoopRouter : LayoutStageBase
  {
    /// <summary>The distance of a node's first loop from the node, and between its loops.</summary>
    public double LineDistance { get; set; } = 10;

    internal override void Arrange(IGraph graph, IList<INode> nodes, LayoutData data)
    {
      base.Arrange(graph, nodes, data);
      foreach (var loops in graph.Edges.Where(e => e.SourceNode == e.TargetNode).GroupBy(e => e.SourceNode).ToList())
      {
        var box = loops.Key.Layout;
        double offset = LineDistance;
        foreach (IEdge loop in loops)
        {
          foreach (IBend bend in loop.Bends.ToList())
            graph.Remove(bend);
          graph.AddBend(loop, new PointD(box.X + box.Width * 0.75, box.Y - offset));
          graph.AddBend(loop, new PointD(box.X + box.Width + offset, box.Y - offset));
          graph.AddBend(loop, new PointD(box.X + box.Width + offset, box.Y + box.Height * 0.25));
          offset += LineDistance;
        }
      }
    }
  }

  /// <summary>A stage that passes the graph to its core layout.</summary>
  public abstract class LayoutStageBase : LayoutAlgorithm, ILayoutStage
  {
    public ILayoutAlgorithm CoreLayout { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, LayoutData data)
    {
      (CoreLayout as LayoutAlgorithm)?.Arrange(graph, nodes, data);
    }
  }

  /// <summary>Runs a layout on the graph of a control and tells when it is done.</summary>
  public class LayoutExecutor
  {
    private readonly GraphControl _control;
    private readonly ILayoutAlgorithm _layout;
    private bool _cancelled;

    public LayoutExecutor(GraphControl control, ILayoutAlgorithm layout)
    {
      _control = control;
      _layout = layout;
    }

    public LayoutData LayoutData { get; set; }

    public bool RunInThread { get; set; }

    public bool AnimateViewport { get; set; }

    public bool EasedAnimation { get; set; }

    public TimeSpan Duration { get; set; }

    public bool IsRunning { get; private set; }

    public event EventHandler<LayoutEventArgs> LayoutFinished;

    /// <summary>Lays out the control's graph, then fits it into view when asked.</summary>
    public Task Start()
    {
      IsRunning = true;
      Exception error = null;
      try
      {
        if (!_cancelled)
          LayoutAlgorithm.Run(_layout, _control.Graph, LayoutData);
        if (AnimateViewport)
          _control.FitGraphBounds();
      }
      catch (Exception e)
      {
        error = e;
      }
      finally
      {
        IsRunning = false;
      }
      LayoutFinished?.Invoke(this, new LayoutEventArgs(error));
      return Task.CompletedTask;
    }

    public Task Stop()
    {
      IsRunning = false;
      return Task.CompletedTask;
    }

    public void Cancel()
    {
      _cancelled = true;
      IsRunning = false;
    }
  }

  public class LayoutEventArgs : EventArgs
  {
    public LayoutEventArgs(Exception exception)
    {
      Exception = exception;
    }

    /// <summary>What went wrong, or null.</summary>
    public Exception Exception { get; }

    public bool Handled { get; set; }
  }

  /// <summary>A constraint on where an edge leaves or enters a node.</summary>
  public sealed class PortConstraint
  {
    private PortConstraint(PortSide side, bool strong)
    {
      Side = side;
      Strong = strong;
    }

    internal PortSide Side { get; }

    internal bool Strong { get; }

    public static PortConstraint Create(PortSide side, bool strong) => new PortConstraint(side, strong);
  }

  // The enumerations below list the members that the callers name; they are numbered in the order of
  // their names.

  public enum PortSide
  {
    North,
    South
  }

  public enum LayoutOrientation
  {
    BottomToTop,
    LeftToRight,
    RightToLeft,
    TopToBottom
  }

  public enum NodeLabelingPolicy
  {
    RayLike,
    RayLikeLeaves
  }
}

namespace yWorks.Layout.Labeling
{
  /// <summary>Places the labels of the graph (the stand-in leaves them where their models put them).</summary>
  public class GenericLabeling : yWorks.Layout.LayoutStageBase
  {
    /// <summary>
    /// In yFiles, GenericLabeling moves labels to places that avoid overlaps. This stub inherits
    /// only the pass-through Arrange, so it runs just its core layout, and none of the settings
    /// below are read.
    /// </summary>
    public bool AutoFlipping { get; set; }

    public bool Deterministic { get; set; }

    public bool EdgeGroupOverlapAllowed { get; set; }

    public int MaximumDuration { get; set; }

    public OptimizationStrategy OptimizationStrategy { get; set; }

    public bool PlaceEdgeLabels { get; set; } = true;

    public bool PlaceNodeLabels { get; set; } = true;

    public bool ReduceAmbiguity { get; set; }

    public bool ReduceLabelOverlaps { get; set; }

    public bool RemoveEdgeOverlaps { get; set; }

    public bool RemoveNodeOverlaps { get; set; }
  }

  public enum OptimizationStrategy
  {
    None
  }
}

namespace yWorks.Layout.Organic
{
  /// <summary>The organic layout; here it places the nodes on a square grid.</summary>
  public class OrganicLayout : yWorks.Layout.MultiStageLayout
  {
    public bool Deterministic { get; set; }

    public bool MultiThreadingAllowed { get; set; }

    public bool ConsiderNodeSizes { get; set; }

    public bool NodeOverlapsAllowed { get; set; }

    public bool NodeEdgeOverlapAvoided { get; set; }

    public CycleSubstructureStyle CycleSubstructureStyle { get; set; }

    public int CycleSubstructureSize { get; set; }

    public ChainSubstructureStyle ChainSubstructureStyle { get; set; }

    public int ChainSubstructureSize { get; set; }

    public ParallelSubstructureStyle ParallelSubstructureStyle { get; set; }

    public int ParallelSubstructureSize { get; set; }

    public TreeSubstructureStyle TreeSubstructureStyle { get; set; }

    public int TreeSubstructureSize { get; set; }

    public ClusteringPolicy ClusteringPolicy { get; set; }

    public GroupSubstructureScope GroupSubstructureScope { get; set; }

    public int GroupSubstructureSize { get; set; }

    public bool ClusterAsGroupSubstructureAllowed { get; set; }

    public double QualityTimeRatio { get; set; }

    public int MaximumDuration { get; set; }

    public double CompactnessFactor { get; set; }

    /// <summary>
    /// In yFiles, OrganicLayout computes a force-directed placement. This stub ignores every
    /// setting above and fills a square grid row by row, starting at the first node's centre. For
    /// example, 10 nodes give 4 columns, so node 5 goes to column 1 of row 1.
    /// </summary>
    internal override void Place(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      if (nodes.Count == 0)
        return;
      int columns = (int)Math.Ceiling(Math.Sqrt(nodes.Count));
      double spacing = Spacing(nodes);
      PointD start = nodes[0].Layout.Center;
      for (int i = 0; i < nodes.Count; i++)
        graph.SetNodeCenter(nodes[i], new PointD(start.X + i % columns * spacing, start.Y + i / columns * spacing));
    }
  }

  public class OrganicLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemMapping<IEdge, double> EdgeDirectedness { get; } = new yWorks.Layout.ItemMapping<IEdge, double>();
  }

  /// <summary>Routes the affected edges straight.</summary>
  public class OrganicEdgeRouter : yWorks.Layout.LayoutStageBase
  {
    public bool EdgeNodeOverlapAllowed { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      base.Arrange(graph, nodes, data);
      var affected = data?.Find<OrganicEdgeRouterData>()?.AffectedEdges;
      Straighten(graph, graph.Edges.Where(e => affected == null || affected.Includes(e, true)));
    }
  }

  public class OrganicEdgeRouterData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<IEdge> AffectedEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();
  }

  public enum CycleSubstructureStyle
  {
    Circular
  }

  public enum ChainSubstructureStyle
  {
    StretchedStraightLine
  }

  public enum ParallelSubstructureStyle
  {
    CircularArc
  }

  public enum TreeSubstructureStyle
  {
    CircularArc
  }

  public enum ClusteringPolicy
  {
    EdgeBetweenness
  }

  public enum GroupSubstructureScope
  {
    GroupsWithoutInterEdges,
    NoGroups
  }
}

namespace yWorks.Layout.Hierarchic
{
  /// <summary>The hierarchic layout: nodes in layers along the edge directions.</summary>
  public class HierarchicLayout : yWorks.Layout.MultiStageLayout
  {
    /// <summary>
    /// In yFiles, the hierarchic layout reduces crossings and routes edges with bends by this
    /// descriptor's style. This stub never reads the descriptor or AutomaticEdgeGrouping: it stacks
    /// the nodes in layers by their longest chain of predecessors and leaves the edges straight.
    /// </summary>
    public EdgeLayoutDescriptor EdgeLayoutDescriptor { get; } = new EdgeLayoutDescriptor();

    public bool AutomaticEdgeGrouping { get; set; }
  }

  public class EdgeLayoutDescriptor
  {
    public double MinimumSlope { get; set; }

    public RoutingStyle RoutingStyle { get; set; } = new RoutingStyle(EdgeRoutingStyle.Polyline, false);
  }

  public class RoutingStyle
  {
    public RoutingStyle(EdgeRoutingStyle defaultEdgeRoutingStyle, bool backloopRoutingAllowed)
    {
      DefaultEdgeRoutingStyle = defaultEdgeRoutingStyle;
      BackloopRoutingAllowed = backloopRoutingAllowed;
    }

    internal EdgeRoutingStyle DefaultEdgeRoutingStyle { get; }

    internal bool BackloopRoutingAllowed { get; }

    public bool CurveShortcuts { get; set; }

    public double CurveUTurnSymmetry { get; set; }
  }

  public enum EdgeRoutingStyle
  {
    Curved,
    Polyline
  }
}

namespace yWorks.Layout.Circular
{
  /// <summary>The circular layout: the nodes on a circle.</summary>
  public class CircularLayout : yWorks.Layout.MultiStageLayout
  {
    public yWorks.Layout.Tree.BalloonLayout BalloonLayout { get; } = new yWorks.Layout.Tree.BalloonLayout();

    public SingleCycleLayout SingleCycleLayout { get; } = new SingleCycleLayout();

    public StarSubstructureStyle StarSubstructureStyle { get; set; }

    public LayoutStyle LayoutStyle { get; set; }

    public EdgeRoutingPolicy EdgeRoutingPolicy { get; set; }

    internal override void Place(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      PlaceOnCircle(graph, nodes, CenterOf(nodes), Math.Max(Spacing(nodes), nodes.Count * Spacing(nodes) / (2 * Math.PI)));
    }
  }

  /// <summary>The part of the circular layout that puts one cycle on a circle.</summary>
  public class SingleCycleLayout : yWorks.Layout.MultiStageLayout
  {
    internal override void Place(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      PlaceOnCircle(graph, nodes, CenterOf(nodes), Math.Max(Spacing(nodes), nodes.Count * Spacing(nodes) / (2 * Math.PI)));
    }
  }

  public class CircularLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemMapping<INode, object> CustomGroups { get; } = new yWorks.Layout.ItemMapping<INode, object>();

    public yWorks.Layout.ItemCollection<IEdge> ExteriorEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();
  }

  public enum StarSubstructureStyle
  {
    Radial
  }

  public enum LayoutStyle
  {
    CustomGroups
  }

  public enum EdgeRoutingPolicy
  {
    MarkedExterior
  }
}

namespace yWorks.Layout.Radial
{
  /// <summary>The radial layout: the first centre node in the middle, the others on rings by their distance from it.</summary>
  public class RadialLayout : yWorks.Layout.MultiStageLayout
  {
    public int MinimumNodeToNodeDistance { get; set; }

    public int MaximumChildSectorAngle { get; set; }

    public EdgeRoutingStrategy EdgeRoutingStrategy { get; set; }

    public LayeringStrategy LayeringStrategy { get; set; }

    public yWorks.Layout.NodeLabelingPolicy NodeLabelingPolicy { get; set; }

    public CenterNodesPolicy CenterNodesPolicy { get; set; }

    internal override void Place(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      var centers = data?.Find<RadialLayoutData>()?.CenterNodes;
      INode center = nodes.FirstOrDefault(n => centers != null && centers.Includes(n, false)) ?? nodes.FirstOrDefault();
      Rings.Place(graph, nodes, center);
    }
  }

  internal static class Rings
  {
    internal static void Place(IGraph graph, IList<INode> nodes, INode center)
    {
      if (center == null)
        return;
      var set = new HashSet<INode>(nodes);
      var level = new Dictionary<INode, int> { [center] = 0 };
      var queue = new Queue<INode>();
      queue.Enqueue(center);
      while (queue.Count > 0)
      {
        INode node = queue.Dequeue();
        foreach (INode other in graph.Neighbors(node).Where(set.Contains))
          if (!level.ContainsKey(other))
          {
            level[other] = level[node] + 1;
            queue.Enqueue(other);
          }
      }
      int last = level.Values.Max();
      foreach (INode node in nodes.Where(n => !level.ContainsKey(n)))
        level[node] = last + 1;
      double spacing = yWorks.Layout.LayoutAlgorithm.Spacing(nodes);
      PointD c = center.Layout.Center;
      foreach (var ring in nodes.GroupBy(n => level[n]))
      {
        var members = ring.ToList();
        if (ring.Key == 0)
          continue;
        double radius = Math.Max(ring.Key * spacing * 1.5, members.Count * spacing / (2 * Math.PI));
        yWorks.Layout.LayoutAlgorithm.PlaceOnCircle(graph, members, c, radius);
      }
    }
  }

  public class RadialLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<INode> CenterNodes { get; } = new yWorks.Layout.ItemCollection<INode>();
  }

  public enum EdgeRoutingStrategy
  {
    Polyline
  }

  public enum LayeringStrategy
  {
    HierarchicalLayers
  }

  public enum CenterNodesPolicy
  {
    Custom
  }
}

namespace yWorks.Layout.Tree
{
  /// <summary>The tree layout: nodes in layers from the root along the edges.</summary>
  public class TreeLayout : yWorks.Layout.MultiStageLayout
  {
    public bool MultiParentAllowed { get; set; }

    public bool GroupingSupported { get; set; }

    public INodePlacer DefaultNodePlacer { get; set; }
  }

  public class ClassicTreeLayout : yWorks.Layout.MultiStageLayout
  {
  }

  /// <summary>The balloon layout: the root in the middle, its descendants on rings around it.</summary>
  public class BalloonLayout : yWorks.Layout.MultiStageLayout
  {
    public int PreferredChildWedge { get; set; }

    public InterleavedMode InterleavedMode { get; set; }

    public yWorks.Layout.NodeLabelingPolicy NodeLabelingPolicy { get; set; }

    internal override void Place(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      var root = data?.Find<BalloonLayoutData>()?.TreeRoot;
      INode center = nodes.FirstOrDefault(n => root != null && root.Includes(n, false)) ?? nodes.FirstOrDefault(n => graph.InDegree(n) == 0) ?? nodes.FirstOrDefault();
      yWorks.Layout.Radial.Rings.Place(graph, nodes, center);
    }
  }

  public class BalloonLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<INode> TreeRoot { get; } = new yWorks.Layout.ItemCollection<INode>();
  }

  public class TreeLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<INode> TreeRoot { get; } = new yWorks.Layout.ItemCollection<INode>();

    public yWorks.Layout.ItemMapping<INode, INodePlacer> NodePlacers { get; } = new yWorks.Layout.ItemMapping<INode, INodePlacer>();

    public yWorks.Layout.ItemCollection<INode> DelegatingNodePlacerPrimaryNodes { get; } = new yWorks.Layout.ItemCollection<INode>();

    public yWorks.Layout.ItemMapping<INode, int> GridNodePlacerRowIndices { get; } = new yWorks.Layout.ItemMapping<INode, int>();

    public yWorks.Layout.ItemCollection<INode> LeftRightNodePlacerLeftNodes { get; } = new yWorks.Layout.ItemCollection<INode>();

    public IMapper<INode, object> CompactNodePlacerStrategyMementos { get; set; }
  }

  /// <summary>Turns a graph into a tree for the tree layouts (the stand-in's layouts need no tree).</summary>
  public class TreeReductionStage : yWorks.Layout.LayoutStageBase
  {
    public bool MultiParentAllowed { get; set; }

    public yWorks.Layout.ILayoutAlgorithm NonTreeEdgeLabelingAlgorithm { get; set; }
  }

  /// <summary>How the children of a node are placed.</summary>
  public interface INodePlacer
  {
  }

  public abstract class RotatableNodePlacerBase : INodePlacer
  {
    protected RotatableNodePlacerBase(Matrix modificationMatrix)
    {
      ModificationMatrix = modificationMatrix;
    }

    internal Matrix ModificationMatrix { get; }

    /// <summary>A turn of the placement.</summary>
    public sealed class Matrix
    {
      private Matrix(int degrees)
      {
        Degrees = degrees;
      }

      internal int Degrees { get; }

      public static Matrix Default { get; } = new Matrix(0);

      public static Matrix Rot90 { get; } = new Matrix(90);

      public static Matrix Rot270 { get; } = new Matrix(270);
    }

    /// <summary>Where the parent sits above its children.</summary>
    public sealed class RootAlignment
    {
      private RootAlignment(string name)
      {
        Name = name;
      }

      internal string Name { get; }

      public static RootAlignment Center { get; } = new RootAlignment("Center");
    }
  }

  public class DefaultNodePlacer : INodePlacer
  {
    public double HorizontalDistance { get; set; }

    public double VerticalDistance { get; set; }

    public RootAlignment RootAlignment { get; set; }

    public bool AlignPorts { get; set; }
  }

  public class CompactNodePlacer : INodePlacer
  {
    public double HorizontalDistance { get; set; }

    public double VerticalDistance { get; set; }

    public double PreferredAspectRatio { get; set; }
  }

  public class DelegatingNodePlacer : RotatableNodePlacerBase
  {
    public DelegatingNodePlacer(Matrix modificationMatrix, INodePlacer primaryPlacer, INodePlacer secondaryPlacer) : base(modificationMatrix)
    {
      PrimaryPlacer = primaryPlacer;
      SecondaryPlacer = secondaryPlacer;
    }

    internal INodePlacer PrimaryPlacer { get; }

    internal INodePlacer SecondaryPlacer { get; }

    public bool AlignPorts { get; set; }
  }

  public class LayeredNodePlacer : RotatableNodePlacerBase
  {
    public LayeredNodePlacer(Matrix modificationMatrix, Matrix id) : base(modificationMatrix)
    {
    }

    public double VerticalAlignment { get; set; }

    public LayeredRoutingStyle RoutingStyle { get; set; }

    public double Spacing { get; set; }

    public double LayerSpacing { get; set; }

    public RootAlignment RootAlignment { get; set; }

    public bool AlignPorts { get; set; }
  }

  public enum RootAlignment
  {
    Center
  }

  public enum InterleavedMode
  {
    AllNodes
  }

  public enum LayeredRoutingStyle
  {
    Orthogonal
  }
}

namespace yWorks.Layout.Partial
{
  /// <summary>Lays out only the affected nodes (all nodes when none are given) with the core layout; the others stay where they are.</summary>
  public class PartialLayout : yWorks.Layout.LayoutStageBase
  {
    public EdgeRoutingStrategy EdgeRoutingStrategy { get; set; }

    public ComponentAssignmentStrategy ComponentAssignmentStrategy { get; set; }

    public int MaximumDuration { get; set; }

    public LayoutOrientation LayoutOrientation { get; set; }

    public SubgraphPlacement SubgraphPlacement { get; set; }

    public bool ComponentCompaction { get; set; }

    public bool RouteInterEdgesImmediately { get; set; }

    public double MinimumNodeDistance { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      var affected = data?.Find<PartialLayoutData>()?.AffectedNodes;
      base.Arrange(graph, nodes.Where(n => affected == null || affected.Includes(n, true)).ToList(), data);
    }
  }

  public class PartialLayoutData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<INode> AffectedNodes { get; } = new yWorks.Layout.ItemCollection<INode>();

    public yWorks.Layout.ItemCollection<IEdge> AffectedEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();
  }

  public enum EdgeRoutingStrategy
  {
    Straightline
  }

  public enum ComponentAssignmentStrategy
  {
    Clustering
  }

  public enum LayoutOrientation
  {
    None
  }

  public enum SubgraphPlacement
  {
    AroundGroupedItems,
    SelectionOnly
  }
}

namespace yWorks.Layout.Router
{
  /// <summary>Runs its core layout, then spreads parallel edges (here: straightens the affected ones).</summary>
  public class ParallelEdgeRouter : yWorks.Layout.LayoutStageBase
  {
    /// <summary>
    /// In yFiles, this router spreads parallel edges apart by LineDistance. This stub does not
    /// override Arrange, so it only runs its core layout, and it reads neither these settings nor
    /// ParallelEdgeRouterData.
    /// </summary>
    public bool DirectedMode { get; set; }

    public bool AdaptiveLineDistances { get; set; }

    public bool AdjustLeadingEdge { get; set; }

    public bool JoinEnds { get; set; }

    public double AbsJoinEndDistance { get; set; }

    public double LineDistance { get; set; }
  }

  public class ParallelEdgeRouterData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<IEdge> AffectedEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();
  }

  /// <summary>Routes edges as straight lines: those at the affected nodes, or the affected edges.</summary>
  public class StraightLineEdgeRouter : yWorks.Layout.LayoutStageBase
  {
    public Scope Scope { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      base.Arrange(graph, nodes, data);
      var affected = data?.Find<StraightLineEdgeRouterData>()?.AffectedNodes;
      Straighten(graph, graph.Edges.Where(e => affected == null || affected.Includes(e.SourceNode, true) || affected.Includes(e.TargetNode, true)));
    }
  }

  public class StraightLineEdgeRouterData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<INode> AffectedNodes { get; } = new yWorks.Layout.ItemCollection<INode>();
  }

  /// <summary>Routes the affected edges (here: as straight lines).</summary>
  public class BusRouter : yWorks.Layout.LayoutStageBase
  {
    public Scope Scope { get; set; }

    public bool RemoveCollinearBends { get; set; }

    public bool GridRouting { get; set; }

    public double MinimumBackboneSegmentLength { get; set; }

    public int MinimumBusConnectionsCount { get; set; }

    public double MinimumDistanceToEdge { get; set; }

    public double MinimumDistanceToNode { get; set; }

    public bool Rerouting { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      base.Arrange(graph, nodes, data);
      var affected = data?.Find<BusRouterData>()?.AffectedEdges;
      Straighten(graph, graph.Edges.Where(e => affected == null || affected.Includes(e, true)));
    }
  }

  public class BusRouterData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<IEdge> AffectedEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();

    /// <summary>
    /// In yFiles, a port constraint makes an edge attach at the given side of its node. This stub
    /// never reads SourcePortConstraints or TargetPortConstraints, here or in EdgeRouterData.
    /// </summary>
    public yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint> SourcePortConstraints { get; } = new yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint>();

    public yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint> TargetPortConstraints { get; } = new yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint>();
  }

  public enum Scope
  {
    RouteAffectedEdges,
    RouteEdgesAtAffectedNodes
  }
}

namespace yWorks.Layout.Router.Polyline
{
  /// <summary>Routes the affected edges (here: as straight lines).</summary>
  public class EdgeRouter : yWorks.Layout.LayoutStageBase
  {
    public yWorks.Layout.Router.Scope Scope { get; set; }

    public EdgeLayoutDescriptor DefaultEdgeLayoutDescriptor { get; } = new EdgeLayoutDescriptor();

    public bool Rerouting { get; set; }

    internal override void Arrange(IGraph graph, IList<INode> nodes, yWorks.Layout.LayoutData data)
    {
      base.Arrange(graph, nodes, data);
      var affected = data?.Find<EdgeRouterData>()?.AffectedEdges;
      Straighten(graph, graph.Edges.Where(e => affected == null || affected.Includes(e, true)));
    }
  }

  public class EdgeLayoutDescriptor
  {
    public EdgeRoutingStyle RoutingStyle { get; set; }
  }

  public class EdgeRouterData : yWorks.Layout.LayoutData
  {
    public yWorks.Layout.ItemCollection<IEdge> AffectedEdges { get; } = new yWorks.Layout.ItemCollection<IEdge>();

    public yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint> SourcePortConstraints { get; } = new yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint>();

    public yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint> TargetPortConstraints { get; } = new yWorks.Layout.ItemMapping<IEdge, yWorks.Layout.PortConstraint>();
  }

  public enum EdgeRoutingStyle
  {
    Orthogonal
  }
}
