// Stand-in for the graph model of the yFiles WPF graph library (yWorks.Graph; not served by the
// package registry), written from the link chart (023) and knowledge graph (026) calls: a graph of
// nodes, edges, bends and labels, each with its tag and style; item defaults; mappers that attach
// values to items; a filtered view of a graph; and the events that the callers subscribe to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using yWorks.Geometry;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Utils;

namespace yWorks.Graph
{
  /// <summary>An item that carries a tag.</summary>
  public interface ITagOwner
  {
    object Tag { get; set; }
  }

  /// <summary>An item of a graph.</summary>
  public interface IModelItem : ITagOwner
  {
  }

  /// <summary>An item that has labels.</summary>
  public interface ILabelOwner : IModelItem
  {
    IListEnumerable<ILabel> Labels { get; }
  }

  public interface INode : ILabelOwner
  {
    RectD Layout { get; }

    INodeStyle Style { get; }
  }

  public interface IEdge : ILabelOwner
  {
    INode SourceNode { get; }

    INode TargetNode { get; }

    IEdgeStyle Style { get; }

    IListEnumerable<IBend> Bends { get; }
  }

  public interface ILabel : IModelItem
  {
    string Text { get; }

    ILabelOwner Owner { get; }

    ILabelStyle Style { get; }

    ILabelModelParameter LayoutParameter { get; }

    SizeD PreferredSize { get; }
  }

  public interface IBend : IModelItem
  {
    IEdge Owner { get; }

    PointD Location { get; }
  }

  /// <summary>A read-only list that can also be enumerated.</summary>
  public interface IListEnumerable<out T> : IEnumerable<T>
  {
    int Count { get; }

    T this[int index] { get; }
  }

  internal sealed class ListEnumerable<T> : IListEnumerable<T>
  {
    private readonly IList<T> _items;

    internal ListEnumerable(IList<T> items)
    {
      _items = items;
    }

    public int Count => _items.Count;

    public T this[int index] => _items[index];

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  internal abstract class ModelItem : IModelItem
  {
    public object Tag { get; set; }

    internal DefaultGraph Graph { get; set; }
  }

  internal sealed class Node : ModelItem, INode
  {
    internal readonly List<ILabel> LabelList = new List<ILabel>();

    public RectD Layout { get; set; }

    public INodeStyle Style { get; set; }

    public IListEnumerable<ILabel> Labels => new ListEnumerable<ILabel>(LabelList);

  }

  internal sealed class Edge : ModelItem, IEdge
  {
    internal readonly List<ILabel> LabelList = new List<ILabel>();
    internal readonly List<IBend> BendList = new List<IBend>();

    public INode SourceNode { get; set; }

    public INode TargetNode { get; set; }

    public IEdgeStyle Style { get; set; }

    public IListEnumerable<ILabel> Labels => new ListEnumerable<ILabel>(LabelList);

    public IListEnumerable<IBend> Bends => new ListEnumerable<IBend>(BendList);
  }

  internal sealed class Label : ModelItem, ILabel
  {
    public string Text { get; set; }

    public ILabelOwner Owner { get; set; }

    public ILabelStyle Style { get; set; }

    public ILabelModelParameter LayoutParameter { get; set; }

    public SizeD PreferredSize { get; set; }
  }

  internal sealed class Bend : ModelItem, IBend
  {
    public IEdge Owner { get; set; }

    public PointD Location { get; set; }
  }

  /// <summary>A node that belongs to no graph (the callers use one as a stand-in to measure styles).</summary>
  public class SimpleNode : INode
  {
    public object Tag { get; set; }

    public RectD Layout { get; set; }

    public INodeStyle Style { get; set; }

    public IListEnumerable<ILabel> Labels { get; } = new ListEnumerable<ILabel>(new List<ILabel>());
  }

  /// <summary>The values new items take.</summary>
  public class NodeDefaults
  {
    public bool ShareStyleInstance { get; set; } = true;

    public INodeStyle Style { get; set; }

    public SizeD Size { get; set; } = new SizeD(30, 30);

    public LabelDefaults Labels { get; } = new LabelDefaults();
  }

  public class EdgeDefaults
  {
    public bool ShareStyleInstance { get; set; } = true;

    public IEdgeStyle Style { get; set; }

