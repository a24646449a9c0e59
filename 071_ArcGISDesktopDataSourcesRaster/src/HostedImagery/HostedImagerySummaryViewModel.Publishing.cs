using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The summary page's publishing steps: the summary of the wizard's choices, the prepared
  /// collection's staging, and the creation of each imagery layer (its portal item, then the
  /// remote task that fills it).
  /// </summary>
  internal partial class HostedImagerySummaryViewModel
  {
    private readonly HashSet<string> _serviceNamesInBatch = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The selected options as the page shows them.</summary>
    private void UpdateSummary()
    {
      var data = HIWizardData;
      if (data == null)
        return;
      Settings.TotalUploadFilesAndSize = data.TotalFiles > 0
        ? $"{data.TotalFiles} ({HostedImageryUtils.FileSizeToString(data.TotalFileSize)})" : null;
      Settings.RasterType = data.SelectedRasterType;
      Settings.SourceImageryType =
        data.ImageryLayerInputType == esriWebImageryLayerInputType.OneImage ? HostedImageryResources.JustOneImage :
        data.ImageryLayerInputType == esriWebImageryLayerInputType.CollectionOfImages ? HostedImageryResources.GotACollectionOfImages :
        data.ImageryLayerInputType == esriWebImageryLayerInputType.PreparedDynamicImageCollection ? HostedImageryResources.GotAPreparedImageCollection :
        string.Empty;
      Settings.IsInCollectionProcessingMode = data.ImageryLayerInputType == esriWebImageryLayerInputType.CollectionOfImages;
      Settings.CollectionProcessingMode =
        data.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.MosaickedItem ? HostedImageryResources.OneMosaickedImage :
        data.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.DynamicImageCollectionItem ? HostedImageryResources.KeepAsImageCollection :
        data.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.IndividualItems ? HostedImageryResources.KeepAsIndividualImages :
        string.Empty;

      // Overviews and footprints are built on the portal (at a storage cost).
      dynamic props = data.SelectedRasterTypeProperties;
      bool overviews = props != null && (bool)props.BuildOverviews;
      bool footprints = props != null && (bool)props.BuildFootprints;
      Settings.DoesExtraProcessing = overviews || footprints;
      Settings.ExtraProcessingDetails = string.Join(", ",
        new[] { overviews ? HostedImageryResources.BuildOverviews : null, footprints ? HostedImageryResources.Footprints : null }.Where(s => s != null));
    }

    /// <summary>A row of a layer step's output table: the layer's title and its service URL.</summary>
    private object OnCreateOutputInfoTableRow(string title, string url) => new { Title = title, URL = url };

    /// <summary>
    /// Copies the prepared collection into a temporary geodatabase for publishing; the engine
    /// reports each of its items' data paths (OnRequestedInfo). Returns "folder|name", empty when
    /// staging failed.
    /// </summary>
    private async Task<string> StagePreparedCollectionForPublishingAsync()
    {
      _uniqueDataPathsInPDIC.Clear();
      _totalItemsInPDIC = _currentItemInPDIC = _totalFilesToUploadFromPDIC = 0;
      _totalUploadSizeForPDIC = 0;
      _filesToUploadFromPDIC = string.Empty;
      UpdateTaskInfo(DataUploadTaskInfo, isRunning: true, message: HostedImageryResources.Staging);
      var staged = await BackgroundTask.Run(() =>
      {
        try
        {
          return DataSourcesRasterModule.RasterService.StageMDForPublishingAsHostedImageryLayer(HIWizardData.PreparedDynamicImageCollection, this);
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(HostedImagerySummaryViewModel), nameof(StagePreparedCollectionForPublishingAsync), ex);
          return string.Empty;
        }
      }, BackgroundProgressor.None);
      _filesToUploadFromPDIC = string.Join("|", _uniqueDataPathsInPDIC);
      _totalFilesToUploadFromPDIC = _uniqueDataPathsInPDIC.Count;
      UpdateTaskInfo(DataUploadTaskInfo, isRunning: false,
        message: string.IsNullOrEmpty(staged) ? HostedImageryResources.StagingFailed : HostedImageryResources.Staged);
      return staged;
    }

    /// <summary>
    /// A service name of the batch: the file's name, the layer kind and the batch's time stamp;
    /// a name already taken in this batch moves the time stamp on by a second.
    /// </summary>
    private string GenerateServiceNameFromItemFolder(dynamic webItemInfo, string serviceName, string layerKind, ref string timestamp)
    {
      string name = $"{serviceName}_{layerKind}_{timestamp}";
      while (!_serviceNamesInBatch.Add(name))
      {
        var stamp = DateTime.ParseExact(timestamp.Split('_')[0], "yyyyMMddHHmmss", null).AddSeconds(1);
        timestamp = $"{stamp:yyyyMMddHHmmss}_pro";
        name = $"{serviceName}_{layerKind}_{timestamp}";
      }
      return name;
    }

    /// <summary>
    /// Creates one imagery layer: its portal item from the item details, then the remote task
    /// that fills it; the layer's step shows the progress and its output row.
    /// </summary>
    private async Task<IGPResult> CreateImageryLayerAsync(bool tiled, string srcImageryRootFolderURL, List<string> srcImageryURLs,
      CancellationTokenSource cancellationTokenSource)
    {
      var taskInfo = tiled ? TILCreationTaskInfo : DILCreationTaskInfo;
      try
      {
        UpdateTaskInfo(taskInfo, isRunning: true, message: tiled ? HostedImageryResources.CreatingTIL : HostedImageryResources.CreatingDIL);
        var itemInfo = (tiled ? HIWizardData.TiledImageryLayerItemInfo : HIWizardData.DynamicImageryLayerItemInfo) ?? new Dictionary<string, object>();
        string Get(string key) => itemInfo.TryGetValue(key, out var v) ? v?.ToString() ?? string.Empty : string.Empty;

        bool dynImgColl = !tiled && HIWizardData.ImageryLayerInputType != esriWebImageryLayerInputType.OneImage
          && HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.DynamicImageCollectionItem;
        dynamic webItemInfo = new ObservableDynamicObject();
        webItemInfo.TilesOnly = tiled;
        webItemInfo.ItemFolderID = Get("FolderID");
        bool individualItems = HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.CollectionOfImages
          && HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.IndividualItems;
        // Individual items get their services from the batch task; one layer gets its item here.
        if (!individualItems)
        {
          string serviceName = HostedImageryUtils.SanitizeServiceName(Get("Name"));
          var item = await DataSourcesRasterModule.CreateJobResultImageServiceItemAsync(_portalURL, serviceName, Get("Description"), Get("Tags"),
            string.Empty, string.Empty, Get("FolderID"), Get("Title"), tiled, dynImgColl);
          webItemInfo.ItemID = item?["itemId"]?.ToString();
          webItemInfo.ImageServiceURL = item?["encodedServiceURL"]?.ToString();
        }

        IGPResult result = await GetRemoteTask(srcImageryRootFolderURL, srcImageryURLs, webItemInfo)
          .ExecuteAsync(null, cancellationTokenSource.Token, GPExecuteToolFlags.None);
        bool succeeded = result != null && !result.IsFailed && !result.IsCanceled;
        UpdateTaskInfo(taskInfo, isRunning: false, isCanceling: false, progress: succeeded ? 100.0 : (double?)null,
          message: succeeded ? HostedImageryResources.Succeeded : result?.IsCanceled == true ? HostedImageryResources.Canceled : HostedImageryResources.Failed);
        if (succeeded && webItemInfo.HasDynamicMember("ImageServiceURL"))
          taskInfo.OutputInfoRows.Add(taskInfo.OutputInfoRowMaker?.Invoke(Get("Title"), (string)webItemInfo.ImageServiceURL));
        return result;
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(HostedImagerySummaryViewModel), nameof(CreateImageryLayerAsync), ex);
        UpdateTaskInfo(taskInfo, isRunning: false, isCanceling: false,
          message: cancellationTokenSource.IsCancellationRequested ? HostedImageryResources.Canceled : HostedImageryResources.Failed);
        return null;
      }
    }
  }
}
