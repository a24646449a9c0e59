/*
 * Twelve bookmark event kinds numbered 0 to 11 in declaration order; Add is 0.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum BookmarkEvent
  {
    Add,
    Update,
    Remove,
    Move,
    Reorder,
    Clear,
    Reset,
    Rename,
    RenameFolder,
    BatchedSyncEnd,
    UpdateAllThumbnailsCompleted,
    ResetGallery,
  }
}
