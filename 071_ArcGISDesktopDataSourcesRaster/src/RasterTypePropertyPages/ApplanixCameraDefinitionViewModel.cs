namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// The Applanix raster type's camera definition page. Its view binds none of the page's members:
  /// it only tells the page, through IsValid, whether its entries validate.
  /// </summary>
  internal class ApplanixCameraDefinitionViewModel : RasterTypePropertyPageBase
  {
  }
}