    public LabelDefaults Labels { get; } = new LabelDefaults();
  }

  public class LabelDefaults
  {
    public bool ShareStyleInstance { get; set; } = true;

    public ILabelStyle Style { get; set; }

    public ILabelModelParameter LayoutParameter { get; set; }
  }

  /// <summary>A graph: its items, their geometry, styles and tags, and the events of its changes.</summary>
  public interface IGraph : ITagOwner
  {
    IListEnumerable<INode> Nodes { get; }

    IListEnumerable<IEdge> Edges { get; }

    IListEnumerable<ILabel> Labels { get; }

    NodeDefaults NodeDefaults { get; }

    EdgeDefaults EdgeDefaults { get; }

    IMapperRegistry MapperRegistry { get; }

    INode CreateNode(RectD layout, INodeStyle style, object tag);

    IEdge CreateEdge(INode source, INode target, IEdgeStyle style, object tag);

    ILabel AddLabel(ILabelOwner owner, string text, ILabelModelParameter layoutParameter = null, ILabelStyle style = null, SizeD? preferredSize = null, object tag = null);

    IBend AddBend(IEdge edge, PointD location, int index = -1);

    void Remove(IModelItem item);

    bool Contains(IModelItem item);

    void SetStyle(INode node, INodeStyle style);

    void SetStyle(IEdge edge, IEdgeStyle style);

    void SetStyle(ILabel label, ILabelStyle style);

    void SetNodeLayout(INode node, RectD layout);

    void SetLabelText(ILabel label, string text);

    void SetLabelLayoutParameter(ILabel label, ILabelModelParameter layoutParameter);

    void SetBendLocation(IBend bend, PointD location);

    IListEnumerable<IEdge> EdgesAt(INode node, AdjacencyTypes types = AdjacencyTypes.All);

    /// <summary>Asks the controls that show the graph to draw it again.</summary>
    void InvalidateDisplays();

    event EventHandler<NodeEventArgs> NodeRemoved;

    event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;

    event EventHandler<EdgeEventArgs> EdgeRemoved;

    event EventHandler<ItemEventArgs<ILabel>> LabelAdded;

    event EventHandler<LabelEventArgs> LabelRemoved;

    event EventHandler<ItemChangedEventArgs<ILabel, string>> LabelTextChanged;

    event EventHandler<BendEventArgs> BendRemoved;

    event BendLocationChangedEventHandler BendLocationChanged;
  }

  public delegate void BendLocationChangedEventHandler(object source, IBend bend, PointD oldLocation);

  public enum AdjacencyTypes
  {
    Incoming = 1,
    Outgoing = 2,
    All = 3
  }

  /// <summary>The graph: it holds its items and tells its listeners of each change.</summary>
  public class DefaultGraph : IGraph
  {
    private readonly List<INode> _nodes = new List<INode>();
    private readonly List<IEdge> _edges = new List<IEdge>();

    public object Tag { get; set; }

    public IListEnumerable<INode> Nodes => new ListEnumerable<INode>(_nodes);

    public IListEnumerable<IEdge> Edges => new ListEnumerable<IEdge>(_edges);

    public IListEnumerable<ILabel> Labels => new ListEnumerable<ILabel>(_nodes.SelectMany(n => n.Labels).Concat(_edges.SelectMany(e => e.Labels)).ToList());

    public NodeDefaults NodeDefaults { get; } = new NodeDefaults();

    public EdgeDefaults EdgeDefaults { get; } = new EdgeDefaults();

    public IMapperRegistry MapperRegistry { get; } = new MapperRegistry();

    public event EventHandler<NodeEventArgs> NodeRemoved;
    public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
    public event EventHandler<EdgeEventArgs> EdgeRemoved;
    public event EventHandler<ItemEventArgs<ILabel>> LabelAdded;
    public event EventHandler<LabelEventArgs> LabelRemoved;
    public event EventHandler<ItemChangedEventArgs<ILabel, string>> LabelTextChanged;
    public event EventHandler<BendEventArgs> BendRemoved;
    public event BendLocationChangedEventHandler BendLocationChanged;

