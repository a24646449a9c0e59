using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>What the catalog's geodatabase and file items allow, asked by their type.</summary>
  internal static class GDBItemGHelper
  {
    /// <summary>Whether an item of this type is renamed through the catalog: it renames its data and it is not a default item.</summary>
    internal static bool CanRenameType(Item item) => ProjectOperationRegistry.CanRename(item);

    /// <summary>Whether the item is a feature class, by its item type.</summary>
    internal static bool IsFeatureClass(Item item) => ItemInfoHelper.IsFeatureClass(item);
  }
}
