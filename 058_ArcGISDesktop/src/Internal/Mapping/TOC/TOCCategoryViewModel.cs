using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// A heading node of a contents tree that groups the nodes below it: a category of the map's
  /// members (by data source, ...) or a named group (a layout's grids, extent indicators, ...).
  /// </summary>
  public class TOCCategoryViewModel : TreeViewItemViewModel
  {
    public TOCCategoryViewModel(object category, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      Category = category;
    }

    /// <summary>What the node groups by: a <see cref="ArcGIS.Desktop.Internal.Mapping.TOC.Category"/> or a name.</summary>
    public object Category { get; }

    public override string ToString() => Category?.ToString();
  }
}
