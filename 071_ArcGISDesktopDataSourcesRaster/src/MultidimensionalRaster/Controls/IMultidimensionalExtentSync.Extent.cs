using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  internal partial interface IMultidimensionalExtentSync
  {
    /// <summary>The extent the display is kept in; the extent panel sets it when the display slice is invalid.</summary>
    CIMRasterMultidimensionalExtentDefinition MultidimensionalExtent { get; set; }

    /// <summary>
    /// One setting of the extent panel changed: "HasRangeDimension" (bool), "Variables" (string[]),
    /// "TimeValues" and "RangeDimensionValues" (the start and end DimensionValue).
    /// </summary>
    void OnMultidimensionalExtentPropertyChanged(string propertyName, object value);
  }
}
