using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using yWorks.Controls;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.Layout;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
  /// <summary>
  /// The graph behaviour's edge drawing: each relationship's line in its own colours (thicker while
  /// selected, thin and pale once deleted), a group of relationships as one thick line labelled with
  /// the count, the labels in the relationship's text colour, the self-loop routing, the orphaned
  /// relationships' lone lines, and the entity and relationship changes that it follows on the graph.
  /// </summary>
  public partial class GraphControlViewModelBehavior : Behavior<GraphControl>
  {
    /// <summary>The gap between the graph's nodes and the area of orphaned relationships below them.</summary>
    private const double DefaultOrphanedEdgeAreaDistance = 60;

    /// <summary>The length of an orphaned relationship's line between its two end circles.</summary>
    private const double DefaultOrphanedEdgeLength = 200;

    /// <summary>The vertical distance between two orphaned relationships' lines.</summary>
    private const double DefaultOrphanedEdgeDistance = 50;

    private static ILayoutAlgorithm GetDefaultSelfLoopRouter() => new SelfLoopRouter();

    /// <summary>Sets the edge's style from what it stands for: a relationship, or a group of them.</summary>
    private void SetEdgeStyle(IEdge edge)
    {
      if (edge == null)
        return;
      Color color;
      double thickness = 2;
      bool withArrow = true;
      switch (edge.Tag)
      {
        case RelationshipTypeInfo relationship:
          color = relationship.CurrentItemColor;
          if (relationship.IsSelected)
            thickness = 4;
          if (relationship.IsDeleted)
            color = Color.FromArgb(0x60, color.R, color.G, color.B);
          break;
        case ConnectedEntityMemberInfo:
          color = _defaultEdgeColor;
          thickness = 6;
          withArrow = false;
          break;
        default:
          return;
      }
      var brush = new SolidColorBrush(color);
      var style = new PolylineEdgeStyle { Pen = new Pen(brush, thickness), SmoothingLength = 20 };
      if (withArrow)
        style.TargetArrow = new Arrow { Type = ArrowType.Short, Brush = brush, Pen = new Pen(brush, 2) };
      AssociatedObject.Graph.SetStyle(edge, style);
    }

    /// <summary>Draws the edge label's text in the colour of what its edge stands for.</summary>
    private void CorrectEdgeLabel(ILabel label)
    {
      if (label == null || !AssociatedObject.Graph.Contains(label))
        return;
      Color textColor = label.Tag switch
      {
        RelationshipTypeInfo relationship => relationship.CurrentTextColor,
        ConnectedEntityMemberInfo group => group.CurrentTextColor,
        _ => _defaultEdgeLabelColor
      };
      var current = label.Style as DefaultLabelStyle ?? _edgeLabelStyle as DefaultLabelStyle;
      AssociatedObject.Graph.SetStyle(label, new DefaultLabelStyle
      {
        BackgroundBrush = current?.BackgroundBrush,
        TextBrush = new SolidColorBrush(textColor),
        TextSize = current?.TextSize ?? 12,
        Typeface = current?.Typeface,
        Insets = current?.Insets ?? default
      });
    }

    /// <summary>Corrects every edge label, after connections were regrouped.</summary>
    private void CorrectLabelSizes()
    {
      foreach (var label in AssociatedObject.Graph.Edges.SelectMany(edge => edge.Labels).ToList())
        CorrectEdgeLabel(label);
    }

    /// <summary>
    /// Removes an orphaned relationship's lone line with the two end circles drawn for it (nodes
    /// that stand for no entity type).
    /// </summary>
    private void RemoveOrphanedEdge(RelationshipTypeInfo relationship)
    {
      var edge = AssociatedObject.Graph.Edges.FirstOrDefault(e => e.Tag == relationship);
      if (edge == null)
        return;
      var ends = new[] { edge.SourceNode, edge.TargetNode }.Distinct().Where(node => node.Tag == null).ToList();
      _isCollapsingExpanding = true;
      AssociatedObject.Graph.Remove(edge);
      foreach (var node in ends.Where(node => AssociatedObject.Graph.Contains(node)))
        AssociatedObject.Graph.Remove(node);
      _isCollapsingExpanding = false;
    }

    private void ClearSelection() => AssociatedObject?.Selection?.Clear();

    /// <summary>An entity type's renaming and selection shown on its node.</summary>
    private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_isInitializingGraph || sender is not EntityTypeInfo entity || AssociatedObject?.Graph == null)
        return;
      var node = AssociatedObject.Graph.Nodes.FirstOrDefault(n => n.Tag == entity);
      if (node == null)
        return;
      switch (e.PropertyName)
      {
        case nameof(EntityTypeInfo.Name):
          var label = node.Labels.FirstOrDefault();
          if (label != null)
            AssociatedObject.Graph.SetLabelText(label, entity.Name);
          break;
        case nameof(EntityTypeInfo.IsSelected):
          if (AssociatedObject.Selection.IsSelected(node) != entity.IsSelected)
            AssociatedObject.Selection.SetSelected(node, entity.IsSelected);
          break;
      }
    }

    /// <summary>A relationship type's renaming, selection, deletion and colours shown on its edges.</summary>
    private void Relationship_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_isInitializingGraph || sender is not RelationshipTypeInfo relationship || AssociatedObject?.Graph == null)
        return;
      foreach (var edge in AssociatedObject.Graph.Edges.Where(edge => edge.Tag == relationship).ToList())
      {
        switch (e.PropertyName)
        {
          case nameof(RelationshipTypeInfo.Name):
            var label = edge.Labels.FirstOrDefault();
            if (label != null)
              AssociatedObject.Graph.SetLabelText(label, relationship.Name);
            break;
          case nameof(RelationshipTypeInfo.IsSelected):
            if (AssociatedObject.Selection.IsSelected(edge) != relationship.IsSelected)
              AssociatedObject.Selection.SetSelected(edge, relationship.IsSelected);
            SetEdgeStyle(edge);
            break;
          case nameof(RelationshipTypeInfo.IsDeleted):
          case nameof(RelationshipTypeInfo.CurrentItemColor):
          case nameof(RelationshipTypeInfo.CurrentTextColor):
          case nameof(RelationshipTypeInfo.UseCustomColors):
            SetEdgeStyle(edge);
            foreach (var edgeLabel in edge.Labels.ToList())
              CorrectEdgeLabel(edgeLabel);
            break;
        }
      }
    }
  }
}
