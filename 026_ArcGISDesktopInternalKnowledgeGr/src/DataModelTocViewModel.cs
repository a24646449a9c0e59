using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The data model designer's contents (the data context of DataModelTocView): the graph node with
  /// its entity type and relationship type groups over the designer's configuration, the selection
  /// in them, the blocked state and message that the designer mirrors into it, and the two groups'
  /// color coding.
  /// </summary>
  internal class DataModelTocViewModel : PropertyChangedBase
  {
    private readonly DataModelDesignerViewModel _designer;
    private readonly TocTreeViewItemInfo _graphNode;
    private readonly TocTreeViewItemInfo _entityTypesNode;
    private readonly TocTreeViewItemInfo _relationshipTypesNode;
    private string _tocBlockedMessage;
    private bool _isTocBlocked;
    private bool _isInitializing;

    public DataModelTocViewModel(DataModelDesignerViewModel designer)
    {
      _designer = designer;
      _graphNode = new TocTreeViewItemInfo { Path = [(DataModelItemType.Graph, designer.Caption ?? Resources.DataModel_ItemTypeGraph, null)] };
      _entityTypesNode = CreateGroupNode(DataModelItemType.EntityTypes, Resources.DataModel_ItemTypeEntityTypes);
      _relationshipTypesNode = CreateGroupNode(DataModelItemType.RelationshipTypes, Resources.DataModel_ItemTypeRelationshipTypes);
      Items.Add(_graphNode);
    }

    /// <summary>The tree's root: the graph node.</summary>
    public ObservableCollection<TocTreeViewItemInfo> Items { get; } = new ObservableCollection<TocTreeViewItemInfo>();

    public string TocBlockedMessage
    {
      get => _tocBlockedMessage;
      set => SetProperty(ref _tocBlockedMessage, value, nameof(TocBlockedMessage));
    }

    public bool IsTocBlocked
    {
      get => _isTocBlocked;
      set => SetProperty(ref _isTocBlocked, value, nameof(IsTocBlocked));
    }

    /// <summary>Set while the designer restores a saved selection into the tree.</summary>
    public bool IsInitializing
    {
      get => _isInitializing;
      set => SetProperty(ref _isInitializing, value, nameof(IsInitializing));
    }

    /// <summary>The selected nodes, in the tree's order.</summary>
    public IReadOnlyList<object> SelectedDataModelItems
      => AllNodes().Where(node => node.IsSelected).Cast<object>().ToList();

    public void ClearSelection()
    {
      foreach (var node in AllNodes().Where(node => node.IsSelected))
        node.IsSelected = false;
    }

    /// <summary>Selects every node of the given item types.</summary>
    public void SelectAllModels(List<DataModelItemType> itemTypes, bool clearSelection)
    {
      if (clearSelection)
        ClearSelection();
      foreach (var node in AllNodes().Where(node => itemTypes.Contains(node.ItemType)))
        node.IsSelected = true;
    }

    /// <summary>Selects the nodes of the given item types whose captions are among the names (case ignored).</summary>
    public void SelectModels(List<DataModelItemType> itemTypes, IReadOnlyCollection<string> itemNames, bool clearSelection)
    {
      if (clearSelection)
        ClearSelection();
      if (itemNames == null)
        return;
      foreach (var node in AllNodes().Where(node => itemTypes.Contains(node.ItemType)
        && itemNames.Contains(node.Caption, StringComparer.OrdinalIgnoreCase)))
        node.IsSelected = true;
    }

    /// <summary>
    /// Shows the entity and relationship types' color coding on their groups; withoutNotifying sets
    /// it as the designer already holds it (its callers set the configuration first), so the groups
    /// tell no change back.
    /// </summary>
    public void UpdateColorState(bool showEntitiesColorCoded, bool showRelationshipsColorCoded, bool withoutNotifying)
    {
      _entityTypesNode.SetColorCoding(showEntitiesColorCoded, !withoutNotifying);
      _relationshipTypesNode.SetColorCoding(showRelationshipsColorCoded, !withoutNotifying);
    }

    private TocTreeViewItemInfo CreateGroupNode(DataModelItemType itemType, string caption)
    {
      var node = new TocTreeViewItemInfo { Path = [(DataModelItemType.Graph, _graphNode.Caption, null), (itemType, caption, null)], Parent = _graphNode };
      _graphNode.Children.Add(node);
      return node;
    }

    /// <summary>
    /// The nodes after bringing the type groups in line with the designer's configuration (a node
    /// for each type it holds, none for a type it no longer holds).
    /// </summary>
    private IEnumerable<TocTreeViewItemInfo> AllNodes()
    {
      var configuration = _designer.CurrentConfiguration;
      if (configuration != null)
      {
        Sync(_entityTypesNode, DataModelItemType.EntityType, configuration.QueryEntityTypes(_ => true).Cast<ISupportNameInfo>().ToList());
        Sync(_relationshipTypesNode, DataModelItemType.RelationshipType, configuration.QueryRelationshipTypes(_ => true).Cast<ISupportNameInfo>().ToList());
      }
      return Flatten(_graphNode);
    }

    private static void Sync(TocTreeViewItemInfo groupNode, DataModelItemType itemType, List<ISupportNameInfo> types)
    {
      foreach (var gone in groupNode.Children.Where(node => !types.Contains(node.DataItem)).ToList())
        groupNode.Children.Remove(gone);
      foreach (var type in types.Where(type => groupNode.Children.All(node => node.DataItem != type)))
      {
        var path = groupNode.Path.ToList();
        path.Add((itemType, type.Name, type));
        groupNode.Children.Add(new TocTreeViewItemInfo { Path = path, DataItem = type, Parent = groupNode });
      }
    }

    private static IEnumerable<TocTreeViewItemInfo> Flatten(TocTreeViewItemInfo node)
      => new[] { node }.Concat(node.Children.SelectMany(Flatten));
  }
}
