using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>SAModelsUtil's map helpers: the model's maps, views, layer names and the raster layers' connections and colorizers.</summary>
  internal partial class SAModelsUtil
  {
    /// <summary>The project's map of the name; null when none is open.</summary>
    internal Map GetMapByName(string name)
    {
      return MappingInternal?.Maps?.FirstOrDefault(m => m.Name == name);
    }

    /// <summary>Brings the first view pane of the map to the front (nothing when it has none).</summary>
    internal void SetActiveMapView(Map map)
    {
      if (map == null)
        return;
      (MappingInternal?.GetMapPanes(map)?.FirstOrDefault() as Pane)?.Activate();
    }

    /// <summary>The suitability map: the map that holds the model's group layer, else the active view's map.</summary>
    internal Map GetSuitabilityMapView()
    {
      return GetSuitabilityModelLayer()?.Map ?? GetLocalMap();
    }

    /// <summary>The maps the model stands in: the suitability map first, then the project's other maps.</summary>
    internal List<Map> GetCurrentMaps()
    {
      var maps = new List<Map>();
      var suitMap = GetSuitabilityMapView();
      if (suitMap != null)
        maps.Add(suitMap);
      if (MappingInternal?.Maps != null)
        maps.AddRange(MappingInternal.Maps.Where(m => m != null && m != suitMap));
      return maps;
    }

    /// <summary>The URIs of the current maps (GetCurrentMaps' order).</summary>
    internal string[] GetCurrentMapURIs()
    {
      return GetCurrentMaps().Select(m => m.URI).ToArray();
    }

    /// <summary>The suitability map and its place (the map's id handed to the engine) among the current maps; -1 and null without one.</summary>
    internal void GetActiveMapID(out int activeMapID, out Map activeMap)
    {
      activeMap = GetSuitabilityMapView();
      activeMapID = activeMap == null ? -1 : GetCurrentMaps().IndexOf(activeMap);
    }

    /// <summary>The URIs of the model's group layers: in the suitability map, then in the other maps holding a group of its name.</summary>
    internal string[] GetCurrentModelURIs()
    {
      var model = GetSuitabilityModelLayer();
      if (model == null)
        return Array.Empty<string>();
      var uris = new List<string> { model.URI };
      foreach (var map in GetCurrentMaps().Skip(1))
      {
        if (map.Layers.FirstOrDefault(x => x.Name == model.Name) is GroupLayer grp)
          uris.Add(grp.URI);
      }
      return uris.ToArray();
    }

    /// <summary>
    /// For each model group (by URI), the layer the engine is to write: the given name or URI in the first model; in
    /// the others the layer's name when it is new, else the URI of that model's layer of the name (its name when it has none).
    /// </summary>
    internal string[] GetLayerNamesOrURIs(string[] modelURIs, bool isNew, string layerNameOrURI, string layerName)
    {
      var result = new List<string>();
      var maps = GetCurrentMaps();
      for (int i = 0; i < (modelURIs?.Length ?? 0); i++)
      {
        if (i == 0 || isNew)
        {
          result.Add(i == 0 ? layerNameOrURI : layerName);
          continue;
        }
        var grp = maps.Select(m => m.FindLayer(modelURIs[i])).FirstOrDefault(l => l != null) as GroupLayer;
        var lyr = grp?.Layers.FirstOrDefault(x => x.Name == layerName);
        result.Add(lyr?.URI ?? layerName);
      }
      return result.ToArray();
    }

    /// <summary>The layer's name a suitability layer of the type takes (the suitability map, the suitable locations, a transform).</summary>
    internal string GetSuitabilityNameFromResources(eSuitabilityLayerType layerType)
    {
      switch (layerType)
      {
        case eSuitabilityLayerType.SuitabilityMap:
          return SaModelsResources.SuitLyrName;
        case eSuitabilityLayerType.SuitableLocations:
          return SaModelsResources.LocateLyrName;
        case eSuitabilityLayerType.Transform:
        case eSuitabilityLayerType.ContinuousTransform:
        case eSuitabilityLayerType.RangeTransform:
        case eSuitabilityLayerType.UniqueTransform:
          return SaModelsResources.XfmLyrName;
        default:
          return string.Empty;
      }
    }

    /// <summary>The path (or the service's URL) of the layer's dataset; empty without a layer or a path.</summary>
    internal async Task<string> GetDatasetPathFromLayer(Layer layer)
    {
      if (layer == null)
        return string.Empty;
      var uri = await QueuedTask.Run(() => layer.GetPath());
      if (uri == null)
        return string.Empty;
      return uri.IsAbsoluteUri && uri.IsFile ? uri.LocalPath : uri.OriginalString;
    }

    /// <summary>The saved path when its file, folder or workspace still stands; empty otherwise.</summary>
    internal string GetValidatedFilePath(string path)
    {
      if (string.IsNullOrEmpty(path))
        return string.Empty;
      if (System.IO.File.Exists(path) || System.IO.Directory.Exists(path))
        return path;
      string parent = System.IO.Path.GetDirectoryName(path);
      return !string.IsNullOrEmpty(parent) && System.IO.Directory.Exists(parent) ? path : string.Empty;
    }

    /// <summary>Gives the raster layer the colorizer (nothing for another kind of layer or no colorizer).</summary>
    internal Task SetRasterColorizerForLayer(Layer layer, CIMRasterColorizer colorizer)
    {
      if (!(layer is BasicRasterLayer raster) || colorizer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() => raster.SetColorizer(colorizer));
    }

    /// <summary>Points the layer at the data connection.</summary>
    internal Task SetRasterDataConnectionForLayer(Layer layer, CIMDataConnection dataConnection)
    {
      if (layer == null || dataConnection == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() => layer.SetDataConnection(dataConnection, false));
    }

    /// <summary>Points the layer at the data connection given as XML.</summary>
    internal Task SetRasterDataConnectionForLayer(Layer layer, string dataConnectionXml)
    {
      if (string.IsNullOrEmpty(dataConnectionXml))
        return Task.CompletedTask;
      return SetRasterDataConnectionForLayer(layer, XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionXml, false));
    }
  }
}
