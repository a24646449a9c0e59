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
  public class TOCMapViewModel : TOCItemViewModel, ITreeViewRootNode
  {
    private readonly TreeViewSelection _itemSelection = new TreeViewSelection();

    public TOCMapViewModel(MapViewInternal mapView, Map map, TOCControlViewModel control, TOCView view)
      : base(control, null, null, false)
    {
      MapView = mapView;
      Model = Map = map;
      TOCView = view;
      Root = this;
    }

    /// <summary>The view whose contents these are.</summary>
    public MapViewInternal MapView { get; }

    /// <summary>The map.</summary>
    public Map Map { get; }

    /// <summary>The way the map's contents are shown.</summary>
    public TOCView TOCView { get; }

    /// <summary>Whether the control is searching: search results list the layers flattened.</summary>
    public bool IsInSearchMode => !string.IsNullOrWhiteSpace(TOCControlViewModel?.SearchText);

    public override string ToString() => Map?.Name;

    #region ITreeViewRootNode

    public TreeViewSelection ItemSelection => _itemSelection;

    public void ActivateState(string state) => FrameworkApplication.State.Activate(state);

    public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

    public bool HasSeperateFocus => false;

    public bool ExpandAncestors => true;

    #endregion
  }
}
