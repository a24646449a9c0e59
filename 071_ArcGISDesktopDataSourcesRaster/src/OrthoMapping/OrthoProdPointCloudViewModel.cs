namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The parameters of surfaces made from point clouds (its view: OrthoProdPointCloudView). The
  /// DEMs page keeps one; no page sets or reads its members yet.
  /// </summary>
  internal class OrthoProdPointCloudViewModel
  {
  }
}
