using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
  /// <summary>
  /// What the designer binds to the graph behaviour: the entity types drawn as nodes, the relationship
  /// types drawn as edges, and the command told of each type the graph removes.
  /// </summary>
  public partial class GraphControlViewModelBehavior
  {
    public static readonly DependencyProperty NodesProperty = DependencyProperty.Register(
      nameof(Nodes), typeof(ObservableCollection<EntityTypeInfo>), typeof(GraphControlViewModelBehavior));

    public static readonly DependencyProperty EdgesProperty = DependencyProperty.Register(
      nameof(Edges), typeof(ObservableCollection<RelationshipTypeInfo>), typeof(GraphControlViewModelBehavior));

    public static readonly DependencyProperty ItemRemovedCommandProperty = DependencyProperty.Register(
      nameof(ItemRemovedCommand), typeof(ICommand), typeof(GraphControlViewModelBehavior));

    public ObservableCollection<EntityTypeInfo> Nodes
    {
      get => (ObservableCollection<EntityTypeInfo>)GetValue(NodesProperty);
      set => SetValue(NodesProperty, value);
    }

    public ObservableCollection<RelationshipTypeInfo> Edges
    {
      get => (ObservableCollection<RelationshipTypeInfo>)GetValue(EdgesProperty);
      set => SetValue(EdgesProperty, value);
    }

    public ICommand ItemRemovedCommand
    {
      get => (ICommand)GetValue(ItemRemovedCommandProperty);
      set => SetValue(ItemRemovedCommandProperty, value);
    }
  }
}
