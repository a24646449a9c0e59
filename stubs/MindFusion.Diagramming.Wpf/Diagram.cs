// Stand-in for the diagram control of the MindFusion WPF diagramming library (not served by the
// package registry), written from the model builder's (019) and the workflow client's (043) calls:
// the diagram keeps its nodes, links, selection, tags and options, raises the events the callers
// subscribe to, finds and routes its items, zooms and scrolls as numbers, and saves itself to XML
// and back. It is a plain WPF control that draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

namespace MindFusion.Diagramming.Wpf
{
  /// <summary>A diagram: its nodes and links, its selection and the options its items take.</summary>
  public class Diagram : Control
  {
    public static readonly DependencyProperty LinkHeadShapeProperty = DependencyProperty.Register("LinkHeadShape", typeof(Shape), typeof(Diagram), new FrameworkPropertyMetadata(ArrowHeads.Triangle));
    public static readonly DependencyProperty LinkHeadShapeSizeProperty = DependencyProperty.Register("LinkHeadShapeSize", typeof(double), typeof(Diagram), new FrameworkPropertyMetadata(5.0));

    private static readonly Dictionary<Type, (string Name, int Version)> _classesByType = new Dictionary<Type, (string, int)>();
    private static readonly Dictionary<string, Type> _classesByName = new Dictionary<string, Type>();

    private Cursor _overrideCursor;
    private int _linkRouterSuspended;
    private double _zoomFactor = 100;
    private Point _scroll;

    public Diagram()
    {
      Nodes = new DiagramNodeCollection(this);
      Links = new DiagramLinkCollection(this);
      Selection = new Selection(this);
      Factory = new Factory(this);
    }

    public DiagramNodeCollection Nodes { get; }

    public DiagramLinkCollection Links { get; }

    /// <summary>All nodes, then all links.</summary>
    public DiagramItemCollection Items => new DiagramItemCollection(Nodes.Cast<DiagramItem>().Concat(Links));

    public Selection Selection { get; }

    /// <summary>The item selected last (null when nothing is selected).</summary>
    public DiagramItem ActiveItem { get; set; }

    public Factory Factory { get; }

    public RoutingOptions RoutingOptions { get; } = new RoutingOptions();

    public UndoManager UndoManager { get; } = new UndoManager();

    public HandlesVisualStyle SelectedItemHandlesStyle { get; } = new HandlesVisualStyle();

    public HandlesVisualStyle ActiveItemHandlesStyle { get; } = new HandlesVisualStyle();

    /// <summary>The diagram's document area, in diagram units.</summary>
    public Rect Bounds { get; set; } = new Rect(0, 0, 210, 297);

    public Brush BackBrush { get; set; }

    public bool AlignToGrid { get; set; }

    public Size MinimumNodeSize { get; set; }

    public RestrictToBounds RestrictItemsToBounds { get; set; }

    public ModificationEffect ModificationEffect { get; set; }

    public Behavior Behavior { get; set; }

    /// <summary>Whether links are routed when their nodes move.</summary>
    public bool RouteLinks { get; set; } = true;

    public LinkShape LinkShape { get; set; }

    public Style DiagramLinkStyle { get; set; }

    public Shape LinkHeadShape
    {
      get { return (Shape)GetValue(LinkHeadShapeProperty); }
      set { SetValue(LinkHeadShapeProperty, value); }
    }

    public double LinkHeadShapeSize
    {
      get { return (double)GetValue(LinkHeadShapeSizeProperty); }
      set { SetValue(LinkHeadShapeSizeProperty, value); }
    }

    /// <summary>The cursor shown over the diagram in place of the behaviour's own.</summary>
    public Cursor OverrideCursor
    {
      get { return _overrideCursor; }
      set { _overrideCursor = value; Cursor = value; }
    }

