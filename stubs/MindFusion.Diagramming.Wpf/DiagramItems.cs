// Stand-in for the diagram items of the MindFusion WPF diagramming library (not served by the
// package registry), written from the model builder's (019) and the workflow client's (043) calls:
// items, nodes, shape and container nodes, links, attachment groups and the collections that hold
// them. Items are plain framework elements that keep their geometry, text, styling values, tags and
// relations; they draw nothing of their own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace MindFusion.Diagramming
{
  /// <summary>What every diagram item is (the clipboard data of the model builder names it).</summary>
  public interface IDiagramItem
  {
  }
}

namespace MindFusion.Diagramming.Wpf
{
  /// <summary>A diagram item: its id, tag, text, styling and selection state.</summary>
  public class DiagramItem : FrameworkElement, MindFusion.Diagramming.IDiagramItem, IDisposable
  {
    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(DiagramItem), new FrameworkPropertyMetadata(Brushes.Black));
    public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(DiagramItem), new FrameworkPropertyMetadata(Brushes.White));
    public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register("TextBrush", typeof(Brush), typeof(DiagramItem), new FrameworkPropertyMetadata(Brushes.Black));
    public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(DiagramItem), new FrameworkPropertyMetadata(null));
    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(DiagramItem), new FrameworkPropertyMetadata(double.NaN));
    public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(DiagramItem), new FrameworkPropertyMetadata(FontWeights.Normal));
    public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(DiagramItem), new FrameworkPropertyMetadata(TextAlignment.Center));

    private bool _selected;

    public DiagramItem()
    {
    }

    public DiagramItem(Diagram diagram)
    {
      Creator = diagram;
    }

    /// <summary>The diagram handed to the constructor, whose defaults the item takes.</summary>
    internal Diagram Creator { get; set; }

    /// <summary>The diagram that holds the item; null until it is added.</summary>
    public new Diagram Parent { get; internal set; }

    public object Id { get; set; }

    public string Text { get; set; } = string.Empty;

    public int ZIndex { get; set; }

    public bool Visible { get; set; } = true;

    public bool Locked { get; set; }

    public HandlesStyle HandlesStyle { get; set; }

    public AlignmentY TextVerticalAlignment { get; set; } = AlignmentY.Center;

    public TextDecorationCollection TextDecorations { get; set; }

    public FontStyle FontStyle { get; set; } = FontStyles.Normal;

    public DashStyle StrokeDashStyle { get; set; } = DashStyles.Solid;

    public double StrokeThickness { get; set; } = 1;

    /// <summary>The nodes attached to this item (null until something is attached).</summary>
    public Group SubordinateGroup { get; internal set; }

    /// <summary>The attachment group this item belongs to, as an attached node.</summary>
    public Group MasterGroup { get; internal set; }

    public Brush Stroke
    {
      get { return (Brush)GetValue(StrokeProperty); }
      set { SetValue(StrokeProperty, value); }
    }

    public Brush Brush
    {
      get { return (Brush)GetValue(BrushProperty); }
      set { SetValue(BrushProperty, value); }
    }

    public Brush TextBrush
    {
      get { return (Brush)GetValue(TextBrushProperty); }
      set { SetValue(TextBrushProperty, value); }
    }

    /// <summary>Without a value of its own the item uses its diagram's font.</summary>
    public FontFamily FontFamily
    {
      get { return (FontFamily)GetValue(FontFamilyProperty) ?? (Parent ?? Creator)?.FontFamily ?? new FontFamily("Segoe UI"); }
      set { SetValue(FontFamilyProperty, value); }
    }

    public double FontSize
    {
      get
      {
        double size = (double)GetValue(FontSizeProperty);
        return double.IsNaN(size) ? ((Parent ?? Creator)?.FontSize ?? 12) : size;
      }
      set { SetValue(FontSizeProperty, value); }
    }

    public FontWeight FontWeight
    {
      get { return (FontWeight)GetValue(FontWeightProperty); }
      set { SetValue(FontWeightProperty, value); }
    }

    public TextAlignment TextAlignment
    {
      get { return (TextAlignment)GetValue(TextAlignmentProperty); }
      set { SetValue(TextAlignmentProperty, value); }
    }

    /// <summary>Selecting an item adds it to its diagram's selection and makes it the active item.</summary>
    public bool Selected
    {
      get { return _selected; }
      set
      {
        if (_selected == value)
          return;
        _selected = value;
        Parent?.OnItemSelectedChanged(this);
      }
    }

    /// <summary>The item's bounds; setting them moves the item.</summary>
    public Rect Bounds
    {
      get { return GetBounds(); }
      set { SetItemBounds(value); }
    }

    public virtual Rect GetBounds()
    {
      return Rect.Empty;
    }

    internal virtual void SetItemBounds(Rect bounds)
    {
    }

    /// <summary>Draws nothing: the stand-in has no renderer.</summary>
    public virtual void Draw(DrawingContext graphics, RenderOptions options)
    {
    }

    /// <summary>Draws nothing: the stand-in has no renderer.</summary>
    public virtual void DrawHandles(DrawingContext graphics, HandlesVisualStyle handleStyle)
    {
    }

    /// <summary>Called after the item has left its diagram.</summary>
    protected virtual void OnRemove()
    {
    }

    internal void RaiseRemove()
    {
      OnRemove();
    }

    /// <summary>The item holds nothing that needs releasing; it stays where it is.</summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }

    /// <summary>Writes the item's own state under its element.</summary>
    protected virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
      context.WriteTag(this, "Id", Id, xmlElement);
      context.WriteTag(this, "Tag", Tag, xmlElement);
      context.WriteString(Text, "Text", xmlElement);
      context.WriteInt(ZIndex, "ZIndex", xmlElement);
      context.WriteBool(Visible, "Visible", xmlElement);
      context.WriteBool(Locked, "Locked", xmlElement);
      context.WriteEnum(HandlesStyle, "HandlesStyle", xmlElement);
      context.WriteEnum(TextVerticalAlignment, "TextVerticalAlignment", xmlElement);
      context.WriteString(FontStyle.ToString(), "FontStyle", xmlElement);
      context.WriteBool(TextDecorations != null && TextDecorations.Count > 0, "Underline", xmlElement);
      context.WriteDouble(StrokeThickness, "StrokeThickness", xmlElement);
      context.WriteLocalValue(this, StrokeProperty, xmlElement);
      context.WriteLocalValue(this, BrushProperty, xmlElement);
      context.WriteLocalValue(this, TextBrushProperty, xmlElement);
      context.WriteLocalValue(this, FontFamilyProperty, xmlElement);
      context.WriteLocalValue(this, FontSizeProperty, xmlElement);
      context.WriteLocalValue(this, FontWeightProperty, xmlElement);
      context.WriteLocalValue(this, TextAlignmentProperty, xmlElement);
    }

    /// <summary>Reads back what SaveToXml wrote.</summary>
    protected virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
    {
      Id = context.ReadTag(this, "Id", xmlElement);
      Tag = context.ReadTag(this, "Tag", xmlElement);
      Text = context.ReadString("Text", xmlElement) ?? string.Empty;
      ZIndex = context.ReadInt("ZIndex", xmlElement);
      Visible = context.ReadBool("Visible", xmlElement, true);
      Locked = context.ReadBool("Locked", xmlElement, false);
      HandlesStyle = (HandlesStyle)context.ReadEnum("HandlesStyle", xmlElement);
      TextVerticalAlignment = (AlignmentY)context.ReadEnum("TextVerticalAlignment", xmlElement);
      string fontStyle = context.ReadString("FontStyle", xmlElement);
      if (!string.IsNullOrEmpty(fontStyle))
        FontStyle = (FontStyle)new FontStyleConverter().ConvertFromInvariantString(fontStyle);
      if (context.ReadBool("Underline", xmlElement, false))
        TextDecorations = System.Windows.TextDecorations.Underline;
      StrokeThickness = context.ReadDouble("StrokeThickness", xmlElement, 1);
      context.ReadLocalValue(this, StrokeProperty, xmlElement);
      context.ReadLocalValue(this, BrushProperty, xmlElement);
      context.ReadLocalValue(this, TextBrushProperty, xmlElement);
      context.ReadLocalValue(this, FontFamilyProperty, xmlElement);
      context.ReadLocalValue(this, FontSizeProperty, xmlElement);
      context.ReadLocalValue(this, FontWeightProperty, xmlElement);
      context.ReadLocalValue(this, TextAlignmentProperty, xmlElement);
    }

    internal void Save(XmlElement xmlElement, XmlPersistContext context)
    {
      SaveToXml(xmlElement, context);
    }

    internal void Load(XmlElement xmlElement, XmlPersistContext context)
    {
      LoadFromXml(xmlElement, context);
    }

    /// <summary>Copies the values the item was given (not defaults) from another item.</summary>
    internal void CopyFrom(DiagramItem prototype)
    {
      Id = prototype.Id;
      Tag = prototype.Tag;
      Text = prototype.Text;
      ZIndex = prototype.ZIndex;
      Visible = prototype.Visible;
      Locked = prototype.Locked;
      HandlesStyle = prototype.HandlesStyle;
      TextVerticalAlignment = prototype.TextVerticalAlignment;
      TextDecorations = prototype.TextDecorations;
      FontStyle = prototype.FontStyle;
      StrokeDashStyle = prototype.StrokeDashStyle;
      StrokeThickness = prototype.StrokeThickness;
      ToolTip = prototype.ToolTip;
      foreach (var property in new[] { StrokeProperty, BrushProperty, TextBrushProperty, FontFamilyProperty, FontSizeProperty, FontWeightProperty, TextAlignmentProperty })
      {
        object value = prototype.ReadLocalValue(property);
        if (value != DependencyProperty.UnsetValue)
          SetValue(property, value);
      }
    }
  }

  /// <summary>A node: its bounds, its links, what it is attached to and which container holds it.</summary>
  public class DiagramNode : DiagramItem
  {
    private Rect _bounds = new Rect(0, 0, 40, 30);

    public DiagramNode()
    {
    }

    public DiagramNode(Diagram diagram) : base(diagram)
    {
    }

    public DiagramLinkCollection IncomingLinks { get; } = new DiagramLinkCollection();

    public DiagramLinkCollection OutgoingLinks { get; } = new DiagramLinkCollection();

    public bool AllowIncomingLinks { get; set; } = true;

    public bool AllowOutgoingLinks { get; set; } = true;

    public bool Obstacle { get; set; } = true;

    public bool IgnoreLayout { get; set; }

    public AdjustmentHandles EnabledHandles { get; set; }

    public Thickness TextPadding { get; set; }

    /// <summary>The container node that holds this node, if any.</summary>
    public ContainerNode Container { get; internal set; }

    /// <summary>Setting the bounds moves the attached nodes with the node and tells its container.</summary>
    internal override void SetItemBounds(Rect bounds)
    {
      SetBounds(bounds, true, true);
    }

    /// <summary>The item this node is attached to, if any.</summary>
    public DiagramItem MasterItem => MasterGroup?.MainItem;

    public void SetBounds(Rect bounds, bool moveSubordinates, bool updateContainer)
    {
      Rect old = _bounds;
      _bounds = bounds;
      if (moveSubordinates && SubordinateGroup != null && !old.IsEmpty && !bounds.IsEmpty)
      {
        Vector offset = bounds.TopLeft - old.TopLeft;
        if (offset.Length > 0)
          foreach (DiagramNode attached in SubordinateGroup.AttachedNodes.ToList())
          {
            Rect r = attached.Bounds;
            r.Offset(offset);
            attached.SetBounds(r, true, false);
          }
      }
      OnBoundsChanged(old);
      if (updateContainer && Container != null)
        Container.ChildModified(this);
    }

    internal virtual void OnBoundsChanged(Rect oldBounds)
    {
    }

    public void Move(double x, double y)
    {
      Bounds = new Rect(x, y, _bounds.Width, _bounds.Height);
    }

    public Point GetCenter()
    {
      return new Point(_bounds.X + _bounds.Width / 2, _bounds.Y + _bounds.Height / 2);
    }

    public override Rect GetBounds()
    {
      return _bounds;
    }

    public DiagramLinkCollection GetAllLinks()
    {
      var links = IncomingLinks.Clone();
      foreach (var link in OutgoingLinks)
        if (!links.Contains(link))
          links.Add(link);
      return links;
    }

    public DiagramLinkCollection GetAllIncomingLinks()
    {
      return IncomingLinks.Clone();
    }

    public DiagramLinkCollection GetAllOutgoingLinks()
    {
      return OutgoingLinks.Clone();
    }

    /// <summary>Where the line from the node's centre towards the point crosses the node's border.</summary>
    public Point GetNearestBorderPoint(Point point)
    {
      Point center = GetCenter();
      Vector d = point - center;
      if (d.X == 0 && d.Y == 0)
        return center;
      double hw = _bounds.Width / 2, hh = _bounds.Height / 2;
      double tx = d.X != 0 ? hw / Math.Abs(d.X) : double.PositiveInfinity;
      double ty = d.Y != 0 ? hh / Math.Abs(d.Y) : double.PositiveInfinity;
      double t = Math.Min(tx, ty);
      return center + d * t;
    }

    /// <summary>Attaches this node to another; the node keeps its place and then follows the master.</summary>
    public void AttachTo(DiagramNode node, AttachToNode attachTo)
    {
      Detach();
      if (node.SubordinateGroup == null)
        node.SubordinateGroup = new Group(node);
      node.SubordinateGroup.AttachedNodes.Add(this);
      MasterGroup = node.SubordinateGroup;
      AttachedAs = attachTo;
    }

    internal AttachToNode AttachedAs { get; set; }

    public void Detach()
    {
      MasterGroup?.AttachedNodes.Remove(this);
      MasterGroup = null;
    }

    protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.SaveToXml(xmlElement, context);
      context.WriteRect(_bounds, "Bounds", xmlElement);
      context.WriteBool(IgnoreLayout, "IgnoreLayout", xmlElement);
      context.WriteBool(AllowIncomingLinks, "AllowIncomingLinks", xmlElement);
      context.WriteBool(AllowOutgoingLinks, "AllowOutgoingLinks", xmlElement);
      context.WriteBool(Obstacle, "Obstacle", xmlElement);
      context.WriteEnum(EnabledHandles, "EnabledHandles", xmlElement);
      context.WriteString(new ThicknessConverter().ConvertToInvariantString(TextPadding), "TextPadding", xmlElement);
      if (SubordinateGroup != null)
      {
        XmlElement group = context.AddChild(xmlElement, "SubordinateGroup");
        context.WriteReference(this, "MainItem", group);
        context.WriteBool(SubordinateGroup.AutoDeleteItems, "AutoDeleteItems", group);
        context.WriteBool(SubordinateGroup.FollowMasterContainment, "FollowMasterContainment", group);
        XmlElement attachments = context.AddChild(group, "Attachments");
        foreach (DiagramNode attached in SubordinateGroup.AttachedNodes)
        {
          XmlElement attachment = context.AddChild(attachments, "Attachment");
          context.WriteReference(attached, "Item", attachment);
          context.WriteEnum(attached.AttachedAs, "AttachToNode", attachment);
        }
      }
    }

    protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.LoadFromXml(xmlElement, context);
      _bounds = context.ReadRect("Bounds", xmlElement);
      IgnoreLayout = context.ReadBool("IgnoreLayout", xmlElement, false);
      AllowIncomingLinks = context.ReadBool("AllowIncomingLinks", xmlElement, true);
      AllowOutgoingLinks = context.ReadBool("AllowOutgoingLinks", xmlElement, true);
      Obstacle = context.ReadBool("Obstacle", xmlElement, true);
      EnabledHandles = (AdjustmentHandles)context.ReadEnum("EnabledHandles", xmlElement);
      string padding = context.ReadString("TextPadding", xmlElement);
      if (!string.IsNullOrEmpty(padding))
        TextPadding = (Thickness)new ThicknessConverter().ConvertFromInvariantString(padding);
      if (xmlElement["SubordinateGroup"] is XmlElement group)
      {
        SubordinateGroup = new Group(this)
        {
          AutoDeleteItems = context.ReadBool("AutoDeleteItems", group, false),
          FollowMasterContainment = context.ReadBool("FollowMasterContainment", group, false)
        };
        foreach (XmlElement attachment in group.SelectNodes("Attachments/Attachment"))
        {
          if (context.ReadReference("Item", attachment) is DiagramNode attached)
          {
            SubordinateGroup.AttachedNodes.Add(attached);
            attached.MasterGroup = SubordinateGroup;
            attached.AttachedAs = (AttachToNode)context.ReadEnum("AttachToNode", attachment);
          }
        }
      }
    }
  }

  /// <summary>A node drawn as one of the stock shapes, with an optional image.</summary>
  public class ShapeNode : DiagramNode
  {
    public ShapeNode()
    {
    }

    public ShapeNode(Diagram diagram) : base(diagram)
    {
    }

    /// <summary>A copy of another shape node: its geometry, text, tag, id and the values it was given.</summary>
    public ShapeNode(ShapeNode prototype)
    {
      CopyFrom(prototype);
      Bounds = prototype.Bounds;
      Shape = prototype.Shape;
      RotationAngle = prototype.RotationAngle;
      Image = prototype.Image;
      AllowIncomingLinks = prototype.AllowIncomingLinks;
      AllowOutgoingLinks = prototype.AllowOutgoingLinks;
      Obstacle = prototype.Obstacle;
      IgnoreLayout = prototype.IgnoreLayout;
      EnabledHandles = prototype.EnabledHandles;
      TextPadding = prototype.TextPadding;
    }

    public Shape Shape { get; set; } = Shapes.Rectangle;

    /// <summary>The angle in degrees by which the shape is turned.</summary>
    public double RotationAngle { get; set; }

    public ImageSource Image { get; set; }

    protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.SaveToXml(xmlElement, context);
      context.AddChild(xmlElement, "Shape").SetAttribute("Id", Shape?.Id ?? string.Empty);
      context.WriteDouble(RotationAngle, "RotationAngle", xmlElement);
      if (Image is System.Windows.Media.Imaging.BitmapImage bitmap && bitmap.UriSource != null)
        context.WriteString(bitmap.UriSource.OriginalString, "Image", xmlElement);
    }

    protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.LoadFromXml(xmlElement, context);
      Shape = Shape.FromId((xmlElement["Shape"] as XmlElement)?.GetAttribute("Id")) ?? Shapes.Rectangle;
      RotationAngle = context.ReadDouble("RotationAngle", xmlElement, 0);
      string image = context.ReadString("Image", xmlElement);
      if (!string.IsNullOrEmpty(image))
      {
        try { Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(image, UriKind.RelativeOrAbsolute)); }
        catch (Exception) { Image = null; }
      }
    }
  }

  /// <summary>A node whose look comes from a template; as a model it is a plain node.</summary>
  public class TemplatedNode : DiagramNode
  {
    public TemplatedNode()
    {
    }

    public TemplatedNode(Diagram diagram) : base(diagram)
    {
    }
  }

  /// <summary>
  /// A node that holds other nodes: it grows to fit them, can be folded to its caption and moves its
  /// children when it is dragged.
  /// </summary>
  public class ContainerNode : DiagramNode
  {
    private readonly DiagramNodeCollection _children = new DiagramNodeCollection();
    private bool _folded;
    private bool _updatingBounds;

    public ContainerNode()
    {
    }

    public ContainerNode(Diagram diagram) : base(diagram)
    {
    }

    public string Caption { get; set; } = string.Empty;

    public double CaptionHeight { get; set; } = 5;

    public Size FoldedSize { get; set; } = new Size(30, 5);

    public Size UnfoldedSize { get; private set; }

    public double FoldIconSize { get; set; }

    public Size MinimumSize { get; set; }

    /// <summary>The space kept between the children and the container's border.</summary>
    public new double Margin { get; set; } = 4;

    public bool AutoShrink { get; set; }

    public ReadOnlyDiagramNodeCollection Children => new ReadOnlyDiagramNodeCollection(_children);

    /// <summary>Folding keeps the unfolded size and shrinks the node to its folded size; children are hidden.</summary>
    public bool Folded
    {
      get { return _folded; }
      set
      {
        if (_folded == value)
          return;
        _folded = value;
        if (value)
        {
          UnfoldedSize = Bounds.Size;
          SetBounds(new Rect(Bounds.TopLeft, FoldedSize), false, true);
        }
        else if (!UnfoldedSize.IsEmpty && UnfoldedSize.Width > 0)
        {
          SetBounds(new Rect(Bounds.TopLeft, UnfoldedSize), false, true);
        }
        foreach (DiagramNode child in _children)
          SetVisibleDeep(child, !value);
      }
    }

    private static void SetVisibleDeep(DiagramNode node, bool visible)
    {
      node.Visible = visible;
      if (node.SubordinateGroup != null)
        foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes)
          attached.Visible = visible;
      if (node is ContainerNode container && !container.Folded)
        foreach (DiagramNode child in container._children)
          SetVisibleDeep(child, visible);
    }

    /// <summary>Adds a node to the container (taking it from any other container first); nodes attached to it follow when they follow their master's containment.</summary>
    public void Add(DiagramNode node)
    {
      if (node == null || node == this || _children.Contains(node))
        return;
      node.Container?.Remove(node);
      _children.Add(node);
      node.Container = this;
      if (node.SubordinateGroup != null && node.SubordinateGroup.FollowMasterContainment)
        foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes.ToList())
          Add(attached);
      if (_folded)
        SetVisibleDeep(node, false);
      UpdateBounds();
    }

    public void Remove(DiagramNode node)
    {
      if (node == null || !_children.Remove(node))
        return;
      node.Container = null;
      if (node.SubordinateGroup != null && node.SubordinateGroup.FollowMasterContainment)
        foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes.ToList())
          Remove(attached);
      (Parent ?? Creator)?.RaiseContainerChildRemoved(this, node);
    }

    public bool ContainsRecursively(DiagramItem item)
    {
      foreach (DiagramNode child in _children)
      {
        if (child == item)
          return true;
        if (child is ContainerNode container && container.ContainsRecursively(item))
          return true;
      }
      return false;
    }

    public static ContainerNode GetContainer(DiagramNode node)
    {
      return node?.Container;
    }

    /// <summary>Grows the container to hold its children with its margin and caption (shrinks it too when AutoShrink is on).</summary>
    public void UpdateBounds()
    {
      UpdateBounds(AutoShrink);
    }

    /// <summary>Grows the container to hold its children with its margin and caption; shrinks it to them too when allowShrink is set.</summary>
    public void UpdateBounds(bool allowShrink)
    {
      if (_folded || _updatingBounds || _children.Count == 0)
        return;
      Rect content = Rect.Empty;
      foreach (DiagramNode child in _children)
        content.Union(child.Bounds);
      content = new Rect(content.X - Margin, content.Y - Margin - CaptionHeight, content.Width + 2 * Margin, content.Height + 2 * Margin + CaptionHeight);
      Rect bounds = allowShrink ? content : Rect.Union(Bounds, content);
      bounds.Width = Math.Max(bounds.Width, MinimumSize.Width);
      bounds.Height = Math.Max(bounds.Height, MinimumSize.Height);
      _updatingBounds = true;
      try
      {
        SetBounds(bounds, false, true);
      }
      finally
      {
        _updatingBounds = false;
      }
      OnUpdateBounds();
    }

    protected virtual void OnUpdateBounds()
    {
    }

    internal void ChildModified(DiagramNode node)
    {
      OnChildModified(node, default(AdjustmentHandles));
    }

    protected virtual void OnChildModified(DiagramNode node, AdjustmentHandles handle)
    {
      UpdateBounds();
    }

    /// <summary>Moving the container moves its children with it.</summary>
    internal override void OnBoundsChanged(Rect oldBounds)
    {
      if (_updatingBounds || oldBounds.IsEmpty || oldBounds.Size != Bounds.Size)
        return;
      Vector offset = Bounds.TopLeft - oldBounds.TopLeft;
      if (offset.Length == 0)
        return;
      _updatingBounds = true;
      try
      {
        foreach (DiagramNode child in _children.ToList())
        {
          if (child.MasterGroup != null && _children.Contains(child.MasterGroup.MainItem as DiagramNode))
            continue; // moves with its master
          Rect r = child.Bounds;
          r.Offset(offset);
          child.SetBounds(r, true, false);
        }
      }
      finally
      {
        _updatingBounds = false;
      }
    }

    /// <summary>An item dragged out of the container leaves it.</summary>
    public virtual void OnDragOut(DiagramItem item)
    {
      if (item is DiagramNode node)
        Remove(node);
    }

    public virtual bool OnDragOver(DiagramItem item)
    {
      return true;
    }

    /// <summary>Nodes dropped over the container join it.</summary>
    public virtual bool OnDropOver(DiagramItem selection)
    {
      IEnumerable<DiagramNode> nodes = selection is Selection s ? s.Nodes.ToList() : selection is DiagramNode n ? new[] { n } : Array.Empty<DiagramNode>();
      foreach (DiagramNode node in nodes)
        if (node != this && !(node is ContainerNode c && c.ContainsRecursively(this)))
          Add(node);
      return true;
    }

    /// <summary>Lays out the container's children with the given layout, then fits the container around them.</summary>
    public Task<bool> ArrangeAsync(MindFusion.Diagramming.Wpf.Layout.Layout layout)
    {
      if (_folded || _children.Count == 0)
        return Task.FromResult(false);
      var nodes = _children.Where(c => c.MasterGroup == null || !_children.Contains(c.MasterGroup.MainItem as DiagramNode)).ToList();
      var links = nodes.SelectMany(c => c.OutgoingLinks).Where(l => nodes.Contains(l.Destination)).ToList();
      Point origin = new Point(Bounds.X + Margin, Bounds.Y + Margin + CaptionHeight);
      layout.ArrangeNodes(nodes, links, origin);
      if (AutoShrink)
        SetBounds(new Rect(Bounds.TopLeft, MinimumSize), false, false);
      UpdateBounds();
      return Task.FromResult(true);
    }

    protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.SaveToXml(xmlElement, context);
      context.WriteString(Caption, "Caption", xmlElement);
      context.WriteDouble(CaptionHeight, "CaptionHeight", xmlElement);
      context.WriteBool(_folded, "Folded", xmlElement);
      context.WriteRect(new Rect(new Point(), FoldedSize), "FoldedSize", xmlElement);
      context.WriteRect(new Rect(new Point(), UnfoldedSize.IsEmpty ? new Size() : UnfoldedSize), "UnfoldedSize", xmlElement);
      context.WriteDouble(Margin, "Margin", xmlElement);
      context.WriteBool(AutoShrink, "AutoShrink", xmlElement);
      XmlElement children = context.AddChild(xmlElement, "Children");
      foreach (DiagramNode child in _children)
        context.WriteReference(child, "Child", children);
    }

    protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.LoadFromXml(xmlElement, context);
      Caption = context.ReadString("Caption", xmlElement) ?? string.Empty;
      CaptionHeight = context.ReadDouble("CaptionHeight", xmlElement, CaptionHeight);
      _folded = context.ReadBool("Folded", xmlElement, false);
      FoldedSize = context.ReadRect("FoldedSize", xmlElement).Size;
      UnfoldedSize = context.ReadRect("UnfoldedSize", xmlElement).Size;
      Margin = context.ReadDouble("Margin", xmlElement, Margin);
      AutoShrink = context.ReadBool("AutoShrink", xmlElement, false);
      if (xmlElement["Children"] is XmlElement children)
        foreach (XmlElement child in children.SelectNodes("Child"))
          if (context.ReadReference(child) is DiagramNode node)
          {
            _children.Add(node);
            node.Container = this;
          }
    }
  }

  /// <summary>A link between two nodes: its route is a list of control points.</summary>
  public class DiagramLink : DiagramItem
  {
    public static readonly DependencyProperty HeadStrokeProperty = DependencyProperty.Register("HeadStroke", typeof(Brush), typeof(DiagramLink), new FrameworkPropertyMetadata(Brushes.Black));

    private readonly List<LinkLabel> _labels = new List<LinkLabel>();

    public DiagramLink()
    {
    }

    public DiagramLink(Diagram parent) : base(parent)
    {
      if (parent != null)
        Shape = parent.LinkShape;
    }

    public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination) : this(parent)
    {
      Origin = origin;
      Destination = destination;
      ResetPoints();
    }

    private DiagramNode _origin;
    private DiagramNode _destination;

    /// <summary>The node the link starts from; set anew, a link held by the diagram moves to the new node's links.</summary>
    public DiagramNode Origin
    {
      get { return _origin; }
      set
      {
        if (_origin != null && _origin.OutgoingLinks.Remove(this))
          value?.OutgoingLinks.Add(this);
        _origin = value;
      }
    }

    /// <summary>The node the link ends at; set anew, a link held by the diagram moves to the new node's links.</summary>
    public DiagramNode Destination
    {
      get { return _destination; }
      set
      {
        if (_destination != null && _destination.IncomingLinks.Remove(this))
          value?.IncomingLinks.Add(this);
        _destination = value;
      }
    }

    public PointCollection ControlPoints { get; } = new PointCollection();

    public LinkShape Shape { get; set; }

    public bool AutoRoute { get; set; }

    public bool Dynamic { get; set; }

    public Brush HeadStroke
    {
      get { return (Brush)GetValue(HeadStrokeProperty); }
      set { SetValue(HeadStrokeProperty, value); }
    }

    /// <summary>The number of segments: setting it spreads that many segments evenly between the ends.</summary>
    public short SegmentCount
    {
      get { return (short)Math.Max(1, ControlPoints.Count - 1); }
      set
      {
        Point start = ControlPoints.Count > 0 ? ControlPoints[0] : Origin?.GetCenter() ?? new Point();
        Point end = ControlPoints.Count > 1 ? ControlPoints[ControlPoints.Count - 1] : Destination?.GetCenter() ?? start;
        ControlPoints.Clear();
        int count = Math.Max((int)value, 1);
        for (int i = 0; i <= count; i++)
          ControlPoints.Add(start + (end - start) * ((double)i / count));
      }
    }

    public IReadOnlyList<LinkLabel> Labels => _labels;

    public void AddLabel(LinkLabel label)
    {
      _labels.Add(label);
    }

    public LinkLabel AddLabel(string text)
    {
      var label = new LinkLabel { Text = text };
      _labels.Add(label);
      return label;
    }

    /// <summary>Setting a link's bounds moves its route by the change of the top left corner.</summary>
    internal override void SetItemBounds(Rect bounds)
    {
      Rect old = GetBounds();
      if (old.IsEmpty || bounds.IsEmpty)
        return;
      Vector offset = bounds.TopLeft - old.TopLeft;
      for (int i = 0; i < ControlPoints.Count; i++)
        ControlPoints[i] += offset;
    }

    private void ResetPoints()
    {
      ControlPoints.Clear();
      if (Origin == null || Destination == null)
        return;
      ControlPoints.Add(Origin.GetCenter());
      ControlPoints.Add(Destination.GetCenter());
    }

    /// <summary>
    /// Routes the link from border to border: a straight segment, or for cascading links a path of
    /// horizontal and vertical segments.
    /// </summary>
    public void Route()
    {
      if (Origin == null || Destination == null || (Parent != null && Parent.LinkRouterSuspended))
        return;
      Point start = Origin.GetNearestBorderPoint(Destination.GetCenter());
      Point end = Destination.GetNearestBorderPoint(Origin.GetCenter());
      ControlPoints.Clear();
      ControlPoints.Add(start);
      if (Shape == LinkShape.Cascading && start.X != end.X && start.Y != end.Y)
      {
        double midX = (start.X + end.X) / 2;
        ControlPoints.Add(new Point(midX, start.Y));
        ControlPoints.Add(new Point(midX, end.Y));
      }
      ControlPoints.Add(end);
    }

    /// <summary>Takes the control points as they now stand as the link's route.</summary>
    public void UpdateFromPoints()
    {
      UpdateFromPoints(true);
    }

    public void UpdateFromPoints(bool updateGroups)
    {
      if (ControlPoints.Count < 2)
        ResetPoints();
    }

    public override Rect GetBounds()
    {
      Rect bounds = Rect.Empty;
      foreach (Point point in ControlPoints)
        bounds.Union(point);
      return bounds;
    }

    protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.SaveToXml(xmlElement, context);
      context.WriteReference(Origin, "Origin", xmlElement);
      context.WriteReference(Destination, "Destination", xmlElement);
      context.WriteEnum(Shape, "LinkShape", xmlElement);
      context.WriteBool(AutoRoute, "AutoRoute", xmlElement);
      context.WriteBool(Dynamic, "Dynamic", xmlElement);
      context.WriteString(StrokeDashStyle == DashStyles.Solid ? null : string.Join(" ", StrokeDashStyle.Dashes), "DashStyle", xmlElement);
      context.WriteLocalValue(this, HeadStrokeProperty, xmlElement);
      context.WriteString(new System.Windows.Media.PointCollection(ControlPoints).ToString(System.Globalization.CultureInfo.InvariantCulture), "ControlPoints", xmlElement);
    }

    protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
    {
      base.LoadFromXml(xmlElement, context);
      Origin = context.ReadReference("Origin", xmlElement) as DiagramNode;
      Destination = context.ReadReference("Destination", xmlElement) as DiagramNode;
      Shape = (LinkShape)context.ReadEnum("LinkShape", xmlElement);
      AutoRoute = context.ReadBool("AutoRoute", xmlElement, false);
      Dynamic = context.ReadBool("Dynamic", xmlElement, false);
      string dashes = context.ReadString("DashStyle", xmlElement);
      if (!string.IsNullOrEmpty(dashes))
        StrokeDashStyle = new DashStyle(dashes.Split(' ').Select(d => double.Parse(d, System.Globalization.CultureInfo.InvariantCulture)), 0);
      context.ReadLocalValue(this, HeadStrokeProperty, xmlElement);
      ControlPoints.Clear();
      string points = context.ReadString("ControlPoints", xmlElement);
      if (!string.IsNullOrEmpty(points))
        ControlPoints.AddRange(System.Windows.Media.PointCollection.Parse(points));
      if (ControlPoints.Count < 2)
        ResetPoints();
    }
  }

  /// <summary>A text label shown along a link.</summary>
  public class LinkLabel
  {
    public string Text { get; set; }

    public double FontSize { get; set; }

    public FontFamily FontFamily { get; set; }

    public FontWeight FontWeight { get; set; }

    public Brush TextBrush { get; set; }

    public bool AutoArrange { get; set; }
  }

  /// <summary>The nodes attached to a main item, which move (and may be deleted) with it.</summary>
  public class Group
  {
    internal Group(DiagramItem mainItem)
    {
      MainItem = mainItem;
    }

    public DiagramItem MainItem { get; }

    public DiagramNodeCollection AttachedNodes { get; } = new DiagramNodeCollection();

    /// <summary>Whether the attached nodes leave the diagram when the main item does.</summary>
    public bool AutoDeleteItems { get; set; }

    /// <summary>Whether the attached nodes join and leave containers with the main item.</summary>
    public bool FollowMasterContainment { get; set; }
  }

  /// <summary>The selected items of a diagram.</summary>
  public class Selection : DiagramItem
  {
    private readonly List<DiagramItem> _items = new List<DiagramItem>();

    internal Selection(Diagram diagram) : base(diagram)
    {
    }

    public DiagramItemCollection Items => new DiagramItemCollection(_items);

    public DiagramNodeCollection Nodes => new DiagramNodeCollection(_items.OfType<DiagramNode>());

    public DiagramLinkCollection Links => new DiagramLinkCollection(_items.OfType<DiagramLink>());

    public override Rect GetBounds()
    {
      Rect bounds = Rect.Empty;
      foreach (DiagramItem item in _items)
        bounds.Union(item.GetBounds());
      return bounds;
    }

    /// <summary>Deselects every item.</summary>
    public void Clear()
    {
      foreach (DiagramItem item in _items.ToList())
        item.Selected = false;
    }

    internal void Include(DiagramItem item)
    {
      if (!_items.Contains(item))
        _items.Add(item);
    }

    internal bool Exclude(DiagramItem item)
    {
      return _items.Remove(item);
    }
  }

  /// <summary>A list of diagram items.</summary>
  public class DiagramItemCollection : Collection<DiagramItem>
  {
    public DiagramItemCollection()
    {
    }

    internal DiagramItemCollection(IEnumerable<DiagramItem> items) : base(items.ToList())
    {
    }

    public DiagramItemCollection Clone()
    {
      return new DiagramItemCollection(this);
    }
  }

  /// <summary>A list of nodes; the diagram's own list adds and removes its nodes.</summary>
  public class DiagramNodeCollection : Collection<DiagramNode>
  {
    private readonly Diagram _owner;

    public DiagramNodeCollection()
    {
    }

    internal DiagramNodeCollection(IEnumerable<DiagramNode> nodes) : base(nodes.ToList())
    {
    }

    internal DiagramNodeCollection(Diagram owner)
    {
      _owner = owner;
    }

    /// <summary>Adds an item that is a node.</summary>
    public void Add(DiagramItem item)
    {
      Add((DiagramNode)item);
    }

    public DiagramNodeCollection Clone()
    {
      return new DiagramNodeCollection(this);
    }

    protected override void InsertItem(int index, DiagramNode item)
    {
      if (item == null || (_owner != null && Contains(item)))
        return;
      base.InsertItem(index, item);
      _owner?.OnNodeAdded(item);
    }

    protected override void RemoveItem(int index)
    {
      DiagramNode item = this[index];
      base.RemoveItem(index);
      _owner?.OnNodeRemoved(item);
    }

    protected override void ClearItems()
    {
      while (Count > 0)
        RemoveItem(Count - 1);
    }

    protected override void SetItem(int index, DiagramNode item)
    {
      RemoveItem(index);
      InsertItem(index, item);
    }
  }

  /// <summary>A list of links; the diagram's own list adds and removes its links.</summary>
  public class DiagramLinkCollection : Collection<DiagramLink>
  {
    private readonly Diagram _owner;

    public DiagramLinkCollection()
    {
    }

    internal DiagramLinkCollection(IEnumerable<DiagramLink> links) : base(links.ToList())
    {
    }

    internal DiagramLinkCollection(Diagram owner)
    {
      _owner = owner;
    }

    public DiagramLinkCollection Clone()
    {
      return new DiagramLinkCollection(this);
    }

    protected override void InsertItem(int index, DiagramLink item)
    {
      if (item == null || (_owner != null && Contains(item)))
        return;
      base.InsertItem(index, item);
      _owner?.OnLinkAdded(item);
    }

    protected override void RemoveItem(int index)
    {
      DiagramLink item = this[index];
      base.RemoveItem(index);
      _owner?.OnLinkRemoved(item);
    }

    protected override void ClearItems()
    {
      while (Count > 0)
        RemoveItem(Count - 1);
    }

    protected override void SetItem(int index, DiagramLink item)
    {
      RemoveItem(index);
      InsertItem(index, item);
    }
  }

  /// <summary>A read-only view of a list of nodes.</summary>
  public class ReadOnlyDiagramNodeCollection : ReadOnlyCollection<DiagramNode>
  {
    public ReadOnlyDiagramNodeCollection(DiagramNodeCollection nodes) : base(nodes)
    {
    }
  }

  /// <summary>The control points of a link.</summary>
  public class PointCollection : List<Point>
  {
    public PointCollection()
    {
    }

    public PointCollection(IEnumerable<Point> points) : base(points)
    {
    }

    public PointCollection Clone()
    {
      return new PointCollection(this);
    }
  }

  /// <summary>A node or arrowhead shape, known by its id.</summary>
  public class Shape
  {
    private static readonly Dictionary<string, Shape> _byId = new Dictionary<string, Shape>();

    private Shape(string id)
    {
      Id = id;
      _byId[id] = this;
    }

    public string Id { get; }

    internal static Shape Create(string id)
    {
      return new Shape(id);
    }

    /// <summary>The shape with the id, or null for an unknown id.</summary>
    public static Shape FromId(string id)
    {
      return id != null && _byId.TryGetValue(id, out var shape) ? shape : null;
    }

    public override string ToString()
    {
      return Id;
    }
  }

  /// <summary>The stock node shapes that the callers use.</summary>
  public static class Shapes
  {
    public static readonly Shape Alternative = Shape.Create("Alternative");
    public static readonly Shape Decision = Shape.Create("Decision");
    public static readonly Shape Decision2 = Shape.Create("Decision2");
    public static readonly Shape Ellipse = Shape.Create("Ellipse");
    public static readonly Shape Octagon = Shape.Create("Octagon");
    public static readonly Shape Rectangle = Shape.Create("Rectangle");
    public static readonly Shape RoundRect = Shape.Create("RoundRect");
    public static readonly Shape Trapezoid = Shape.Create("Trapezoid");
  }

  /// <summary>The stock arrowhead shapes that the callers use.</summary>
  public static class ArrowHeads
  {
    public static readonly Shape BowArrow = Shape.Create("BowArrow");
    public static readonly Shape Triangle = Shape.Create("Triangle");
  }

  /// <summary>Drawing options handed to Draw (no renderer runs here).</summary>
  public class RenderOptions
  {
  }

  /// <summary>How the selection handles of items look.</summary>
  public class HandlesVisualStyle
  {
    public Pen DashPen { get; set; }

    public Brush DashBackground { get; set; }

    public Brush HandleBrush { get; set; }
  }

  // The enumerations below list the members that the callers name; they are numbered in the order of
  // their names.

  /// <summary>Which handles a node offers (the callers name no member; their constants give the values).</summary>
  [Flags]
  public enum AdjustmentHandles
  {
  }

  public enum HandlesStyle
  {
    Custom,
    DashFrame,
    HatchHandles3
  }

  public enum AttachToNode
  {
    BottomCenter,
    Bounds,
    Center,
    SelfAdjust,
    TopCenter
  }

  public enum LinkShape
  {
    Bezier,
    Cascading,
    Polyline,
    Spline
  }

  public enum MouseButtons
  {
    Left,
    Middle,
    Right
  }
}
