using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// A node of the sharing pane's service tree: a folder, a service to publish or a layer of it, or a layer of the
  /// service being overwritten. The overwrite check marks the nodes whose ID or name does not match.
  /// </summary>
  internal class ServiceItemBaseViewModel : TreeViewItemViewModel
  {
    private string _name;
    private bool _showOverwriteWarning;
    private string _overwriteWarningInfo = string.Empty;

    /// <summary>The nodes are built with their children (nothing loads later); <paramref name="isExpanded"/> opens the node.</summary>
    public ServiceItemBaseViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded)
      : base(root, parent)
    {
      IsExpanded = isExpanded;
    }

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public ServiceItemType ItemType { get; set; }

    /// <summary>The layer's ID in the service; -1 when it has none.</summary>
    public int ServiceID { get; set; } = -1;

    public bool ShowOverwriteWarning
    {
      get => _showOverwriteWarning;
      set => SetProperty(ref _showOverwriteWarning, value);
    }

    public string OverwriteWarningInfo
    {
      get => _overwriteWarningInfo;
      set => SetProperty(ref _overwriteWarningInfo, value);
    }
  }

  /// <summary>
  /// A folder of the service tree (the server or portal content at the top, or a folder under it). The top folder is
  /// the tree's root: its nodes share its selection.
  /// </summary>
  internal class ServiceFolderItemViewModel : ServiceItemBaseViewModel, ITreeViewRootNode
  {
    public ServiceFolderItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded, string name)
      : base(root, parent, isExpanded)
    {
      Name = name;
      ItemType = ServiceItemType.ServiceItemTypeFolder;
    }

    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();

    public void ActivateState(string state) { }

    public void DeactivateState(string state) { }

    public bool HasSeperateFocus => false;

    public bool ExpandAncestors => true;
  }

  /// <summary>
  /// A layer or table of the service being overwritten, as the service describes it.
  /// </summary>
  internal class ExistedServiceItemViewModel : ServiceItemBaseViewModel
  {
    public ExistedServiceItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool isExpanded,
      int id, string name, string geometryType, string type, ServiceItemType itemType)
      : base(root, parent, isExpanded)
    {
      ServiceID = id;
      Name = name;
      GeometryType = geometryType;
      Type = type;
      ItemType = itemType;
    }

    public string GeometryType { get; }

    /// <summary>The service's own type name of the layer ("Feature Layer", "Group Layer", "Table"...).</summary>
    public string Type { get; }
  }
}
