/*
 * Four states numbered 0 to 3, so the default value 0 is Creating, not Normal.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  internal enum BookmarkViewModelState
  {
    Creating,
    Deleting,
    Updating,
    Normal,
  }
}
