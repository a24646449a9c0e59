/*
 * Two-way conversion, typed as object, between master list items and target list items.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal interface IListItemConverter
  {
    object Convert(object masterListItem);
    object ConvertBack(object targetListItem);
  }
}
