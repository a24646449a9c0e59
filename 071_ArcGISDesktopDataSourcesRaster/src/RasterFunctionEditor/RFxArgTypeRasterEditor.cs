namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Picker of a raster argument (the raster info editor's template raster): the dataset editor's typed,
  /// browsed or picked raster input.
  /// </summary>
  internal class RFxArgTypeRasterEditor : RFxArgTypeInputDatasetEditor
  {
  }
}
