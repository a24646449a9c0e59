/*
 * Reports whether an object allows editing several items at once.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public interface ISupportsMultipleEditing
  {
    bool CanEditMultipleItems();
  }
}
