/*
 * Names the two operations, add and remove, on dynamic menu items.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  internal enum DynamicMenuItemOperation
  {
    Add,
    Remove
  }
}
