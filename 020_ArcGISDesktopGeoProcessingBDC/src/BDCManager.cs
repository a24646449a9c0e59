using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing.BDC
{
  /// <summary>
  /// Runs the catalog commands on a connection file's datasets (properties, remove, duplicate,
  /// preview) through the configure page's view model, opened as from the catalog, and syncs
  /// a connection file's datasets with its sources.
  /// </summary>
  internal class BDCManager
  {
    private ConfigureBDCViewModel _configure;
    private ConfigureBDCViewModel Configure => _configure ??= new ConfigureBDCViewModel(this);

    internal async Task SyncMFCDatasets(string bdcFilePath)
    {
      var result = await Geoprocessing.ExecuteToolAsync("gapro.SyncDatasetsFromBDC", new List<string> { bdcFilePath }, null, null, null,
                                                        GPExecuteToolFlags.GPThread | GPExecuteToolFlags.AddToHistory);
      if (result.IsFailed)
        DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileSyncingDatasets, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    internal void ShowBDCProperties(object[] pageData, BDCDatasetProperties dataset) =>
      _ = Configure.ShowPageAsync("esri_bdc_BDCFieldsPage", pageData, true, dataset);

    internal void RemoveMFC(BDCDatasetProperties dataset) => _ = Configure.RemoveDatasetCommandAsync(true, dataset);

    internal void DuplicateMFC(BDCDatasetProperties dataset, List<string> datasetNames) =>
      _ = Configure.DuplicateFieldCommandAsync(true, dataset, datasetNames);

    internal void PreviewMFC(BDCDatasetProperties dataset) => _ = Configure.PreviewDatasetCommandAsync(true, dataset);
  }
}
