using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Charts.AIAssistant;

/// <summary>
/// Helpers the chart assistant uses to resolve map data and charts.
/// </summary>
public static class AIChartUtilities
{
  public static MapMember GetMapMemberFromLayer(Layer itemLayer)
  {
    MapMember retVal = null;
    // A null layer is not an error. It means the request may target the table most recently
    // selected in the contents pane, which can also be null.
    if (itemLayer != null)
    {
      //It's a map member
      if ((((IInternalLayer)itemLayer).LayerType == $"{nameof(CIMFeatureLayer)}") ||
         (itemLayer is BasicRasterLayer) || (itemLayer is MosaicLayer) ||
          (itemLayer is CompositeFeatureLayer) || (itemLayer is TrajectoryLayer)
         || (itemLayer is FeatureTrajectorySubLayer))
        retVal = itemLayer;
      //MosaicLayer underlying data has 2 portals - raster and feature.
      //If it is a mosaic, the underlying data to use is always the raster
      if (retVal is MosaicLayer mosaic)
        retVal = mosaic.GetImageLayer();
      //The TrajectoryLayer is a wrapper around several layers(matching the geometry).
      //The call below will get the point layer.
      if (retVal is TrajectoryLayer trajectory)
        retVal = trajectory.GetPointLayer();
    }
    else
      //A standalone table is a valid map member
      retVal = ChartsModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedStandaloneTable;
    return retVal;
  }

  public static string GetLayerPaths()
  {
    var paths = new List<string>();
    MapView mapView = MapView.Active;
    if (mapView == null)
    {
      // Callers get null here, not an empty JSON array.
      return null;
    }

    // Map.Layers holds top-level layers only, so layers nested in groups are skipped.
    foreach (Layer layer in mapView.Map.Layers)
    {
      string layerUri = layer.URI;
      if (!string.IsNullOrEmpty(layerUri))
      {
        paths.Add(layerUri);
      }
    }

    return JsonSerializer.Serialize(paths);
  }

  public static string GetLayersInActiveMap()
  {
    try
    {
      var activeMap = MapView.Active?.Map;
      if (activeMap is null) return "No active map found.";
      var layers = activeMap.GetLayersAsFlattenedList();
      // Layers are listed flattened, so nested layers are included, unlike GetLayerPaths.
      if (layers is null || !layers.Any()) return "No layers found in the active map.";
      var layerNames = layers.Select(layer => layer.Name);
      return string.Join(", ", layerNames);
    }
    catch
    {
      return "Could not retrieve layers from the active map.";
    }
  }

  /// <summary>
  /// Updates a nested property of an object using reflection.
  /// </summary>
  /// <typeparam name="T">The type of the object to update.</typeparam>
  /// <param name="targetObject">The object containing the property to update.</param>
  /// <param name="propertyPath">The dot-delimited path to the nested property (e.g., "SeriesProperties.MarkerSymbol.Size").</param>
  /// <param name="newValue">The new value to set for the property.</param>
  public static void UpdateNestedProperty<T>(T targetObject, string propertyPath, object newValue)
  {
    // Split the property path into individual properties by '.'
    var properties = propertyPath.Split('.');

    // Start with the target object and traverse the hierarchy
    object currentObject = targetObject;
    for (int i = 0; i < properties.Length; i++)
    {
      // Get the next property in the hierarchy
      string propertyName = properties[i];
      // GetProperty is case-sensitive and public-only, so the path must spell each property
      // exactly.
      PropertyInfo propertyInfo = currentObject.GetType().GetProperty(propertyName);

      if (propertyInfo == null)
      {
        throw new ArgumentException($"Property '{propertyName}' not found in the object structure.");
      }

      // If it's the last property in the path, set the value
      if (i == properties.Length - 1)
      {
        // Ensure the new value matches the property type
        var propertyType = propertyInfo.PropertyType;
        // Convert.ChangeType needs newValue to be IConvertible for the target type, so enums,
        // nullable types and CIM objects throw unless the value already has that type. Conversions
        // use the current culture, so "1.5" may parse differently from one locale to another.
        var convertedValue = Convert.ChangeType(newValue, propertyType);
        propertyInfo.SetValue(currentObject, convertedValue);
      }
      else
      {
        // Otherwise, drill down to the next object in the hierarchy
        currentObject = propertyInfo.GetValue(currentObject);
        // A null link in the path is reported here instead of failing on GetType at the next step.
        if (currentObject == null)
        {
          throw new NullReferenceException($"The nested property path is null at '{propertyName}'.");
        }
      }
    }
  }


  public static List<CIMChart> GetCandidateCharts(string chartName, IReadOnlyList<CIMChart> charts)
  {
    if (charts == null)
      return new List<CIMChart>();

    //First do an absolute match on the name or the title
    IEnumerable<CIMChart> matchingCharts = charts.Where(chart =>
      chart.Name.Equals(chartName, StringComparison.CurrentCultureIgnoreCase));

    // Count() runs the Where filter again, and ToList runs it once more. An exact name match wins
    // only when it is unique; zero or several matches fall through to the title check.
    if (matchingCharts.Count() == 1)
      return matchingCharts.ToList();

    matchingCharts = charts.Where(chart =>
      chart.GeneralProperties.Title.Equals(chartName, StringComparison.CurrentCultureIgnoreCase));

    if (matchingCharts.Count() == 1)
      return matchingCharts.ToList();

    //Now do a fuzzy match.
    matchingCharts = charts.Where(chart => chart.Name.Contains(chartName, StringComparison.CurrentCultureIgnoreCase) ||
      chart.GeneralProperties.Title.Contains(chartName, StringComparison.CurrentCultureIgnoreCase) ||
      AIAssistantUtils.LongestCommonSubsequence(chart.Name, chartName).Length >= chartName.Length - 1);

    return matchingCharts.ToList();
  }
}
