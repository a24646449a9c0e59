/*
 * Shares a territory design solution layer from the active map as a web feature layer and, after a
 * successful publish, registers the result as an online solution. InitAsync resolves the solution
 * group layer from the table of contents selection, records each child layer's template type,
 * level ID and name in layersMetadata, and builds the service item tree and manifest handed to the
 * base sharing view model. Before analysis and sharing, UpdateTerritorySolution passes the
 * project, map and layer URIs to the territory design service on the MCT. A property-change
 * watcher detects the end of the sharing job; the portal item is then fetched, its keywords and
 * extent are updated, and the service's layer IDs are matched back into layersMetadata by name and
 * sent to the territory design service.
 */
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ESRI.ArcGIS.ItemIndex;
using System.Net.Http;
using System.Web;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Sharing
{
  internal class TDSViewModel : WebLayerViewModel
  {
    /// <summary>
    /// Keys read from a layer template's Parameters dictionary and reused as the keys of each
    /// layersMetadata entry; ServiceID is only written after publishing.
    /// </summary>
    internal const string LevelID = nameof(LevelID);
    internal const string LayerName = nameof(LayerName);
    internal const string LayerType = nameof(LayerType);
    internal const string ServiceID = nameof(ServiceID);
    internal const string LayerDatasource = "Datasource";
    internal const string TerritoryDesignLayerTemplateID = "TerritoryDesignSolution";
    internal const string TerritoryDesignLayerSelectedStateID = "esri_businessAnalyst_territoryDesignLayerSelectedState";
    private const string TerritoryDesignSolution = "TerritoryDesignSolution";

    /// <summary>
    /// Values match the integers stored under the LayerType template parameter; a number outside
    /// the listed values still casts, giving an unnamed enum value.
    /// </summary>
    internal enum ETDTerritoryLayerType
    {
      esriTDUnknownLayer = 0,
      esriTDSolutionLayer = 1,
      esriTDLevelGroupLayer = 2,
      esriTDTerritoryLevelPrimary = 3,
      esriTDTerritoryCentersLayer = 4,
      esriTDTerritoryBoundariesLayer = 5,
      esriTDTerritoryPointClusterLayer = 6,
      esriTDTerritoryPolygonClusterLayer = 7,
      esriTDLevelLineBarriersLayer = 8,
      esriTDLevelPolygonalBarriersLayer = 9,
      esriTDLevelRestrictedAreasLayer = 10,
      esriTDLevelsLayer = 11,
    }

    /// <summary>
    /// One entry per child of the solution layer that carries the territory design template, built
    /// in InitAsync; null until then, which HasLevelsLayer treats as having no levels layer.
    /// </summary>
    private List<Dictionary<string, object>> layersMetadata = null;

    public TDSViewModel()
    {
      // Subscribing here lets TDSViewModel_PropertyChanged see every change of the busy and
      // sharing flags for the lifetime of this instance.
      PropertyChanged += TDSViewModel_PropertyChanged;
    }

    /// <summary>
    /// A missing active pane gives null, and the == true comparison turns that into false.
    /// </summary>
    public static bool IsTerritoryDesignLayerSelectedInTOC => FrameworkApplication.Panes.ActivePane?.State.Contains(TerritoryDesignLayerSelectedStateID) == true;

    #region Layer Type helper functions
    /// <summary>
    /// Parses the string form of the raw parameter value; for example "5" gives
    /// esriTDTerritoryBoundariesLayer, while null or "abc" leaves result at 0, esriTDUnknownLayer.
    /// </summary>
    private static ETDTerritoryLayerType _GetLayerType(object layerType)
    {
      int result = 0;
      if (layerType != null)
        int.TryParse(layerType.ToString(), out result);
      return (ETDTerritoryLayerType)result;
    }

    /// <summary>
    /// Finds the containing TD Solution layer for a given Layer.
    /// The Layer may also be an instance of TD Solution layer.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="solutionLayerlayerdef"></param>
    /// <returns>
    /// The containing TD Solution layer for the given layer, or the given layer if it's an instance of TD Solution layer.
    /// If the solution layer is not a valid TD Solution layer, returns null.
    /// </returns>
    private static Layer _GetTDSolutionLayerFromChildLayer(Layer layer, out CIMBaseLayer solutionLayerlayerdef)
    {
      Layer ret = null;
      solutionLayerlayerdef = null;
      // Walks up one parent at a time, stopping with null at the first parent that is not a group
      // layer or at the top, and returning the first ancestor whose LayerType parses to
      // esriTDSolutionLayer.
      while (layer.Parent != null)
      {
        if (!(layer.Parent is GroupLayer))
          break;
        CIMBaseLayer layerDef = (layer.Parent as IInternalLayer).QueryCIMDefinitionAsync().Result;
        object tdLayerType = null;
        // A parent without a template leaves tdLayerType null, which parses to unknown, so the
        // walk continues upward.
        layerDef.LayerTemplate?.Parameters.TryGetValue(LayerType, out tdLayerType);
        if (_GetLayerType(tdLayerType) == ETDTerritoryLayerType.esriTDSolutionLayer)
        {
          ret = layer.Parent as Layer;
          // The definition returned is the ancestor's, so callers read the solution layer's
          // template parameters rather than the child's.
          solutionLayerlayerdef = layerDef;
          break;
        }
        layer = layer.Parent as Layer;
      }
      return ret;
    }
    #endregion
    /// <summary>
    /// Returns the layer itself when it is an operational solution layer; for a territory design
    /// sub-layer it returns the enclosing solution layer when searchSolutionLayer is true,
    /// otherwise null. Non-operational layers and layers with another template ID give null.
    /// </summary>
    private Layer _GetSolutionFromLayer(Layer layer, bool searchSolutionLayer)
    {
      Layer ret = null;
      // The selected layer needs to be a TD solution layer.
      if (layer.MapLayerType == MapLayerType.Operational)
      {
        // Get layer definition
        CIMBaseLayer layerDef = (layer as IInternalLayer).QueryCIMDefinitionAsync().Result;

        if (layerDef?.LayerTemplate?.LayerTemplateId == TerritoryDesignLayerTemplateID)
        {
          object tdLayerType = null;
          layerDef.LayerTemplate?.Parameters.TryGetValue(LayerType, out tdLayerType);
          if (_GetLayerType(tdLayerType) != ETDTerritoryLayerType.esriTDSolutionLayer)
          {
            // We may have selected one of the sub-layers
            if (searchSolutionLayer)
            {
              // When no solution ancestor exists this sets both layer and layerDef to null, and
              // the check below then yields a null result.
              layer = _GetTDSolutionLayerFromChildLayer(layer, out layerDef);
            }
            else
            {
              // Clearing the definition makes the check below fail, so a sub-layer is rejected.
              layerDef = null;
            }
          }
          if (layerDef != null)
          {
            object obDatasource = null;
            layerDef.LayerTemplate?.Parameters.TryGetValue(LayerDatasource, out obDatasource);
            _ = obDatasource?.ToString();
            _ = (layer as IInternalMapMember)?.ID;
            ret = layer;
          }
        }
      }
      return ret;
    }

    private Layer selectedSolutionLayer;

    private Task UpdateTerritorySolution(Layer selectedSolutionLayer)
    {
      // Runs on the MCT and returns without calling the service when there is no active map view
      // URI or the layer has no MapMember URI; exceptions are caught, so the returned task
      // completes normally.
      return QueuedTask.Run(() =>
      {
        try
        {
          string mapURI = SharingModule.MappingInternal?.ActiveMapView?.MapURI;
          if (string.IsNullOrEmpty(mapURI))
            return;

          string layerURI = (selectedSolutionLayer as MapMember)?.URI;
          if (string.IsNullOrEmpty(layerURI))
            return;

          ServiceManager.Find<ITerritoryDesignService>().UpdateSolutionLayer(
              Project.Current.GetID(), mapURI, layerURI);
        }
        catch (Exception)
        {
        return;
        }

      }, TaskCreationOptions.None);
    }

    /// <summary>
    /// Internalize the analyse function be called by the Analyze function
    /// </summary>
    /// <returns></returns>
    public override async Task<bool> AnalyzeInternal()
    {
      // The update is skipped while _isSharing is set; OnBeforeShare runs the same update at the
      // start of a share.
      if (!_isSharing)
      {
        await UpdateTerritorySolution(selectedSolutionLayer);
      }
      return await base.AnalyzeInternal();
    }

    public virtual async Task<bool> InitAsync()
    {
      // Get the selected layer in the catalog pane
      var mapLayer = SharingModule.MappingInternal.ActiveTOC?.MostRecentlySelectedLayer;

      // Is the layer a group layer that represents a TD solution layer
      if (mapLayer == null || !IsTerritoryDesignLayerSelectedInTOC)
        return false;

      // Passing true lets a selected sub-layer resolve to its enclosing solution; the result is
      // kept for analysis, sharing and the extent query after publishing.
      selectedSolutionLayer = _GetSolutionFromLayer(mapLayer, true);
      if (selectedSolutionLayer == null)
        return false;

      // The root item is named after the solution layer and typed as a web feature layer; each
      // child of the solution is added below it in the loop.
      var rootItem = new ServiceItemViewModel(_rootFolderItem, _rootFolderItem,
        true, selectedSolutionLayer.Name, ServiceItemType.ServiceItemTypeWebFeatureLayer, "", "", "");
      
      // Update the TD solution layer extent and description before creating the SD
      await UpdateTerritorySolution(selectedSolutionLayer);
      
      CompositeLayer layer = selectedSolutionLayer as CompositeLayer;
      if (layer == null)
        return false;
      // Rebuilt on every call, so the metadata reflects only the current solution's children.
      layersMetadata = new List<Dictionary<string, object>>();
      foreach (var l in layer.Layers)
      {
        var layerDef = await (l as IInternalLayer).QueryCIMDefinitionAsync();

        // Get the layer type by inspecting the properties that the chosen layer contains.
        if (layerDef?.LayerTemplate?.LayerTemplateId == TerritoryDesignLayerTemplateID)
        {
          object tdLayerType = null;
          layerDef?.LayerTemplate?.Parameters.TryGetValue(LayerType, out tdLayerType);
          object levelID = null;
          layerDef?.LayerTemplate?.Parameters.TryGetValue(LevelID, out levelID);
          // Missing parameters are stored as null; for example a child with LayerType 11 and no
          // LevelID gives LayerType 11, LevelID null and its own name.
          layersMetadata.Add(new Dictionary<string, object>()
          {
            { LayerType, tdLayerType },
            { LevelID, levelID },
            { LayerName, l.Name }
          });
        }
        // Every child becomes a service layer item, including children without the territory
        // design template, which get no metadata entry.
        rootItem.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, rootItem,
          true, l, ServiceType.LayerServiceTypeFeatureService,
          null, false, false, false, false));
      }
      var activeSession = SharingModule.GetActiveSharingSession();
      if (activeSession == null)
        return false;

      var pmsMap = SharingModule.MappingInternal.ActiveMapView.Map;
      // Requests a configuration for a lightweight online server type using the active map's URI,
      // or an empty URI when there is no map; Item1 is the manifest and Item2 its path.
      Tuple<FacadeManifest, string, eSVCServiceType, string> res = await activeSession.GetServiceConfiguration(
                                  string.Empty, eSVCServiceType.SVCServiceTypeMIL, string.Empty,
                                  GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, pmsMap != null ?
                                            pmsMap.URI : String.Empty, "", "", "", "", true, true, -1);
      if (res == null)
        return false;

      FacadeManifest sdm = res.Item1;
      sdm.SetProperty("DependantLayerList", ePropertySet.ePropertySetStagingSettings, "", "");
      rootItem.ServiceManifest = sdm;
      rootItem.ManifestPath = res.Item2;
      // Published items are placed in the portal folder named Territory Design.
      rootItem.PortalFolder = "Territory Design";
      var ok = await base.InitAsync(true, false, rootItem, false, new WebMapViewModel());
      Title = Properties.Resources.ShareTDSTitle;
      FSEditCapabilityAll = FSEditCapability = true;

      return ok;
    }
    private bool sharingStarted;
    private bool sharingFinished;
    /// <summary>
    /// True when any metadata entry's LayerType parses to esriTDLevelsLayer (11); false before
    /// InitAsync has filled layersMetadata.
    /// </summary>
    private bool HasLevelsLayer
    {
      get
      {
        if (layersMetadata == null)
          return false;
        // Every entry is created with a LayerType key, so the indexer here finds it.
        var levelsMetadata = layersMetadata.Find(l => _GetLayerType(l[LayerType]) == ETDTerritoryLayerType.esriTDLevelsLayer);
        return levelsMetadata != null;
      }
    }
    protected override bool UpdateConfig()
    {
      // Without a levels layer, an unresolved high-severity error is added to the analyzer results
      // and false is returned without calling the base implementation.
      if (!HasLevelsLayer)
      {
        AnalyzeResult ar = new AnalyzeResult();
        ar.nCodeID = 0;
        ar.resultType = enumAnalyzerResultType.analyzerResultTypeError;
        ar.resultSeverity = enumAnalyzerResultSeverity.analyzerResultSeverityHigh;
        ar.resultStatus = enumAnalyzerResultStatus.analyzerResultStatusUnresolved;
        ar.strDescription = Properties.Resources.TDLevelsLayerIsMissed;
        ar.strServiceGroup = DisplayName;
        DockPaneVM.AnalyzerResultsVM.AddAnalyzeResult(ar);
        return false;
      }
      return base.UpdateConfig();
    }

    protected override async Task<bool> OnBeforeShare()
    {
      // Update the TD solution layer extent and description before creating the SD
      await UpdateTerritorySolution(selectedSolutionLayer);
      // Resetting both flags keeps partial state from an earlier share from triggering
      // OnSharingCompleted for this one.
      sharingStarted = sharingFinished = false;
      return await base.OnBeforeShare();
    }

    private void TDSViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Completion is detected as a two-step latch: started becomes true once both flags are true
      // together, and finished becomes true on a later change where both are false. For example,
      // running and busy both true sets started; busy alone true changes nothing; both false sets
      // finished, the flags reset and OnSharingCompleted runs once.
      if (e.PropertyName == nameof(IsSharingProcessRunning)
        || e.PropertyName == nameof(IsBusy))
      {
        // Assume sharing process is completed when those flags are unset after being first set.
        sharingStarted |= IsSharingProcessRunning && IsBusy;
        sharingFinished |= sharingStarted && (!IsSharingProcessRunning && !IsBusy);
        if (sharingStarted && sharingFinished)
        {
          sharingStarted = sharingFinished = false;
          OnSharingCompleted();
        }
      }
    }

    private void OnSharingCompleted()
    {
      // Only a succeeded job continues; the item ID is read from the id query parameter of the job
      // URL.
      if (CurrentSharingJob.IsSucceeded)
      {
        var jobUri = new System.Uri(CurrentSharingJob.URL);
        var queryParams = HttpUtility.ParseQueryString(jobUri.Query);
        var itemId = queryParams.Get("id");
        // Both follow-up requests start from the same portal item and neither waits for the other;
        // a null item, from a missing ID or failed retries, makes each return false without a
        // request.
        GetPortalItem(itemId).ContinueWith(gpiTask =>
        {
          var portalItem = gpiTask.Result;
          UpdateExtentAndTypeKeywords(portalItem).ContinueWith(result => { });
          FeatureServiceToOnlineSolution(portalItem).ContinueWith(result => { });
        });
      }
    }
    /// <summary>
    /// Matches each metadata entry to a service layer by name and stores that layer's id under
    /// ServiceID as an int or string according to its JSON kind; the whole list is then serialized
    /// and sent with the service URL, and any exception from that call gives false.
    /// </summary>
    private async Task<bool> FeatureServiceToOnlineSolution(JsonElement? portalItem)
    {
      string featureServiceUrl = portalItem?.Get("url")?.GetString();
      if (string.IsNullOrEmpty(featureServiceUrl))
        return false;
      JsonElement? dsDefinition = await GetFeatureServiceDefinition(featureServiceUrl);
      if (dsDefinition == null)
        return false;
      JsonElement? layerDefinitions = dsDefinition?.Get("layers");
      if (layerDefinitions == null)
        return false;
      var layerDEnumerator = layerDefinitions?.EnumerateArray();
      foreach (var layerMetadata in layersMetadata)
      {
        // With no matching name, FirstOrDefault yields default(JsonElement), which is non-null
        // here but of kind Undefined, so Get("id") returns null and no ServiceID is written. For
        // example a service layer with name Territories and id 3 gives the entry named Territories
        // ServiceID 3.
        JsonElement? dsLayer = layerDEnumerator?.FirstOrDefault(l => l.Get("name")?.GetString() == layerMetadata[LayerName] as string);
        if (dsLayer != null)
        {
          JsonElement? layerId = dsLayer?.Get("id");
          if (layerId != null)
          {
            if (layerId?.ValueKind == JsonValueKind.Number)
              layerMetadata[ServiceID] = layerId?.GetInt32();
            else if (layerId?.ValueKind == JsonValueKind.String)
              layerMetadata[ServiceID] = layerId?.GetString();
          }
        }
      }
      string serializedMetadata = JsonSerializer.Serialize<List<Dictionary<string, object>>>(layersMetadata);

      try
      {
        ServiceManager.Find<ITerritoryDesignService>().FeatureServiceToOnlineSolution(featureServiceUrl, serializedMetadata);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
    private async Task<bool> UpdateExtentAndTypeKeywords(JsonElement? portalItem)
    {
      // A null item returns false without any request.
      bool ret = false;
      if (portalItem != null)
      {
        IEnumerable<string> existingTypeKeywords = null;
        if (portalItem.Value.TryGetProperty("typeKeywords", out JsonElement typeKeywordsProperty))
        {
          // Select is lazy, but the list constructor below materialises it; ToString on a string
          // element returns its text.
          existingTypeKeywords = typeKeywordsProperty.EnumerateArray().Select(obTypeKeyword => obTypeKeyword.ToString());
        }

        List<string> typeKeywordsList = new List<string>(existingTypeKeywords ?? Enumerable.Empty<string>());
        // The solution keyword is appended even if the item already has it.
        typeKeywordsList.Add(TerritoryDesignSolution);
        Envelope layerExtent = await QueuedTask.Run(() =>selectedSolutionLayer.QueryExtent());
        ret = await SetExtentAndTypeKeywords(portalItem, typeKeywordsList, layerExtent);
      }
      return ret;
    }

    /// <summary>
    /// GETs the service URL with its query replaced by f=json and the token, returning the parsed
    /// root element, or null when there is no active portal or the status is not a success.
    /// </summary>
    private async Task<JsonElement?> GetFeatureServiceDefinition(string featureServiceUrl)
    {
      if (string.IsNullOrEmpty(featureServiceUrl))
        return null;

      ArcGISPortalManager portalMgr = ArcGISPortalManager.Current;
      ArcGISPortal portal = portalMgr.GetActivePortal();
      if (portal == null)
        return null;

      string token = string.Empty;
      //Note: accessing the active portal must be done on the MCT.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        token = portal.GetToken();
      });

      Uri targetUri = new Uri(featureServiceUrl);
      string queryParam = string.Format("f=json&token={0}", token);
      var builder = new UriBuilder(targetUri);
      builder.Query = queryParam;
      var client = new EsriHttpClient();
      var response = await client.GetAsync(builder.Uri.ToString());
      if (response.IsSuccessStatusCode)
      {
        var jsonResponse = await response.Content.ReadAsStringAsync();
        var jsonDoc = JsonSerializer.Deserialize<JsonElement>(jsonResponse);
        return jsonDoc;
      }
      return null;
    }
    private async Task<bool> SetExtentAndTypeKeywords(JsonElement? portalItem, IEnumerable<string> typeKeywords, Envelope extent)
    {
      // Returns true only when the HTTP status succeeds and the JSON body's success property is
      // true; a missing ID, no keywords or no active portal return false before any request.
      string itemId = portalItem?.Get("id")?.GetString();
      if (string.IsNullOrEmpty(itemId))
        return false;

      if (typeKeywords == null)
        return false;
      string[] typeKeywordsArray = typeKeywords.ToArray();
      if (typeKeywordsArray.Length == 0)
        return false;

      ArcGISPortalManager portalMgr = ArcGISPortalManager.Current;
      ArcGISPortal portal = portalMgr.GetActivePortal();
      if (portal == null)
        return false;

      string token = string.Empty;
      string username = string.Empty;
      //Note: accessing the active portal must be done on the MCT.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        token = portal.GetToken();
        username = portal.GetSignOnUsername();
      });

      // Prepare the request
      Uri targetUri = new Uri(portal.PortalUri, string.Format("sharing/rest/content/users/{0}/items/{1}/update", username, itemId));
      List<KeyValuePair<string, string>> formData = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>("f", "json"),
            new KeyValuePair<string, string>("token", token),
            new KeyValuePair<string, string>("typeKeywords", string.Join(",", typeKeywordsArray)),
            new KeyValuePair<string, string>("extent", string.Format("[[{0}, {1}], [{2}, {3}]]",
              extent.XMin.ToString(System.Globalization.CultureInfo.InvariantCulture),
              extent.YMin.ToString(System.Globalization.CultureInfo.InvariantCulture),
              extent.XMax.ToString(System.Globalization.CultureInfo.InvariantCulture),
              extent.YMax.ToString(System.Globalization.CultureInfo.InvariantCulture)))
        };
      var content = new FormUrlEncodedContent(formData);
      var client = new EsriHttpClient();
      var response = await client.PostAsync(targetUri.ToString(), content);

      if (response.IsSuccessStatusCode)
      {
        var jsonResponse = await response.Content.ReadAsStringAsync();
        var jsonDoc = JsonSerializer.Deserialize<JsonElement>(jsonResponse);
        JsonElement success;
        return (jsonDoc.TryGetProperty("success", out success) && success.GetBoolean());
      }
      return false;
    }
    private async Task<JsonElement?> GetPortalItem(string itemId)
    {
      if (string.IsNullOrEmpty(itemId))
        return null;

      ArcGISPortalManager portalMgr = ArcGISPortalManager.Current;
      ArcGISPortal portal = portalMgr.GetActivePortal();
      if (portal == null)
        return null;

      string token = string.Empty;
      //Note: accessing the active portal must be done on the MCT.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        token = portal.GetToken();
      });

      // This content path needs only the item ID, unlike the update call, which also needs the
      // signed-in user name.
      Uri targetUri = new Uri(portal.PortalUri, "sharing/rest/content/items/" + itemId);
      string queryParam = string.Format("f=json&token={0}", token);
      var builder = new UriBuilder(targetUri);
      builder.Query = queryParam;
      var client = new EsriHttpClient();
      string portalItemRequestUri = builder.Uri.ToString();
      // try 10 times @500 millisec intervals
      for (int index=0; index < 10; index++)
      {
        var response = await client.GetAsync(portalItemRequestUri);
        if (response.IsSuccessStatusCode)
        {
          var jsonResponse = await response.Content.ReadAsStringAsync();
          var jsonDoc = JsonSerializer.Deserialize<JsonElement>(jsonResponse);
          return jsonDoc;
        }
        // The pause also follows the tenth failure, so a lookup that always fails waits 5 seconds
        // in total before returning null.
        await Task.Delay(500);
      }
      return null;
    }
  }
}