    public INode CreateNode(RectD layout, INodeStyle style, object tag)
    {
      // ShareStyleInstance is never read here, so a null style leaves the node holding the default
      // style instance itself. yFiles instead gives each new item its own copy of the default
      // style when that flag is false. Creating a node here also raises no NodeCreated event,
      // which yFiles does.
      var node = new Node { Layout = layout, Style = style ?? NodeDefaults.Style, Tag = tag, Graph = this };
      _nodes.Add(node);
      return node;
    }

    /// <summary>A node of the default size centred on the point.</summary>
    public INode CreateNode(PointD center, INodeStyle style, object tag)
    {
      SizeD size = NodeDefaults.Size;
      return CreateNode(new RectD(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height), style, tag);
    }

    public IEdge CreateEdge(INode source, INode target, IEdgeStyle style, object tag)
    {
      if (!Contains(source) || !Contains(target))
        throw new ArgumentException("Both ends of an edge must be nodes of the graph.");
      var edge = new Edge { SourceNode = source, TargetNode = target, Style = style ?? EdgeDefaults.Style, Tag = tag, Graph = this };
      _edges.Add(edge);
      EdgeCreated?.Invoke(this, new ItemEventArgs<IEdge>(edge));
      return edge;
    }

    public ILabel AddLabel(ILabelOwner owner, string text, ILabelModelParameter layoutParameter = null, ILabelStyle style = null, SizeD? preferredSize = null, object tag = null)
    {
      LabelDefaults defaults = owner is IEdge ? EdgeDefaults.Labels : NodeDefaults.Labels;
      // Without a given size, the label gets 7 units of width per character and a height of 16. A
      // 10-character text thus gets 70 by 16, and a null text 0 by 16. yFiles instead measures the
      // preferred size with the label's style.
      var label = new Label
      {
        Owner = owner,
        Text = text,
        LayoutParameter = layoutParameter ?? defaults.LayoutParameter,
        Style = style ?? defaults.Style,
        PreferredSize = preferredSize ?? new SizeD(text?.Length * 7.0 ?? 0, 16),
        Tag = tag,
        Graph = this
      };
      LabelsOf(owner).Add(label);
      LabelAdded?.Invoke(this, new ItemEventArgs<ILabel>(label));
      return label;
    }

    public IBend AddBend(IEdge edge, PointD location, int index = -1)
    {
      var bends = ((Edge)edge).BendList;
      var bend = new Bend { Owner = edge, Location = location, Graph = this };
      // No BendAdded event is raised when a bend is inserted, unlike yFiles, whose graph tells its
      // listeners of each added bend.
      bends.Insert(index < 0 || index > bends.Count ? bends.Count : index, bend);
      return bend;
    }

    private static List<ILabel> LabelsOf(ILabelOwner owner)
    {
      return owner is Node n ? n.LabelList : owner is Edge e ? e.LabelList : throw new ArgumentException("The owner is not an item of a graph.");
    }

    /// <summary>Removes an item; a node takes its edges with it, and an edge or node its labels and bends.</summary>
    public void Remove(IModelItem item)
    {
      switch (item)
      {
        case Node node when _nodes.Contains(node):
          foreach (IEdge edge in _edges.Where(e => e.SourceNode == node || e.TargetNode == node).ToList())
            Remove(edge);
          foreach (ILabel label in node.LabelList.ToList())
            Remove(label);
          _nodes.Remove(node);
          node.Graph = null;
          NodeRemoved?.Invoke(this, new NodeEventArgs(node, null, false));
          break;
        case Edge edge when _edges.Contains(edge):
          foreach (ILabel label in edge.LabelList.ToList())
            Remove(label);
          foreach (IBend bend in edge.BendList.ToList())
            Remove(bend);
          _edges.Remove(edge);
          edge.Graph = null;
          EdgeRemoved?.Invoke(this, new EdgeEventArgs(edge, edge.SourceNode, edge.TargetNode));
          break;
        case Label label when label.Graph == this:
          LabelsOf(label.Owner).Remove(label);
          label.Graph = null;
          LabelRemoved?.Invoke(this, new LabelEventArgs(label, label.Owner));
          break;
        case Bend bend when bend.Graph == this:
          var bends = ((Edge)bend.Owner).BendList;
          int index = bends.IndexOf(bend);
          bends.Remove(bend);
          bend.Graph = null;
          BendRemoved?.Invoke(this, new BendEventArgs(bend, bend.Owner, index));
          break;
      }
    }

