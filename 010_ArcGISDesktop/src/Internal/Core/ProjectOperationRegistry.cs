namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>What the project item operations can do with an item.</summary>
  internal static class ProjectOperationRegistry
  {
    /// <summary>The rename operation takes the item: an item that renames its data, and not a default item.</summary>
    internal static bool CanRename(ArcGIS.Desktop.Core.Item item) =>
      item is IProjectItemRename rename && rename.CanRename && !item.IsDefault;
  }
}
