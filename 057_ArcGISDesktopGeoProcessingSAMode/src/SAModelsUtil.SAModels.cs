using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The suitability modeler's helpers; the transformation names and curves are TransformUtil's.</summary>
  internal partial class SAModelsUtil : TransformUtil
  {
    /// <summary>
    /// The suitability dock pane's panel of the name ("Control", "Suitability", "Transform", "Locate",
    /// "EvaluateSuitability", "EvaluateLocate"); null when the pane is not open or holds no such panel.
    /// </summary>
    internal object GetPanelParameters(string panelName)
    {
      var pane = Framework.FrameworkApplication.DockPaneManager.Find(SuitabilityDockPaneViewModel.DockPaneId) as SuitabilityDockPaneViewModel;
      if (pane == null || string.IsNullOrEmpty(panelName))
        return null;
      return pane.Panels.TryGetValue(panelName, out var panel) ? panel : null;
    }

    /// <summary>The flag stored under the key of a model file's object; the default when it is missing or no flag.</summary>
    internal bool GetJObjectBoolValue(JObject obj, string key, bool defaultValue)
    {
      var tok = obj?[key];
      if (tok == null || tok.Type != JTokenType.Boolean)
        return defaultValue;
      return (bool)tok;
    }

    /// <summary>The text stored under the key of a model file's object; null when it is missing.</summary>
    internal string GetJObjectStringValue(JObject obj, string key)
    {
      var tok = obj?[key];
      return tok == null || tok.Type == JTokenType.Null ? null : (string)tok;
    }

    /// <summary>The whole number stored under the key of a model file's object; 0 when it is missing.</summary>
    internal int GetJObjectIntValue(JObject obj, string key)
    {
      var tok = obj?[key];
      return tok == null || tok.Type == JTokenType.Null ? 0 : (int)tok;
    }

    /// <summary>
    /// The text stored under the key of a model file's object, or the default value when it is missing, empty or the
    /// default's display text.
    /// </summary>
    internal string GetJObjectStringValue(JObject obj, string key, string defaultText, string defaultValue)
    {
      string value = GetJObjectStringValue(obj, key);
      return string.IsNullOrEmpty(value) || value == defaultText ? defaultValue : value;
    }

    /// <summary>The number stored under the key of a model file's object; the default (0) when it is missing.</summary>
    internal double GetJObjectFloatValue(JObject obj, string key, double defaultValue = 0)
    {
      var tok = obj?[key];
      return tok == null || tok.Type == JTokenType.Null ? defaultValue : (double)tok;
    }

    /// <summary>
    /// The entry at the index of one of a model file's per-criterion arrays (read in parallel, one entry a
    /// criterion); the type's default when the array is missing or shorter.
    /// </summary>
    internal string GetStringValueFromJArray(JArray arr, int index) => GetJArrayEntry(arr, index) is JToken t ? (string)t : null;

    internal int GetIntValueFromJArray(JArray arr, int index) => GetJArrayEntry(arr, index) is JToken t ? (int)t : 0;

    internal bool GetBoolValueFromJArray(JArray arr, int index) => GetJArrayEntry(arr, index) is JToken t && (bool)t;

    internal double GetDoubleValueFromJArray(JArray arr, int index) => GetJArrayEntry(arr, index) is JToken t ? (double)t : 0;

    private static JToken GetJArrayEntry(JArray arr, int index)
    {
      if (arr == null || index < 0 || index >= arr.Count || arr[index].Type == JTokenType.Null)
        return null;
      return arr[index];
    }

    /// <summary>
    /// The data connection (XML) of the layer's dataset, or else of the dataset at the path; empty when neither
    /// gives one. The layer's connection is read on the QueuedTask thread.
    /// </summary>
    internal async Task<string> GetDatasetConnectionFromLayerOrDatasetAsync(Layer lyr, string path = "")
    {
      CIMDataConnection dataConn = null;
      if (lyr != null)
        dataConn = await QueuedTask.Run(() => lyr.GetDataConnection());
      else if (!string.IsNullOrEmpty(path))
        dataConn = await QueuedTask.Run(() => GeoprocessingModule.MappingInternal?.GetDataConnectionForURI(new Uri(path, UriKind.RelativeOrAbsolute)));
      return dataConn == null ? string.Empty : XmlUtil.SerializeCartoXObject(dataConn);
    }

    /// <summary>True when the XML is a data connection; for a workspace on disk (DATABASE=...) the workspace must still be there.</summary>
    internal bool IsValidDBPath(string xmlConn)
    {
      if (string.IsNullOrEmpty(xmlConn))
        return false;
      var dataConn = XmlUtil.DeserializeXMLEx<CIMDataConnection>(xmlConn, false);
      if (dataConn == null)
        return false;
      var wks = (dataConn as CIMStandardDataConnection)?.WorkspaceConnectionString;
      if (string.IsNullOrEmpty(wks) || !wks.StartsWith("DATABASE=", StringComparison.OrdinalIgnoreCase))
        return true;
      string dbPath = wks.Substring("DATABASE=".Length).Split(';')[0];
      return System.IO.Directory.Exists(dbPath) || System.IO.File.Exists(dbPath);
    }

    /// <summary>The map of the active map view, which the model's layers are added to; null without one.</summary>
    internal Map GetLocalMap()
    {
      return GeoprocessingModule.MappingInternal?.ActiveMapView?.Map;
    }

    /// <summary>
    /// Where a suitability layer goes in its group: the model's results (the suitability map, the suitable
    /// locations, the statistics) on top, the criteria and their transforms under the group's layers.
    /// </summary>
    internal int GetSuitabilityLayerPosition(eSuitabilityLayerType layerType, GroupLayer groupLayer)
    {
      switch (layerType)
      {
        case eSuitabilityLayerType.SuitabilityMap:
        case eSuitabilityLayerType.SuitableLocations:
        case eSuitabilityLayerType.StatisticGeneral:
        case eSuitabilityLayerType.StatisticFromMean:
          return 0;
        default:
          return groupLayer?.Layers.Count ?? 0;
      }
    }

    /// <summary>Where an evaluate statistic layer goes in its group: on top, else the general statistic above the one from the mean.</summary>
    internal int GetEvaluateLayerPosition(eEvaluateLayerType layerType, bool onTop)
    {
      return onTop ? 0 : (int)layerType;
    }

    /// <summary>Every layer of the local map, the layers of its groups included.</summary>
    internal List<Layer> GetAllLayersInContents()
    {
      return GetLocalMap()?.GetLayersAsFlattenedList().ToList() ?? new List<Layer>();
    }

    /// <summary>The layer whose path in the contents (its groups' names and its own, joined as a path) is the one given.</summary>
    internal Layer FindMatchingLayer(IEnumerable<Layer> layers, string layerPath)
    {
      return layers?.FirstOrDefault(lyr => string.Equals(GetLayerPath(lyr), layerPath, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The mapping module's internal side (the module's, SAModelsModule.MappingInternal).</summary>
    private static Internal.Mapping.IInternalMappingModule MappingInternal => SAModelsModule.MappingInternal;

    /// <summary>The active map view's viewer id; -1 without one (a 2D map needs no particular viewer).</summary>
    internal int GetViewerID()
    {
      var mapView = MappingInternal?.ActiveMapView;
      return mapView != null ? mapView.ViewerID : -1;
    }

    /// <summary>The first of the layers with the name.</summary>
    internal Layer FindMatchingLayerBasic(IEnumerable<Layer> layers, string name)
    {
      return layers?.FirstOrDefault(lyr => lyr.Name == name);
    }

    /// <summary>The layer with the URI where one is given and found, else the first with the name.</summary>
    internal Layer FindMatchingLayerByNameOrURI(IEnumerable<Layer> layers, string name, string uri)
    {
      Layer found = string.IsNullOrEmpty(uri) ? null : layers?.FirstOrDefault(lyr => lyr.URI == uri);
      return found ?? FindMatchingLayerBasic(layers, name);
    }

    /// <summary>The open model's group layer in the local map (the modeler's helpers are made anew each time, so it is kept here).</summary>
    private static GroupLayer _suitabilityModelLayer;

    internal GroupLayer GetSuitabilityModelLayer() => _suitabilityModelLayer;

    internal void SetSuitabilityModelLayer(GroupLayer modelLayer)
    {
      _suitabilityModelLayer = modelLayer;
    }

    /// <summary>Whether the layer is an image service layer (the only kind the portal's raster analysis takes).</summary>
    internal Task<bool> IsImageService(Layer layer)
    {
      if (layer == null)
        return Task.FromResult(false);
      return QueuedTask.Run(() => (layer as ArcGIS.Desktop.Internal.Mapping.IInternalLayer)?.LayerType == typeof(CIMImageServiceLayer).Name);
    }

    private static string GetLayerPath(Layer lyr)
    {
      string path = lyr.Name;
      for (var parent = lyr.Parent as Layer; parent != null; parent = parent.Parent as Layer)
        path = System.IO.Path.Combine(parent.Name, path);
      return path;
    }

    /// <summary>
    /// The engine's histogram of the raster of the connection, in binCount bins (natural breaks with useJenks), of
    /// the field's values where one is named: its counts and breaks ("HistogramCounts", "HistogramBreaks"). Null
    /// without the engine's service or a connection.
    /// </summary>
    internal Internal.DesktopService.INativePropertySet GetHistogramProperties(string connect, int binCount, bool useJenks, string field)
    {
      var srv = GeoprocessingModule.SAService;
      if (srv == null || string.IsNullOrEmpty(connect))
        return null;
      var props = srv.CreateNativePropertySet();
      props.AddKeyValue("DataConnection", connect);
      props.AddKeyValue("NumberOfBins", binCount);
      props.AddKeyValue("UseJenks", useJenks);
      props.AddKeyValue("Field", field ?? string.Empty);
      return srv.GetHistogramProperties(props);
    }
  
    /// <summary>
    /// An evaluate page's group layer in the evaluate left map, by its container number: the evaluate tabs' numbers
    /// (eEvaluateType) doubled (14: the validate suitability tab's, the validate page's group). Null without it.
    /// </summary>
    internal GroupLayer GetEvaluateContainer(int container)
    {
      string group;
      switch ((eEvaluateType)(container / 2))
      {
        case eEvaluateType.OverviewExplore:
        case eEvaluateType.OverviewChange: group = LocalResources.SaModelsResources.EvaluateOverview; break;
        case eEvaluateType.CriteriaExplore:
        case eEvaluateType.CriteriaInfluence: group = LocalResources.SaModelsResources.EvaluateCriteria; break;
        case eEvaluateType.SummarizeCriteria:
        case eEvaluateType.SummarizeSuitability: group = LocalResources.SaModelsResources.EvaluateSummarize; break;
        case eEvaluateType.ValidateCriteria:
        case eEvaluateType.ValidateSuitability: group = LocalResources.SaModelsResources.EvaluateValidate; break;
        default: group = LocalResources.SaModelsResources.EvaluateLocate; break;
      }
      var map = GetSuitabilityPaneVM()?.EvaluateLeftMapView?.ViewMap;
      return map?.Layers.OfType<GroupLayer>().FirstOrDefault(lyr => lyr.Name == group);
    }

    /// <summary>The layers of the map's group layer of the name; null when the map holds no such group.</summary>
    internal IReadOnlyList<Layer> GetLayersFromEvaluateGroup(Map map, string groupName)
    {
      return map?.Layers.OfType<GroupLayer>().FirstOrDefault(lyr => lyr.Name == groupName)?.Layers;
    }

    /// <summary>
    /// Adds the raster of the connection to the container as a layer of the name (isNew), or else points the
    /// container's layer of the name at it; either way drawn with the colorizer. Null when neither is done.
    /// </summary>
    internal async Task<Layer> AddOrRefreshModelLayer(bool isNew, string layerName, string dataConnXml, GroupLayer container,
      CIMRasterColorizer colorizer, bool expanded, bool visible)
    {
      BasicRasterLayer lyr;
      if (isNew)
        lyr = await CreateRasterLayer(null, dataConnXml, container, layerName);
      else
      {
        lyr = container?.Layers.OfType<BasicRasterLayer>().FirstOrDefault(l => l.Name == layerName);
        var dataConn = XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnXml, false);
        if (lyr != null && dataConn != null)
          await QueuedTask.Run(() => lyr.SetDataConnection(dataConn, false));
      }
      if (lyr == null)
        return null;
      await QueuedTask.Run(() =>
      {
        if (colorizer != null)
          lyr.SetColorizer(colorizer);
        lyr.SetExpanded(expanded);
        lyr.SetVisibility(visible);
      });
      return lyr;
    }

    /// <summary>
    /// The values of the field in the raster's attribute table (a joined table's through the layer's join), as text;
    /// the table's own connection where the layer gives none. Empty without the engine's service or values.
    /// </summary>
    internal System.Collections.ObjectModel.ObservableCollection<string> GetRasterFieldValuesFromTable(string lyrConnect, string tblConnect,
      bool hasJoin, string fieldName, bool isInteger)
    {
      var values = new System.Collections.ObjectModel.ObservableCollection<string>();
      var srv = GeoprocessingModule.SAService;
      string connect = string.IsNullOrEmpty(lyrConnect) ? tblConnect : lyrConnect;
      if (srv == null || string.IsNullOrEmpty(connect) || string.IsNullOrEmpty(fieldName))
        return values;
      var vals = srv.GetRasterFieldValues(connect, hasJoin, fieldName);
      foreach (int val in vals ?? Array.Empty<int>())
        values.Add(Convert.ToString(val));
      return values;
    }
  }
}
