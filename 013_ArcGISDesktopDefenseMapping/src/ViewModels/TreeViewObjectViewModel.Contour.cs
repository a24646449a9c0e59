namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  internal partial class TreeViewObjectViewModel
  {
    /// <summary>A feature's id under its layer's node, as the contour pane adds them; a parent node loads its children lazily.</summary>
    internal TreeViewObjectViewModel(ArcGIS.Desktop.DefenseMapping.Internal.ViewModels.TreeViewModel viewmodel, long oid, TreeViewObjectViewModel parent, bool isParent)
      : this(viewmodel, oid, parent, lazyLoadChildren: isParent)
    {
    }
  }
}
