using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>The CIM field types of a list of field types (SpatialMapSeries.ToCIM in extension form).</summary>
  internal static class SpatialMapSeriesExtensions
  {
    internal static List<esriFieldType> ToCIM(this IEnumerable<FieldType> fieldTypes) => SpatialMapSeries.ToCIM(fieldTypes);
  }
}