    public event EventHandler<NodeEventArgs> NodeCreated;
    public event EventHandler<NodeEventArgs> NodeDeleted;
    public event EventHandler<NodeEventArgs> NodeSelected;
    public event EventHandler<NodeEventArgs> NodeDeselected;
    public event EventHandler<NodeEventArgs> NodeClicked;
    public event EventHandler<LinkEventArgs> LinkCreated;
    public event EventHandler<LinkEventArgs> LinkDeleted;
    public event EventHandler<LinkEventArgs> LinkSelected;
    public event EventHandler<LinkEventArgs> LinkDeselected;
    public event EventHandler<ContainerChildEventArgs> ContainerChildRemoved;

    /// <summary>Raised for each tag and id written; a handler that sets Handled writes the representation itself.</summary>
    public event EventHandler<SerializeTagEventArgs> SerializeTag;

    /// <summary>Raised for each tag and id read; a handler that sets Handled supplies the value (or none).</summary>
    public event EventHandler<SerializeTagEventArgs> DeserializeTag;

    /// <summary>The view that shows the diagram, if one is set.</summary>
    internal DiagramView View { get; set; }

    internal bool LinkRouterSuspended => _linkRouterSuspended > 0;

    /// <summary>Registers an item (or tag) class under the name and version written to saved XML.</summary>
    public static void RegisterItemClass(Type itemClass, string className, int classVersion)
    {
      _classesByType[itemClass] = (className, classVersion);
      _classesByName[className] = itemClass;
    }

    internal static (string Name, int Version) ClassOf(Type type)
    {
      return _classesByType.TryGetValue(type, out var entry) ? entry : ("std:" + type.Name, 1);
    }

    internal static Type TypeOf(string className)
    {
      if (className == null)
        return null;
      if (_classesByName.TryGetValue(className, out var type))
        return type;
      if (className.StartsWith("std:"))
        return typeof(Diagram).Assembly.GetType("MindFusion.Diagramming.Wpf." + className.Substring(4));
      return null;
    }

    public DiagramNode FindNode(object tag)
    {
      return Nodes.FirstOrDefault(n => Equals(n.Tag, tag));
    }

    public DiagramNode FindNodeById(object id)
    {
      return Nodes.FirstOrDefault(n => Equals(n.Id, id));
    }

    /// <summary>The visible node with the highest z-index whose bounds hold the point.</summary>
    public DiagramNode GetNodeAt(Point point)
    {
      return Nodes.Where(n => n.Visible && n.Bounds.Contains(point)).OrderByDescending(n => n.ZIndex).ThenByDescending(n => Nodes.IndexOf(n)).FirstOrDefault();
    }

    /// <summary>The bounds of the items (links too when asked, and hidden ones when asked).</summary>
    public Rect GetContentBounds(bool includeLinks, bool includeInvisibleItems)
    {
      Rect bounds = Rect.Empty;
      foreach (DiagramNode node in Nodes)
        if (includeInvisibleItems || node.Visible)
          bounds.Union(node.Bounds);
      if (includeLinks)
        foreach (DiagramLink link in Links)
          if (includeInvisibleItems || link.Visible)
            bounds.Union(link.GetBounds());
      return bounds.IsEmpty ? new Rect() : bounds;
    }

    /// <summary>Fits the document bounds to the items with a margin (only growing them when asked).</summary>
    public void ResizeToFitItems(double margin, bool onlyGrow)
    {
      Rect content = GetContentBounds(true, false);
      content.Inflate(margin, margin);
      Bounds = onlyGrow ? Rect.Union(Bounds, content) : content;
    }

    public void RouteAllLinks()
    {
      foreach (DiagramLink link in Links)
        link.Route();
    }

    public void SuspendLinkRouter()
    {
      _linkRouterSuspended++;
    }

    /// <summary>Lets the router work again; with reroute set the links are routed once it is no longer suspended.</summary>
    public void ResumeLinkRouter(bool reroute)
    {
      if (_linkRouterSuspended > 0)
        _linkRouterSuspended--;
      if (reroute && _linkRouterSuspended == 0)
        RouteAllLinks();
    }

    public void SetBehavior(Behavior behavior, bool keepCursor)
    {
      Behavior = behavior;
    }

    /// <summary>Removes every item.</summary>
    public void ClearAll()
    {
      Selection.Clear();
      Links.Clear();
      Nodes.Clear();
      ActiveItem = null;
    }