    public bool Contains(IModelItem item)
    {
      return item is ModelItem m && m.Graph == this;
    }

    /// <summary>
    /// The Set methods for a style, a node layout or a label layout parameter raise no event here.
    /// yFiles reports a style change to its listeners through events such as NodeStyleChanged.
    /// </summary>
    public void SetStyle(INode node, INodeStyle style)
    {
      ((Node)node).Style = style;
    }

    public void SetStyle(IEdge edge, IEdgeStyle style)
    {
      ((Edge)edge).Style = style;
    }

    public void SetStyle(ILabel label, ILabelStyle style)
    {
      ((Label)label).Style = style;
    }

    public void SetNodeLayout(INode node, RectD layout)
    {
      ((Node)node).Layout = layout;
    }

    public void SetLabelText(ILabel label, string text)
    {
      var l = (Label)label;
      string old = l.Text;
      l.Text = text;
      LabelTextChanged?.Invoke(this, new ItemChangedEventArgs<ILabel, string>(label, old));
    }

    public void SetLabelLayoutParameter(ILabel label, ILabelModelParameter layoutParameter)
    {
      ((Label)label).LayoutParameter = layoutParameter;
    }

    public void SetBendLocation(IBend bend, PointD location)
    {
      var b = (Bend)bend;
      PointD old = b.Location;
      b.Location = location;
      BendLocationChanged?.Invoke(this, bend, old);
    }

    /// <summary>No control draws the graph here, so there is nothing to redraw.</summary>
    public void InvalidateDisplays()
    {
    }

    public IListEnumerable<IEdge> EdgesAt(INode node, AdjacencyTypes types = AdjacencyTypes.All)
    {
      return new ListEnumerable<IEdge>(_edges.Where(e =>
        ((types & AdjacencyTypes.Outgoing) != 0 && e.SourceNode == node) ||
        ((types & AdjacencyTypes.Incoming) != 0 && e.TargetNode == node)).ToList());
    }
  }

  /// <summary>The questions the callers ask of any graph: degrees and neighbours.</summary>
  public static class GraphExtensions
  {
    internal static IListEnumerable<IEdge> InEdgesAt(this IGraph graph, INode node) => graph.EdgesAt(node, AdjacencyTypes.Incoming);

    internal static IListEnumerable<IEdge> OutEdgesAt(this IGraph graph, INode node) => graph.EdgesAt(node, AdjacencyTypes.Outgoing);

    public static int Degree(this IGraph graph, INode node) => graph.EdgesAt(node).Count;

    public static int InDegree(this IGraph graph, INode node) => graph.InEdgesAt(node).Count;

    internal static int OutDegree(this IGraph graph, INode node) => graph.OutEdgesAt(node).Count;

    /// <summary>The nodes that an edge from this node reaches.</summary>
    public static IEnumerable<INode> Successors(this IGraph graph, INode node) => graph.OutEdgesAt(node).Select(e => e.TargetNode);

    /// <summary>The nodes from which an edge reaches this node.</summary>
    public static IEnumerable<INode> Predecessors(this IGraph graph, INode node) => graph.InEdgesAt(node).Select(e => e.SourceNode);

    public static IEnumerable<INode> Neighbors(this IGraph graph, INode node) => graph.EdgesAt(node).Select(e => e.SourceNode == node ? e.TargetNode : e.SourceNode);

    public static void SetNodeCenter(this IGraph graph, INode node, PointD center)
    {
      RectD r = node.Layout;
      graph.SetNodeLayout(node, new RectD(center.X - r.Width / 2, center.Y - r.Height / 2, r.Width, r.Height));
    }

    /// <summary>The group node that holds the node; this graph has no group nodes, so none.</summary>
    public static INode GetParent(this IGraph graph, INode node) => null;

    public static INode GetSourceNode(this IEdge edge) => edge.SourceNode;

    public static INode GetTargetNode(this IEdge edge) => edge.TargetNode;

    public static void AddBends(this IGraph graph, IEdge edge, IEnumerable<PointD> locations)
    {
      foreach (PointD location in locations)
        graph.AddBend(edge, location);
    }

