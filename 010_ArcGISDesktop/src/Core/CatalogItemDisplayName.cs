/*
 * Two ways to show a catalog item: by name or by path.
 */
namespace ArcGIS.Desktop.Core
{
  internal enum CatalogItemDisplayName
  {
    Name,
    Path
  }
}
