using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Adds and removes child items of a container.
  /// </summary>
  public interface IProjectItemAddRemove
  {
    /// <summary>
    /// Runs background code as part of a drop addition.
    /// In extremely rare cases, a DE may not be in a valid state after
    /// running AddChildAsync to add an item.
    /// If, after preview add, the project is in an invalid state and
    /// the user attempts to reject and then save the DE, the project will be corrupted.
    /// To prevent this, if PreviewAddChildAsync is implemented, rubber-band warnings
    /// should not be implemented.
    /// </summary>
    /// <param name="child">The child item to add.</param>
    Task<ItemInfoValue?> PreviewAddChildAsync(ItemInfoValue child);

    /// <summary>
    /// Returns null when no item was created.
    /// </summary>
    Task<Item?> AddChildAsync(ItemInfoValue child) => AddChildAsync(child, null);

    /// <summary>
    /// basedOn is nullable; with null this behaves like the one-argument overload.
    /// </summary>
    Task<Item?> AddChildAsync(ItemInfoValue child, ItemInfoValue? basedOn);

    /// <summary>
    /// The bool reports whether the child was removed.
    /// </summary>
    Task<bool> RemoveChildAsync(Item projectItem);
  }
}
