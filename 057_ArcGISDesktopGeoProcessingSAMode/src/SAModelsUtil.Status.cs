using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>SAModelsUtil's status helpers for a reopened model: the suitability map's and the located regions' run status, the suitability chart and the sources' indexes.</summary>
  internal partial class SAModelsUtil
  {
    /// <summary>
    /// Shows the suitability map's run status as the model file at the path keeps the model of the name: made (its
    /// "HasFinalSuitability", the map's layer and connection standing, with the file's save time) or none.
    /// </summary>
    internal void RefreshSuitabilityMapStatus(SuitabilityParameters sp, string path, string name)
    {
      if (sp == null)
        return;
      bool hasFinal = false;
      DateTime saved = DateTime.MinValue;
      try
      {
        var suitabilityJson = JObject.Parse(File.ReadAllText(path))["SAModels"]?[name]?["Suitability"] as JObject;
        hasFinal = GetJObjectBoolValue(suitabilityJson, "HasFinalSuitability", false);
        saved = File.GetLastWriteTime(path);
      }
      catch (Exception)
      {
      }
      bool made = hasFinal && sp.SuitabilityMapLayer != null && !string.IsNullOrEmpty(sp.SuitabilityMapDataXML);
      sp.SetSuitabilityRunStatus(made ? 1 : 0, made ? "\n" + SaModelsResources.ServiceComplete + saved.ToLocalTime() + "\n" : string.Empty);
    }

    /// <summary>Draws the transform panel's suitability chart of the model's suitability map (none without one).</summary>
    internal async Task ComputeSuitabilityChartInfo()
    {
      var stvm = GetPanelParameters("Transform") as SuitabilityTransformPanelViewModel;
      var sp = GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      if (stvm == null || sp == null)
        return;
      stvm.HasSuitabilityPlot = false;
      if (string.IsNullOrEmpty(sp.SuitabilityMapDataXML))
        return;
      using (var progDlg = new ProgressDialog(SaModelsResources.UpdatingChartInfoMsg, SaModelsResources.ProgressCancelMsg, false))
      {
        progDlg.Show();
        await QueuedTask.Run(() => stvm.PlotSuitabilityChart());
        progDlg.Hide();
      }
      stvm.HasSuitabilityPlot = stvm.SuitabilityChartData != null;
    }

    /// <summary>Reads the located regions' layer back into the locate panel: its connection and a run status that shows whether the regions stand.</summary>
    internal async Task UpdateLocateRegionsInfo()
    {
      var lp = GetPanelParameters(SAModelConstants.LOCATE) as LocateParameters;
      if (lp == null)
        return;
      if (lp.LocateRegionsLayer == null)
      {
        lp.SetLocateRunStatus(0, string.Empty);
        return;
      }
      string xml = await GetDatasetConnectionFromLayerOrDatasetAsync(lp.LocateRegionsLayer, string.Empty);
      if (!string.IsNullOrEmpty(xml))
        lp.LocateRegionsLayerXml = xml;
      lp.SetLocateRunStatus(string.IsNullOrEmpty(lp.LocateRegionsLayerXml) ? 0 : 1, string.Empty);
    }

    /// <summary>Sets each source's index to its layer's position among the sources' layers, else its name's among their names (-1: none).</summary>
    internal void UpdateSourceIndexes(ObservableCollection<SuitabilityParameters.SourceDataParam> dataParams, ObservableCollection<Layer> layers,
      ObservableCollection<string> items)
    {
      if (dataParams == null)
        return;
      foreach (var param in dataParams)
      {
        int index = param.SourceLayer != null && layers != null ? layers.IndexOf(param.SourceLayer) : -1;
        if (index < 0 && items != null)
          index = items.IndexOf(param.RasterName);
        param.SourceIndex = index;
      }
    }
  }
}
