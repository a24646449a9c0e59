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

    /// <summary>
    /// While the prepared collection is staged the engine reports each of its items
    /// ({"totalItems", "files": [...], "size"}); the files make the upload list.
    /// </summary>
    void _IRasterDatasetInfoCallback.OnRequestedInfo(string joStr)
    {
      var jo = joStr?.ToJSONObject();
      if (jo == null)
        return;
      if (jo.TryGetMemberValue("totalItems", out int totalItems))
        _totalItemsInPDIC = totalItems;
      if (jo.TryGetMemberArray("files", out string[] files))
      {
        _currentItemInPDIC++;
        foreach (var f in files)
          _uniqueDataPathsInPDIC.Add(f);
      }
      if (jo.TryGetMemberValue("size", out double size))
        _totalUploadSizeForPDIC += size;
      if (_totalItemsInPDIC > 0)
        UpdateTaskInfo(DataUploadTaskInfo, progress: 100.0 * _currentItemInPDIC / _totalItemsInPDIC);
    }
  }
}
