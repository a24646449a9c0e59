namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>
  /// The raster item explorer's item list page (RasterItemSelectorView's model). Only its name so far: the item
  /// display values report their errors under it; its list, selection and per-item commands (ItemInfo's
  /// OnInspectRasterItems, OnSetSelectedRastersAsync, OnLockToItemsAsync, OnAddItemTo*Async) wait.
  /// </summary>
  internal partial class RasterItemSelectorViewModel
  {
  }
}
