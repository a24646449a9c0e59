/*
 * Symbol search scopes: the project, all styles, or one style item.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  internal enum SymbolSearcherSearchStyle
  {
    Project,
    AllStyles,
    StyleItem
  }
}