    /// <summary>Removes every item.</summary>
    public static void Clear(this IGraph graph)
    {
      foreach (INode node in graph.Nodes.ToList())
        graph.Remove(node);
    }

    /// <summary>Lays out the graph at once.</summary>
    public static void ApplyLayout(this IGraph graph, yWorks.Layout.ILayoutAlgorithm layout, yWorks.Layout.LayoutData layoutData = null)
    {
      yWorks.Layout.LayoutAlgorithm.Run(layout, graph, layoutData);
    }

    public static GraphDecorator GetDecorator(this IGraph graph) => GraphDecorator.Of(graph);

    public static INode CreateNode(this IGraph graph, PointD center, INodeStyle style = null, object tag = null)
    {
      SizeD size = graph.NodeDefaults.Size;
      return graph.CreateNode(new RectD(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height), style, tag);
    }
  }

  /// <summary>A view of a graph that shows only the items that its predicates accept.</summary>
  public class FilteredGraphWrapper : IGraph
  {
    private Predicate<INode> _nodePredicate;
    private Predicate<IEdge> _edgePredicate;

    public FilteredGraphWrapper(IGraph graph, Predicate<INode> nodePredicate, Predicate<IEdge> edgePredicate = null)
    {
      WrappedGraph = graph;
      _nodePredicate = nodePredicate ?? (n => true);
      _edgePredicate = edgePredicate ?? (e => true);
    }

    internal IGraph WrappedGraph { get; }

    public object Tag { get => WrappedGraph.Tag; set => WrappedGraph.Tag = value; }

    private bool Accepts(INode node) => node != null && _nodePredicate(node);

    private bool Accepts(IEdge edge) => Accepts(edge.SourceNode) && Accepts(edge.TargetNode) && _edgePredicate(edge);

    /// <summary>Asks the predicates again after their answers changed (they are asked on every read).</summary>
    public void NodePredicateChanged()
    {
    }

    public IListEnumerable<INode> Nodes => new ListEnumerable<INode>(WrappedGraph.Nodes.Where(Accepts).ToList());

    public IListEnumerable<IEdge> Edges => new ListEnumerable<IEdge>(WrappedGraph.Edges.Where(Accepts).ToList());

    public IListEnumerable<ILabel> Labels => new ListEnumerable<ILabel>(WrappedGraph.Labels.Where(l => Contains(l.Owner)).ToList());

    public NodeDefaults NodeDefaults => WrappedGraph.NodeDefaults;

    public EdgeDefaults EdgeDefaults => WrappedGraph.EdgeDefaults;

    public IMapperRegistry MapperRegistry => WrappedGraph.MapperRegistry;

    public event EventHandler<NodeEventArgs> NodeRemoved { add => WrappedGraph.NodeRemoved += value; remove => WrappedGraph.NodeRemoved -= value; }
    public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated { add => WrappedGraph.EdgeCreated += value; remove => WrappedGraph.EdgeCreated -= value; }
    public event EventHandler<EdgeEventArgs> EdgeRemoved { add => WrappedGraph.EdgeRemoved += value; remove => WrappedGraph.EdgeRemoved -= value; }
    public event EventHandler<ItemEventArgs<ILabel>> LabelAdded { add => WrappedGraph.LabelAdded += value; remove => WrappedGraph.LabelAdded -= value; }
    public event EventHandler<LabelEventArgs> LabelRemoved { add => WrappedGraph.LabelRemoved += value; remove => WrappedGraph.LabelRemoved -= value; }
    public event EventHandler<ItemChangedEventArgs<ILabel, string>> LabelTextChanged { add => WrappedGraph.LabelTextChanged += value; remove => WrappedGraph.LabelTextChanged -= value; }
    public event EventHandler<BendEventArgs> BendRemoved { add => WrappedGraph.BendRemoved += value; remove => WrappedGraph.BendRemoved -= value; }
    public event BendLocationChangedEventHandler BendLocationChanged { add => WrappedGraph.BendLocationChanged += value; remove => WrappedGraph.BendLocationChanged -= value; }

    public INode CreateNode(RectD layout, INodeStyle style, object tag) => WrappedGraph.CreateNode(layout, style, tag);

