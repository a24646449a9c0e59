using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// The map's node at the top of its contents tree, built for one <see cref="TOCView"/>. It is
  /// the tree's root (and holds its selection) until a layout or presentation takes it into its
  /// own tree.
  /// </summary>
  public partial class TOCMapViewModel : TOCItemViewModel, ITreeViewRootNode
  {
    private readonly TreeViewSelection _itemSelection = new TreeViewSelection();
    private IList<object> _movedViewModels = new List<object>();

    public TOCMapViewModel(MapViewInternal mapView, Map map, TOCControlViewModel control, TOCView view)
      : base(control, null, null, false)
    {
      MapView = mapView;
      Model = Map = map;
      TOCView = view;
      Root = this;
      if (map != null)
      {
        map.InternalLayers.CollectionChanged += Members_CollectionChanged;
        map.InternalStandaloneTables.CollectionChanged += Members_CollectionChanged;
      }
      LoadChildren();
    }

    /// <summary>The view whose contents these are.</summary>
    public MapViewInternal MapView { get; }

    /// <summary>The map.</summary>
    public Map Map { get; }

    /// <summary>The way the map's contents are shown.</summary>
    public TOCView TOCView { get; }

    /// <summary>Whether the control is searching: search results list the layers flattened.</summary>
    public bool IsInSearchMode => !string.IsNullOrWhiteSpace(TOCControlViewModel?.SearchText);

    /// <summary>
    /// The categories the view sorts the map's members into (by data source, ...); null where the
    /// members are listed as they draw.
    /// </summary>
    public Categorization Categorization { get; internal set; }

    public override string ToString() => Map?.Name;

    /// <summary>Fills the node with the map's members as its view lists them.</summary>
    protected override void LoadChildren()
    {
      TOCView?.LoadMapChildren(this);
    }

    /// <summary>Builds the children again from the map's members.</summary>
    internal void ReloadChildren()
    {
      _itemSelection.ClearSelection();
      foreach (var removed in _movedViewModels.OfType<TreeViewItemViewModel>())
        removed.Dispose();
      _movedViewModels.Clear();
      DisposeChildren();
      Children.Clear();
      LoadChildren();
    }

    /// <summary>
    /// Marks the layer nodes below the node as drawn or not in a scene: those whose layers' ids
    /// the view reports as drawn.
    /// </summary>
    internal static void UpdateLayerNodeVisibility(TOCItemViewModel node, int[] visibleLayerIDs)
    {
      foreach (var child in node.Children.OfType<TOCLayerViewModel>())
      {
        child.IsVisibleInView = visibleLayerIDs != null && child.Layer != null && visibleLayerIDs.Contains(child.Layer.ID);
        UpdateLayerNodeVisibility(child, visibleLayerIDs);
      }
    }

    /// <summary>
    /// Follows a change of the map's layers or tables: in drawing order the nodes are put in,
    /// taken out and moved as the members are; a view that sorts the members builds its children
    /// again.
    /// </summary>
    private void Members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      Utilities.StartOnUIThread(() =>
      {
        if (!(TOCView is DrawingOrderView))
        {
          ReloadChildren();
          return;
        }
        switch (e.Action)
        {
          case NotifyCollectionChangedAction.Add:
            MembersChangedHandler.HandleAdd(this, e, ref _movedViewModels);
            break;
          case NotifyCollectionChangedAction.Remove:
            MembersChangedHandler.HandleRemove(this, e, ref _movedViewModels);
            break;
          case NotifyCollectionChangedAction.Replace:
            MembersChangedHandler.HandleReplace(this, e);
            break;
          case NotifyCollectionChangedAction.Move:
            MembersChangedHandler.HandleMove(this, e);
            break;
          default:
            MembersChangedHandler.HandleReset(this, e);
            break;
        }
      });
    }

    public override void Dispose()
    {
      if (_disposed)
        return;
      if (Map != null)
      {
        Map.InternalLayers.CollectionChanged -= Members_CollectionChanged;
        Map.InternalStandaloneTables.CollectionChanged -= Members_CollectionChanged;
      }
      base.Dispose();
    }

    #region ITreeViewRootNode

    public TreeViewSelection ItemSelection => _itemSelection;

    public void ActivateState(string state) => FrameworkApplication.State.Activate(state);

    public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

    public bool HasSeperateFocus => false;

    public bool ExpandAncestors => true;

    #endregion
  }
}
