using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the field lists' filters of the combo chart's
// pages, and its sort read back from the series' order fields.
namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>The fields whose shown name (alias or name, as the field settings show them) holds the search text, any case; all where there is no text.</summary>
    internal static List<T> GetFilteredFields<T>(List<T> fields, string searchText, FieldSettingsViewModel fieldSettings) where T : FieldInfo
    {
      if (fields == null)
        return new List<T>();
      if (string.IsNullOrEmpty(searchText))
        return fields.ToList();
      bool showAliases = fieldSettings?.ShowAliases ?? true;
      return fields.Where(fi => ((showAliases ? fi.FieldAlias : fi.FieldName) ?? string.Empty)
                                  .IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
    }

    /// <summary>The fields that the geodatabase keeps for itself: the object id, the global id and the shape.</summary>
    internal static bool isSystemField(FieldDescription field) =>
      field.Type == FieldType.OID || field.Type == FieldType.GlobalID || field.Type == FieldType.Geometry;

    internal static bool isNumericType(FieldType fieldType) =>
      fieldType == FieldType.SmallInteger || fieldType == FieldType.Integer || fieldType == FieldType.BigInteger ||
      fieldType == FieldType.Single || fieldType == FieldType.Double;

    /// <summary>The layer's table (on the worker thread); null for a layer without one.</summary>
    internal static Table GetTable(Layer layer) => (layer as IDisplayTable)?.GetTable();

    /// <summary>
    /// The sort that UpdateOrderFields wrote into the chart's first series: by the category field (its first field,
    /// or categoryField where given) X ascending or descending, by another field Y ascending or descending; unknown
    /// where the series has no order field.
    /// </summary>
    internal static SortType GetSortTypeFromCIM(CIMChart cimChart, string categoryField = "")
    {
      CIMChartSeries series = cimChart?.Series?.FirstOrDefault();
      string orderField = series?.OrderFields?.FirstOrDefault();
      if (string.IsNullOrEmpty(orderField))
        return SortType.enumSortType_UNKNOWN;
      bool descending = series.OrderFieldsSortTypes?.FirstOrDefault() == 1;
      string category = string.IsNullOrEmpty(categoryField) ? series.Fields?.FirstOrDefault() : categoryField;
      if (orderField == category)
        return descending ? SortType.enumSortType_XDSC : SortType.enumSortType_XASC;
      return descending ? SortType.enumSortType_YDSC : SortType.enumSortType_YASC;
    }
  }
}
