using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImagerySummaryViewModel
  {
    /// <summary>Sets the given states of a step (those left null stay as they are), clearing its output rows when asked.</summary>
    private void UpdateTaskInfo(TaskInfo taskInfo, bool? isRunning = null, bool? isCanceling = null, double? progress = null, string message = null, bool clearOutputInfo = false)
    {
      if (isRunning.HasValue) taskInfo.IsRunning = isRunning.Value;
      if (isCanceling.HasValue) taskInfo.IsCanceling = isCanceling.Value;
      if (progress.HasValue) taskInfo.Progress = progress.Value;
      if (message != null) taskInfo.Message = message;
      if (clearOutputInfo) taskInfo.OutputInfoRows.Clear();
      NotifyPropertyChanged(nameof(ShowProgress));
    }

    // The engine's upload progress (TransferFiles reports here) goes to the data upload step.
    void IProgressSync.OnProgressMessage(string txt) => UpdateTaskInfo(DataUploadTaskInfo, message: txt);

    void IProgressSync.OnProgressPos(int pos) => UpdateTaskInfo(DataUploadTaskInfo, progress: pos);

    // The summary requests no raster dataset information.
    void _IRasterDatasetInfoCallback.OnRequestedInfo(string joStr) { }
  }
}