    public void InvalidateForeground()
    {
      InvalidateVisual();
    }

    #region Zoom and scroll

    /// <summary>The zoom in percent.</summary>
    public double ZoomFactor
    {
      get { return _zoomFactor; }
      set { _zoomFactor = Math.Max(1, value); }
    }

    /// <summary>The part of the document in view: the view's when a view shows the diagram.</summary>
    public Rect Viewport => View != null ? View.Viewport : new Rect(_scroll, new Size(ActualWidth * 100 / _zoomFactor, ActualHeight * 100 / _zoomFactor));

    public void ZoomIn()
    {
      ZoomFactor += 10;
    }

    public void ZoomOut()
    {
      ZoomFactor -= 10;
    }

    /// <summary>Zooms so that the rectangle fills the control and scrolls to it.</summary>
    public void ZoomToRect(Rect rect)
    {
      if (rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0)
        return;
      if (ActualWidth > 0 && ActualHeight > 0)
        ZoomFactor = 100 * Math.Min(ActualWidth / rect.Width, ActualHeight / rect.Height);
      _scroll = rect.TopLeft;
    }

    public void ScrollTo(Point point)
    {
      _scroll = point;
    }

    /// <summary>A point of the control in document units.</summary>
    public Point ClientToDoc(Point point)
    {
      return new Point(_scroll.X + point.X * 100 / _zoomFactor, _scroll.Y + point.Y * 100 / _zoomFactor);
    }

    public Rect ClientToDoc(Rect rect)
    {
      return new Rect(ClientToDoc(rect.TopLeft), ClientToDoc(rect.BottomRight));
    }

    #endregion

    #region Items joining and leaving

    internal void OnNodeAdded(DiagramNode node)
    {
      node.Parent = this;
      NodeCreated?.Invoke(this, new NodeEventArgs(node));
      if (node.Selected)
        OnItemSelectedChanged(node);
    }

    /// <summary>A node that leaves takes its links, the nodes attached to it that go with it, and its place in a container.</summary>
    internal void OnNodeRemoved(DiagramNode node)
    {
      foreach (DiagramLink link in node.GetAllLinks())
        Links.Remove(link);
      if (node.SubordinateGroup != null && node.SubordinateGroup.AutoDeleteItems)
        foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes.ToList())
          Nodes.Remove(attached);
      node.Container?.Remove(node);
      if (node is ContainerNode container)
        foreach (DiagramNode child in container.Children.ToList())
          container.Remove(child);
      Deselect(node);
      node.Parent = null;
      NodeDeleted?.Invoke(this, new NodeEventArgs(node));
      node.RaiseRemove();
    }

    internal void OnLinkAdded(DiagramLink link)
    {
      link.Parent = this;
      if (link.Style == null && DiagramLinkStyle != null && DiagramLinkStyle.TargetType.IsInstanceOfType(link))
        link.Style = DiagramLinkStyle;
      if (link.Origin != null && !link.Origin.OutgoingLinks.Contains(link))
        link.Origin.OutgoingLinks.Add(link);
      if (link.Destination != null && !link.Destination.IncomingLinks.Contains(link))
        link.Destination.IncomingLinks.Add(link);
      LinkCreated?.Invoke(this, new LinkEventArgs(link));
      if (link.Selected)
        OnItemSelectedChanged(link);
    }

    internal void OnLinkRemoved(DiagramLink link)
    {
      link.Origin?.OutgoingLinks.Remove(link);
      link.Destination?.IncomingLinks.Remove(link);
      Deselect(link);
      link.Parent = null;
      LinkDeleted?.Invoke(this, new LinkEventArgs(link));
      link.RaiseRemove();
    }

    private void Deselect(DiagramItem item)
    {
      if (item.Selected)
        item.Selected = false;
      if (ActiveItem == item)
        ActiveItem = null;
    }