    public IEdge CreateEdge(INode source, INode target, IEdgeStyle style, object tag) => WrappedGraph.CreateEdge(source, target, style, tag);

    public ILabel AddLabel(ILabelOwner owner, string text, ILabelModelParameter layoutParameter = null, ILabelStyle style = null, SizeD? preferredSize = null, object tag = null) => WrappedGraph.AddLabel(owner, text, layoutParameter, style, preferredSize, tag);

    public IBend AddBend(IEdge edge, PointD location, int index = -1) => WrappedGraph.AddBend(edge, location, index);

    public void Remove(IModelItem item) => WrappedGraph.Remove(item);

    public bool Contains(IModelItem item)
    {
      switch (item)
      {
        case INode node: return WrappedGraph.Contains(node) && Accepts(node);
        case IEdge edge: return WrappedGraph.Contains(edge) && Accepts(edge);
        case ILabel label: return WrappedGraph.Contains(label) && Contains(label.Owner);
        case IBend bend: return WrappedGraph.Contains(bend) && Contains(bend.Owner);
        default: return false;
      }
    }

    public void SetStyle(INode node, INodeStyle style) => WrappedGraph.SetStyle(node, style);

    public void SetStyle(IEdge edge, IEdgeStyle style) => WrappedGraph.SetStyle(edge, style);

    public void SetStyle(ILabel label, ILabelStyle style) => WrappedGraph.SetStyle(label, style);

    public void SetNodeLayout(INode node, RectD layout) => WrappedGraph.SetNodeLayout(node, layout);

    public void SetLabelText(ILabel label, string text) => WrappedGraph.SetLabelText(label, text);

    public void SetLabelLayoutParameter(ILabel label, ILabelModelParameter layoutParameter) => WrappedGraph.SetLabelLayoutParameter(label, layoutParameter);

    public void SetBendLocation(IBend bend, PointD location) => WrappedGraph.SetBendLocation(bend, location);

    public void InvalidateDisplays() => WrappedGraph.InvalidateDisplays();

    public IListEnumerable<IEdge> EdgesAt(INode node, AdjacencyTypes types = AdjacencyTypes.All) => new ListEnumerable<IEdge>(WrappedGraph.EdgesAt(node, types).Where(Accepts).ToList());
  }

  public class NodeEventArgs : ItemEventArgs<INode>
  {
    public NodeEventArgs(INode node, INode parent, bool isGroupNode) : base(node)
    {
      Parent = parent;
      IsGroupNode = isGroupNode;
    }

    internal INode Parent { get; }

    internal bool IsGroupNode { get; }
  }

  public class EdgeEventArgs : ItemEventArgs<IEdge>
  {
    public EdgeEventArgs(IEdge edge, INode sourceNode, INode targetNode) : base(edge)
    {
      SourceNode = sourceNode;
      TargetNode = targetNode;
    }

    public INode SourceNode { get; }

    public INode TargetNode { get; }
  }

  public class LabelEventArgs : ItemEventArgs<ILabel>
  {
    public LabelEventArgs(ILabel label, ILabelOwner owner) : base(label)
    {
      Owner = owner;
    }

    public ILabelOwner Owner { get; }
  }

  public class BendEventArgs : ItemEventArgs<IBend>
  {
    public BendEventArgs(IBend bend, IEdge owner, int index) : base(bend)
    {
      Owner = owner;
      Index = index;
    }

    public IEdge Owner { get; }

    internal int Index { get; }
  }

  public class ItemChangedEventArgs<TItem, TValue> : ItemEventArgs<TItem>
  {
    public ItemChangedEventArgs(TItem item, TValue oldValue) : base(item)
    {
      OldValue = oldValue;
    }

    internal TValue OldValue { get; }
  }

  /// <summary>Which kinds of graph items something applies to.</summary>
  [Flags]
  public enum GraphItemTypes
  {
    None = 0,
    Node = 1,
    Edge = 2,
    NodeLabel = 4,
    EdgeLabel = 8,
    Bend = 16,
    Label = NodeLabel | EdgeLabel,
    All = Node | Edge | Label | Bend
  }
}

namespace yWorks.Utils
{
  public class ItemEventArgs<T> : EventArgs
  {
    public ItemEventArgs(T item)
    {
      Item = item;
    }

    public T Item { get; }
  }
}
