using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// A raster analysis job submitted to a portal: its state and messages, polled from the service
  /// while the job is the one shown, until it ends.
  /// </summary>
  public sealed class RasterAnalysisJobViewModel : PropertyChangedBase, IDisposable
  {
    private static readonly TimeSpan s_pollingInterval = TimeSpan.FromSeconds(5);

    private string _portalURL = string.Empty;
    private esriOnlineRasterAnalysisJobStatus _status;
    private IList<RasterAnalysisJobMessage> _messages = new List<RasterAnalysisJobMessage>();
    private bool _isActive;
    private DispatcherTimer _timer;

    public RasterAnalysisJobViewModel(string jobId)
    {
      JobID = jobId;
    }

    public string JobID { get; }

    internal esriOnlineRasterAnalysisJobStatus Status
    {
      get => _status;
      private set => SetProperty(ref _status, value, () => Status);
    }

    public IList<RasterAnalysisJobMessage> Messages
    {
      get => _messages;
      private set => SetProperty(ref _messages, value, () => Messages);
    }

    public bool IsActive
    {
      get => _isActive;
      set => SetProperty(ref _isActive, value, () => IsActive);
    }

    /// <summary>The job has ended: it succeeded, failed, timed out, or was cancelled or deleted.</summary>
    public bool IsFinished => Status >= esriOnlineRasterAnalysisJobStatus.esriORAJobSucceeded &&
                              Status != esriOnlineRasterAnalysisJobStatus.esriORAJobCancelling &&
                              Status != esriOnlineRasterAnalysisJobStatus.esriORAJobDeleting;

    /// <summary>Keeps the portal the job was submitted to and reads the job's first state.</summary>
    public async Task InitializeAsync()
    {
      _portalURL = await SignOn.GetActivePortalAsync() ?? string.Empty;
      await UpdateStateAsync();
    }

    /// <summary>The job's state can only be asked of the portal it was submitted to.</summary>
    public bool CanJobPollForStatus(string activePortalURL) => string.Compare(_portalURL, activePortalURL, true) == 0;

    /// <summary>Polls the job's state until it ends; <paramref name="immediately"/> asks once right away.</summary>
    public void StartPolling(bool immediately)
    {
      if (IsFinished)
        return;
      if (_timer == null)
      {
        _timer = new DispatcherTimer { Interval = s_pollingInterval };
        _timer.Tick += async (s, e) => await UpdateStateAsync();
      }
      _timer.Start();
      if (immediately)
        _ = UpdateStateAsync();
    }

    public void StopPolling() => _timer?.Stop();

    public void LogPollingStoppedWarning() =>
      Trace.WriteLine($"Raster analysis job {JobID}: not polled, it was submitted to {_portalURL}, which is not the active portal.");

    private async Task UpdateStateAsync()
    {
      var state = await DataSourcesRasterModule.GetRasterAnalysisJobStateInfoAsync(JobID, true);
      if (state == null)
        return;
      Status = state.Status;
      Messages = state.Messages ?? new List<RasterAnalysisJobMessage>();
      NotifyPropertyChanged(nameof(IsFinished));
      if (IsFinished)
        StopPolling();
    }

    public void Dispose()
    {
      StopPolling();
      _timer = null;
    }
  }
}
