using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryAddDataViewModel
  {
    /// <summary>Removes every added file and dataset; the upload list and its totals are emptied.</summary>
    private Task OnRemoveAllImagesAsync()
    {
      lock (_fileCollSyncLock)
        _fileCollection.Clear();
      lock (_datasetCollSyncLock)
        _datasetCollection.Clear();
      _uniqueFiles.Clear();
      Settings.SourceDataFilesToUpload = string.Empty;
      Settings.TotalFilesAndSize = string.Empty;
      if (HIWizardData != null)
      {
        HIWizardData.TotalFiles = 0;
        HIWizardData.TotalFileSize = 0;
      }
      return Task.CompletedTask;
    }
  }
}
