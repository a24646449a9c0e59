using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster
{
  /// <summary>
  /// The helper's per-variable questions. Dimension values and the raster's properties are kept
  /// for the whole raster; the variables say which dimensions are in use.
  /// </summary>
  internal partial class MultidimensionalInfoHelper2
  {
    /// <summary>
    /// A property of the given variable; the properties are the raster's ("DEFAULT" names the raster
    /// itself), so every variable reads the same value.
    /// </summary>
    public T GetPropertyValue<T>(string variableName, string key) => GetPropertyValue<T>(key);

    /// <summary>The names of the raster's multidimensional variables, null until parsed.</summary>
    public string[] GetMultidimensionalNames() => GetVariablesList()?.ToArray();

    /// <summary>The dimensions the variable supports, null for an unknown variable.</summary>
    public IEnumerable<string> GetSupportedDimensionNames(string variableName) => GetDimensionNames(variableName);

    /// <summary>
    /// The variable's values of a dimension but the excluded one; a single-value list (not isRange)
    /// starts with the blank "all" entry. Null when the variable lacks the dimension.
    /// </summary>
    public IReadOnlyList<DimensionValue> GetDimensionValuesExcept(string variableName, string dimensionName, DimensionValue excludedValue, bool isRange)
    {
      if (GetDimensionNames(variableName)?.Contains(dimensionName, StringComparer.OrdinalIgnoreCase) != true)
        return null;
      var values = GetDimensionValuesExcept(dimensionName, excludedValue);
      if (values == null || isRange)
        return values;
      return new[] { new DimensionValue("", "", string.Compare(dimensionName, "StdTime", true) == 0) }.Concat(values).ToList().AsReadOnly();
    }

    /// <summary>
    /// True when at least one of the variables has the flag: HasTime when it has a StdTime dimension,
    /// HasRangeDimension when it has another dimension; any other flag is the raster's.
    /// </summary>
    public bool HasAtLeastOnePropertyValue(string[] variableNames, string propertyName)
    {
      if (!IsValid || variableNames == null)
        return false;

      foreach (var variableName in variableNames)
      {
        var dims = GetDimensionNames(variableName);
        if (dims == null)
          continue;

        bool value = propertyName switch
        {
          "HasTime" => dims.Any(dim => string.Compare(dim, "StdTime", true) == 0),
          "HasRangeDimension" => dims.Any(dim => string.Compare(dim, "StdTime", true) != 0),
          _ => GetPropertyValue<bool>(propertyName),
        };
        if (value)
          return true;
      }
      return false;
    }

    /// <summary>
    /// The values of a dimension that one of the variables uses: from startValue to endValue when both
    /// are given, after startValue (from it with includeStartValue) when only it is given, else all of
    /// them, led by the blank "all" entry with includeAllTimeLayers. Null when no variable uses the dimension.
    /// </summary>
    public IEnumerable<DimensionValue> GetUnionOfAllDimensionValues(string[] variableNames, string dimensionName,
      DimensionValue startValue = null, DimensionValue endValue = null, bool includeAllTimeLayers = false, bool includeStartValue = false)
    {
      var dims = GetSupportedDimensions(variableNames);
      if (dims == null || string.IsNullOrEmpty(dimensionName) || !dims.Contains(dimensionName, StringComparer.OrdinalIgnoreCase))
        return null;

      if (startValue != null && startValue.IsAll)
        startValue = null;

      if (startValue != null && endValue != null)
        return GetDimensionValuesInRange(dimensionName, startValue, endValue);

      if (startValue != null)
      {
        var after = GetDimensionValuesFromInstant(dimensionName, startValue);
        if (!includeStartValue)
          return after;
        var fromStart = new List<DimensionValue> { startValue };
        if (after != null)
          fromStart.AddRange(after);
        return fromStart;
      }

      return GetDimensionValues(dimensionName, !includeAllTimeLayers);
    }
  }
}
