namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// What the temporal profile reads its values from: the dimensions of a multidimensional raster, or
  /// (non-multidimensional) the rasters or bands of a layer that has no dimensions.
  /// </summary>
  internal enum esriTemporalProfileMode
  {
    esriTemporalProfileModeMultidimensional,
    esriTemporalProfileModeNonMultidimensional
  }
}
