using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// SAModelsUtil's suitability model helpers that the model's load, transform and run code call: the pane's states,
  /// the suitability map's checks, the layer order of the model's group, the engine's raster properties, and letting go
  /// of the evaluate panels' references.
  /// </summary>
  internal partial class SAModelsUtil
  {
    // The states the model's commands follow (no file gives their ids: made as the part's other state ids).
    internal const string RunButtonState = "esri_geoprocessing_suitability_run_enable";
    internal const string SuitabilityItemsState = "esri_geoprocessing_suitability_items_enable";
    internal const string MapViewsState = "esri_geoprocessing_suitability_mapviews_enable";
    internal const string ReportGenerationState = "esri_geoprocessing_suitability_report_enable";

    private static void SetState(string stateId, bool active)
    {
      if (active)
        FrameworkApplication.State.Activate(stateId);
      else
        FrameworkApplication.State.Deactivate(stateId);
    }

    /// <summary>The model can run once a criterion row holds its transform layer.</summary>
    internal void SetRunButtonState()
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      SetState(RunButtonState, sp?.SuitRows != null && sp.SuitRows.Any(x => x.TransformCategory >= 0 && x.TransformLayer != null));
    }

    /// <summary>The criteria's commands apply while the model holds rows.</summary>
    internal void SetSuitabilityItemsState()
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      SetState(SuitabilityItemsState, sp?.SuitRows != null && sp.SuitRows.Count > 0);
    }

    /// <summary>The map views' commands apply (when enabled) while the suitability map stands.</summary>
    internal void SetMapViewsState(bool enable)
    {
      SetState(MapViewsState, enable && GetSuitabilityMapView() != null);
    }

    /// <summary>A report can be made once the model has its suitability map or its located regions.</summary>
    internal void SetReportGenerationState()
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      var lp = GetPanelParameters("Locate") as LocateParameters;
      SetState(ReportGenerationState, (sp != null && sp.HasFinalSuitabilityMap && sp.SuitabilityMapLayer != null) || lp?.LocateRegionsLayer != null);
    }

    /// <summary>Whether the saved suitability map's data (its connection) is still there.</summary>
    internal bool ValidateFullSuitabilityMapExists()
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      return sp != null && !string.IsNullOrEmpty(sp.SuitabilityMapDataXML) && IsValidDBPath(sp.SuitabilityMapDataXML);
    }

    /// <summary>A saved suitability map whose connection no longer opens is dropped from the model.</summary>
    internal void ValidateSuitabilityMapDataConnection()
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (sp == null || string.IsNullOrEmpty(sp.SuitabilityMapDataXML) || IsValidDBPath(sp.SuitabilityMapDataXML))
        return;
      sp.HasFinalSuitabilityMap = false;
      sp.SuitabilityMapDataXML = string.Empty;
    }

    /// <summary>
    /// Whether the model's restricted areas apply: as the control panel says, or, for a model saved before the applied
    /// restrictions were kept (a restricted map and no applied one), always.
    /// </summary>
    internal bool CheckRestrictedForOlderModels()
    {
      var cp = GetPanelParameters("Control") as ControlParameters;
      if (cp == null)
        return false;
      return cp.UseRestrictedAreas || (!string.IsNullOrEmpty(cp.RestrictedMapConnect) && string.IsNullOrEmpty(cp.RestrictedAppliedMapConnect));
    }

    /// <summary>Makes the suitability map the active view's map (when asked to show it).</summary>
    internal void InitMainSuitabilityMapView(bool activate)
    {
      var map = GetSuitabilityMapView();
      if (activate && map != null)
        SetActiveMapView(map);
    }

    /// <summary>Opens a map pane on the map and waits until its view has drawn.</summary>
    internal async Task OpenMapviewAndWaitForDrawComplete(Map map)
    {
      if (map == null)
        return;
      var drawn = new TaskCompletionSource<bool>();
      var token = DrawCompleteEvent.Subscribe(e => { if (e.MapView?.Map == map) drawn.TrySetResult(true); });
      try
      {
        await FrameworkApplication.Panes.CreateMapPaneAsync(map);
        await drawn.Task;
      }
      finally
      {
        DrawCompleteEvent.Unsubscribe(token);
      }
    }

    /// <summary>
    /// Puts the model's group in its order: the suitability map's layers on top, then each criterion row's transform
    /// above its criterion, in the rows' order.
    /// </summary>
    internal async Task ApplySuitabilityOrderingRules()
    {
      var grp = GetSuitabilityModelLayer();
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (grp == null || sp == null)
        return;
      await QueuedTask.Run(() =>
      {
        int position = 0;
        foreach (var top in new[] { sp.SuitabilityMapLayer, sp.SuitabilityQueryLayer })
        {
          if (top != null && grp.Layers.Contains(top))
            grp.MoveLayer(top, position++);
        }
        foreach (var row in sp.SuitRows.ToList())
        {
          foreach (var lyr in new[] { row.TransformLayer, row.CriterionLayer })
          {
            if (lyr != null && grp.Layers.Contains(lyr))
              grp.MoveLayer(lyr, position++);
          }
        }
      });
    }

    /// <summary>A raster's properties (statistics among them) for its data connection, from the engine.</summary>
    internal INativePropertySet GetRasterProperties(string xmlDataConnection)
    {
      if (string.IsNullOrEmpty(xmlDataConnection))
        return null;
      return GeoprocessingModule.SAService?.GetRasterProperties2(xmlDataConnection);
    }

    /// <summary>A raster's properties for the arguments in the set, from the engine.</summary>
    internal INativePropertySet GetRasterProperties(INativePropertySet props)
    {
      if (props == null)
        return null;
      return GeoprocessingModule.SAService?.GetRasterProperties(props);
    }

    /// <summary>
    /// Reads the suitability environments' mask (a layer of the local map by name, else a dataset path) into the
    /// suitability panel's mask connection (XML); empty without a mask.
    /// </summary>
    internal async Task GetEnvironmentMaskConnection(eMaskType maskType)
    {
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (sp == null)
        return;
      var mask = GetEnvironments(SAModelConstants.SUITABILITY).FirstOrDefault(x => x.Key == "mask").Value;
      if (string.IsNullOrEmpty(mask))
      {
        sp.EnvironmentMaskConnect = string.Empty;
        return;
      }
      var map = GetLocalMap();
      Layer matchLayer = map == null ? null : FindMatchingLayerBasic(map.GetLayersAsFlattenedList(), mask);
      sp.EnvironmentMaskConnect = await GetDatasetConnectionFromLayerOrDatasetAsync(matchLayer, matchLayer == null ? mask : string.Empty);
    }

    /// <summary>
    /// Sets the text sizes of a chart's title, axes' titles and labels and legend to the size given, and shows its
    /// legend or not.
    /// </summary>
    internal void UpdateCIMChartProperties(CIMChart chart, double fontSize, bool showLegend)
    {
      if (chart == null)
        return;
      void Size(CIMChartTextProperties text) { if (text != null) text.FontSize = fontSize; }
      Size(chart.GeneralProperties?.TitleText);
      foreach (var axis in chart.Axes ?? Array.Empty<CIMChartAxis>())
      {
        Size(axis?.TitleText);
        Size(axis?.LabelText);
      }
      if (chart.Legend != null)
      {
        chart.Legend.Visible = showLegend;
        Size(chart.Legend.LegendText);
        Size(chart.Legend.LegendTitle);
      }
    }

    /// <summary>Points the raster layer at the data connection (XML) and draws it with the colorizer.</summary>
    internal async Task SetRasterDataConnectionAndColorizerForLayer(Layer layer, string dataConnectionXml, CIMRasterColorizer colorizer)
    {
      if (layer == null)
        return;
      if (!string.IsNullOrEmpty(dataConnectionXml))
        await SetRasterDataConnectionForLayer(layer, dataConnectionXml);
      if (colorizer != null)
        await SetRasterColorizerForLayer(layer, colorizer);
    }

    /// <summary>
    /// Why the model of the name, as the model file at the path keeps it, cannot run on the portal; empty when it can. It
    /// must stand in the file, hold criteria, one of them with a transform, and each criterion must be an image service
    /// (a data connection to a server's ImageServer).
    /// </summary>
    internal Task<string> ValidateModelForSharing(string path, string name)
    {
      try
      {
        var suitabilityJson = JObject.Parse(File.ReadAllText(path))["SAModels"]?[name]?["Suitability"] as JObject;
        if (suitabilityJson == null)
          return Task.FromResult(SaModelsResources.ModelInvalidShareNoModel);
        var criteriaNames = suitabilityJson["CriteriaNames"] as JArray;
        if (criteriaNames == null || criteriaNames.Count == 0)
          return Task.FromResult(SaModelsResources.ModelInvalidShareEmpty);
        var categories = suitabilityJson["TransformCategory"] as JArray;
        var dataConns = suitabilityJson["XmlDataConns"] as JArray;
        bool hasTransform = false;
        for (int j = 0; j < criteriaNames.Count; j++)
        {
          if (GetIntValueFromJArray(categories, j) >= 0)
            hasTransform = true;
          var conn = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMDataConnection>(GetStringValueFromJArray(dataConns, j) ?? string.Empty, false) as CIMStandardDataConnection;
          if (conn?.WorkspaceConnectionString == null || conn.WorkspaceConnectionString.IndexOf("/ImageServer", StringComparison.OrdinalIgnoreCase) < 0)
            return Task.FromResult(SaModelsResources.ModelInvalidShareNoIS);
        }
        return Task.FromResult(hasTransform ? string.Empty : SaModelsResources.ModelInvalidShareNoCrit);
      }
      catch (Exception)
      {
        return Task.FromResult(SaModelsResources.ModelInvalidShareExcept);
      }
    }

    /// <summary>The colorizer the raster layer of the name (anywhere in the contents) is drawn with; null without one.</summary>
    internal async Task<CIMRasterColorizer> GetOriginalRasterColorizerForEvaluate(string layerName)
    {
      var layer = FindMatchingLayerBasic(GetAllLayersInContents(), layerName) as BasicRasterLayer;
      if (layer == null)
        return null;
      return await QueuedTask.Run(() => layer.GetColorizer());
    }

    /// <summary>Lets go of the layers and tables the evaluate panel's suitability pages still hold.</summary>
    internal Task DisconnectEvaluateSuitabilityReferences()
    {
      (GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters)?.ForceDispose();
      return Task.CompletedTask;
    }

    /// <summary>Lets go of the layers and tables the evaluate panel's locate pages still hold.</summary>
    internal Task DisconnectEvaluateLocateReferences()
    {
      (GetPanelParameters("EvaluateLocate") as EvaluateLocateParameters)?.ForceDispose();
      return Task.CompletedTask;
    }
  }

  /// <summary>Which mask environment is read (no file gives the values: from the part's range).</summary>
  internal enum eMaskType
  {
    Output = 5110,
  }

  /// <summary>The evaluate panel's locate settings ("EvaluateLocate" among the dock pane's panels): the layers its pages read.</summary>
  internal class EvaluateLocateParameters : SuitabilityBase
  {
    public ObservableCollection<EvaluateSuitabilityParameters.LayerItemInfo> EvaluateLayers { get; set; } = new ObservableCollection<EvaluateSuitabilityParameters.LayerItemInfo>();

    /// <summary>Lets go of the layers the locate pages read (when the evaluate environment is taken down).</summary>
    internal void ForceDispose()
    {
      EvaluateLayers.Clear();
    }
  }

  internal partial class SAModelsUtil
  {
    // The image service of each output item made for a portal run (by item id): the locate regions job is given only the item.
    private static readonly Dictionary<string, string> _outputServiceURLs = new Dictionary<string, string>();

    internal static string GetOutputServiceURL(string itemId)
    {
      lock (_outputServiceURLs)
        return itemId != null && _outputServiceURLs.TryGetValue(itemId, out string url) ? url : string.Empty;
    }

    /// <summary>
    /// Makes the portal item (an image service) that a portal run writes its result to, from the output's web item info
    /// (its URI as the name, tags, description, sharing); fills in the item's id and service URL. False when no item is made.
    /// </summary>
    internal async Task<bool> CreateOutputServiceItemAsync(dynamic outputWebItemInfo)
    {
      string portalURL = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString();
      if (string.IsNullOrEmpty(portalURL))
        return false;
      IEnumerable<string> tags = outputWebItemInfo.Tags;
      dynamic item = await DataSourcesRasterModule.CreateJobResultImageServiceItemAsync(portalURL, (string)outputWebItemInfo.URI,
        (string)outputWebItemInfo.Description, string.Join(",", tags ?? Enumerable.Empty<string>()), string.Empty,
        (string)outputWebItemInfo.SharingInfoJSON, tilesOnly: (bool)outputWebItemInfo.TilesOnly);
      string itemId = item?["itemId"]?.ToString();
      if (string.IsNullOrEmpty(itemId))
        return false;
      string serviceURL = item["encodedServiceURL"]?.ToString();
      outputWebItemInfo.ItemID = itemId;
      outputWebItemInfo.ImageServiceURL = serviceURL;
      outputWebItemInfo.IsRegistered = true;
      lock (_outputServiceURLs)
        _outputServiceURLs[itemId] = serviceURL;
      return true;
    }

    /// <summary>A portal run's state: its progress, the model's properties and the suitability job's parameters.</summary>
    private sealed class SuitabilityRunContext
    {
      public ProgressDialog progDlg;
      public INativePropertySet pProperties;
      public dynamic outputWebItemInfo;
      public dynamic locateOutputWebItemInfo;
      public Dictionary<string, string> toolParams;
      public string fxName;
      public string fxCategoryID;

      public string GenerateFunctionChainXml() => ArcGIS.Desktop.Internal.Core.GeoprocessingService.RunSuitability(pProperties);

      public SAMJob SubmitSuitabilityJob() => SuitabilityBase.PerformToolExecute(progDlg, toolParams, fxName, fxCategoryID, outputWebItemInfo);
    }

    /// <summary>A portal run's suitability result: the image service its job made, read as the locate regions input.</summary>
    private sealed class SuitabilityResultContext
    {
      public string suitabilityJobURL;

      /// <summary>The data connection (XML) of the suitability job's image service (on the CIM thread); empty when it gives none.</summary>
      public string GetLocateRegionsInputXml()
      {
        if (string.IsNullOrEmpty(suitabilityJobURL))
          return string.Empty;
        CIMDataConnection dataConn = GeoprocessingModule.MappingInternal?.GetDataConnectionForURI(new Uri(suitabilityJobURL, UriKind.RelativeOrAbsolute));
        return dataConn == null ? string.Empty : ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(dataConn);
      }
    }

    /// <summary>A portal run's locate regions job: its parameters (as values and as text) and template.</summary>
    private sealed class LocateRegionsContext
    {
      public SuitabilityRunContext runContext;
      public INativePropertySet toolParamsPS;
      public Dictionary<string, string> toolParams;
      public string fxName;
      public string fxCategoryID;

      public SAMJob SubmitLocateRegionsJob() => SuitabilityBase.SubmitLocateRegionsJob(toolParamsPS, toolParams, fxName, fxCategoryID);
    }
  }
}
