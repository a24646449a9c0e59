namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The add data page keeps its raster type properties and its dataset rows in fields typed
  /// object, though they are ObservableDynamicObject bags read by member name; these members read
  /// them by name as the page does.
  /// </summary>
  internal static class HostedImageryDynamicMembers
  {
    extension(object bag)
    {
      internal dynamic RasterTypeName => ((dynamic)bag).RasterTypeName;
      internal dynamic SourceType => ((dynamic)bag).SourceType;
      internal dynamic ProductType => ((dynamic)bag).ProductType;
      internal dynamic DatasetPath => ((dynamic)bag).DatasetPath;
    }
  }
}