    internal void OnItemSelectedChanged(DiagramItem item)
    {
      if (item.Selected)
      {
        Selection.Include(item);
        ActiveItem = item;
        if (item is DiagramNode node)
          NodeSelected?.Invoke(this, new NodeEventArgs(node));
        else if (item is DiagramLink link)
          LinkSelected?.Invoke(this, new LinkEventArgs(link));
      }
      else if (Selection.Exclude(item))
      {
        if (ActiveItem == item)
          ActiveItem = Selection.Items.LastOrDefault();
        if (item is DiagramNode node)
          NodeDeselected?.Invoke(this, new NodeEventArgs(node));
        else if (item is DiagramLink link)
          LinkDeselected?.Invoke(this, new LinkEventArgs(link));
      }
    }

    internal void RaiseContainerChildRemoved(ContainerNode container, DiagramNode node)
    {
      ContainerChildRemoved?.Invoke(this, new ContainerChildEventArgs(container, node));
    }

    /// <summary>A click on a node raises NodeClicked with the node under the mouse.</summary>
    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      base.OnMouseUp(e);
      DiagramNode node = GetNodeAt(ClientToDoc(e.GetPosition(this)));
      if (node != null)
        NodeClicked?.Invoke(this, new NodeEventArgs(node, e.ChangedButton == MouseButton.Right ? MouseButtons.Right : e.ChangedButton == MouseButton.Middle ? MouseButtons.Middle : MouseButtons.Left));
    }

    #endregion

    #region Saving and loading

    public string SaveToString()
    {
      var document = new XmlDocument();
      SaveToXml(document);
      return document.OuterXml;
    }

    public void LoadFromString(string xml)
    {
      var document = new XmlDocument();
      document.LoadXml(xml);
      LoadFromXml(document);
    }

    /// <summary>
    /// Writes the diagram as a Diagram element holding Properties (the diagram's tag and bounds),
    /// Nodes/Node, Links/Link and Selection/Item, Selection/ActiveItem. Items are written under the
    /// class name and version they were registered with and referred to by their number in the file.
    /// </summary>
    public virtual void SaveToXml(XmlDocument document)
    {
      document.RemoveAll();
      XmlElement root = document.CreateElement("Diagram");
      document.AppendChild(root);
      var context = new XmlPersistContext(this, document);
      int number = 0;
      foreach (DiagramItem item in Items)
        context.Number(item, number++);

      XmlElement properties = context.AddChild(root, "Properties");
      context.WriteTag(this, "Tag", Tag, properties);
      context.WriteRect(Bounds, "Bounds", properties);
      context.WriteEnum(LinkShape, "LinkShape", properties);

      XmlElement nodes = context.AddChild(root, "Nodes");
      foreach (DiagramNode node in Nodes)
        node.Save(context.AddItemElement(nodes, "Node", node), context);
      XmlElement links = context.AddChild(root, "Links");
      foreach (DiagramLink link in Links)
        link.Save(context.AddItemElement(links, "Link", link), context);

      XmlElement selection = context.AddChild(root, "Selection");
      foreach (DiagramItem item in Selection.Items)
        context.WriteReference(item, "Item", selection);
      if (ActiveItem != null)
        context.WriteReference(ActiveItem, "ActiveItem", selection);
    }

    /// <summary>Replaces the diagram's items with those of a document written by SaveToXml.</summary>
    public virtual void LoadFromXml(XmlDocument document)
    {
      ClearAll();
      XmlElement root = document.DocumentElement;
      if (root == null)
        return;
      var context = new XmlPersistContext(this, document);
      var loaded = new List<(DiagramItem Item, XmlElement Element)>();
      foreach (XmlElement element in root.SelectNodes("Nodes/Node|Links/Link"))
      {
        DiagramItem item = CreateItem(element.GetAttribute("Class"), element.Name == "Link");
        context.Number(item, int.Parse(element.GetAttribute("Id")));
        loaded.Add((item, element));
      }
      foreach (var (item, element) in loaded)
        item.Load(element, context);
      foreach (var (item, _) in loaded)
        if (item is DiagramNode node)
          Nodes.Add(node);
      foreach (var (item, _) in loaded)
        if (item is DiagramLink link)
          Links.Add(link);

      if (root["Properties"] is XmlElement properties)
      {
        Tag = context.ReadTag(this, "Tag", properties);
        Bounds = context.ReadRect("Bounds", properties);
        LinkShape = (LinkShape)context.ReadEnum("LinkShape", properties);
      }
      foreach (XmlElement element in root.SelectNodes("Selection/Item"))
        if (context.ReadReference(element) is DiagramItem item)
          item.Selected = true;
      if (root.SelectSingleNode("Selection/ActiveItem") is XmlElement active)
        ActiveItem = context.ReadReference(active) as DiagramItem;
    }

    private DiagramItem CreateItem(string className, bool isLink)
    {
      Type type = TypeOf(className) ?? (isLink ? typeof(DiagramLink) : typeof(ShapeNode));
      if (type.GetConstructor(new[] { typeof(Diagram) }) != null)
        return (DiagramItem)Activator.CreateInstance(type, this);
      return (DiagramItem)Activator.CreateInstance(type, true);
    }

    internal void RaiseSerializeTag(SerializeTagEventArgs e)
    {
      SerializeTag?.Invoke(this, e);
    }

    internal void RaiseDeserializeTag(SerializeTagEventArgs e)
    {
      DeserializeTag?.Invoke(this, e);
    }

    #endregion
  }

  /// <summary>Creates items and adds them to the diagram.</summary>
  public class Factory
  {
    private readonly Diagram _diagram;

    internal Factory(Diagram diagram)
    {
      _diagram = diagram;
    }

    public ShapeNode CreateShapeNode(Point position, Size size)
    {
      var node = new ShapeNode(_diagram) { Bounds = new Rect(position, size) };
      _diagram.Nodes.Add(node);
      return node;
    }

    public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
    {
      var link = new DiagramLink(_diagram, origin, destination);
      _diagram.Links.Add(link);
      return link;
    }
  }

  /// <summary>The options of the link router.</summary>
  public class RoutingOptions
  {
    public Anchoring Anchoring { get; set; }

    public Orientation StartOrientation { get; set; }

    public Orientation EndOrientation { get; set; }

    public RerouteLinks TriggerRerouting { get; set; }

    public double GridSize { get; set; }

    public double NodeVicinityCost { get; set; }

    public double NodeVicinitySize { get; set; }

    public double LengthCost { get; set; }

    public double TurnCost { get; set; }

    public double CrossingCost { get; set; }
  }

  /// <summary>The diagram's own undo history switch (the callers keep their own history).</summary>
  public class UndoManager
  {
    public bool UndoEnabled { get; set; } = true;
  }

  public class NodeEventArgs : EventArgs
  {
    public NodeEventArgs(DiagramNode node) : this(node, MouseButtons.Left)
    {
    }

    public NodeEventArgs(DiagramNode node, MouseButtons mouseButton)
    {
      Node = node;
      MouseButton = mouseButton;
    }

    public DiagramNode Node { get; }

    public MouseButtons MouseButton { get; }
  }

  public class LinkEventArgs : EventArgs
  {
    public LinkEventArgs(DiagramLink link)
    {
      Link = link;
    }

    public DiagramLink Link { get; }
  }

  public class ContainerChildEventArgs : EventArgs
  {
    public ContainerChildEventArgs(ContainerNode container, DiagramNode node)
    {
      Container = container;
      Node = node;
    }

    public ContainerNode Container { get; }

    public DiagramNode Node { get; }
  }

  // The enumerations below list the members that the callers name; they are numbered in the order of
  // their names.

  public enum Behavior
  {
    AutoScroll,
    CreateLinks,
    Custom,
    Default,
    DrawSelectionBox,
    DrawSingleLinks,
    Interact,
    MagnifierGlass,
    ModalAdd,
    NormalSelect,
    Pan,
    RubberBandSelect,
    Selection,
    Zoom,
    ZoomTo
  }

  public enum Anchoring
  {
    Eight,
    Reassign
  }

  /// <summary>The direction in which a routed link leaves or enters a node.</summary>
  public enum Orientation
  {
    Free
  }

  public enum RerouteLinks
  {
    Never
  }

  public enum RestrictToBounds
  {
    None
  }

  public enum ModificationEffect
  {
    None
  }
}
