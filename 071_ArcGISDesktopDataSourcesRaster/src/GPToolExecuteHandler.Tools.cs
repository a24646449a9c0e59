using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Contracts;
using ObservableDynamicObject = ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The state of a run of geoprocessing steps: the steps assigned, the owner's callbacks, the
  /// logger the messages go to, the run's status and progress, and the results of the steps.
  /// </summary>
  internal partial class GPToolExecuteHandler : PropertyChangedBase, IDisposable
  {
    /// <summary>Added to the flags of every step.</summary>
    private const GPExecuteToolFlags RunOnBackgroundGPThread = GPExecuteToolFlags.GPThread;

    private dynamic _gpToolExecuteInfo;
    private ILoggerSync _loggerSync;
    private bool _isValid;
    private bool _isQueued;
    private bool _isRunning;
    private bool _isCanceled;
    private double _progressVal;
    private esriHistoryItemStatus _status;
    private string _statusMessage = string.Empty;
    private string _displayText = string.Empty;

    /// <summary>
    /// The status callback gets the handler and a step's result; the message callback gets the
    /// event name (or the step's path) and the event's payload.
    /// </summary>
    public GPToolExecuteHandler(string ownerID, Action<GPToolExecuteHandler, IGPResult> onStatusUpdate, Action<string, object> onMessage)
    {
      _gpToolExecuteInfo = new ObservableDynamicObject();
      _gpToolExecuteInfo.Owner = ownerID;
      _gpToolExecuteInfo.OnStatusUpdateCallback = onStatusUpdate;
      _gpToolExecuteInfo.OnMessageCallback = onMessage == null
        ? null
        : new Action<object, string, object>((info, eventName, payload) => onMessage(eventName, payload));
      _gpToolExecuteInfo.ProgressCallback = null;
      _gpToolExecuteInfo.CancellationTokenSource = null;
      _gpToolExecuteInfo.TaskCompletionSource = null;
      _gpToolExecuteInfo.CurrentToolPath = string.Empty;
      _gpToolExecuteInfo.CurrentToolStartingProgressVal = 0.0;
      _gpToolExecuteInfo.ShowInBatchProgress = true;
      _gpToolExecuteInfo.GPToolInfos = null;
      _gpToolExecuteInfo.ToolCount = 0;
      _gpToolExecuteInfo.Flags = GPExecuteToolFlags.None;
      _gpToolExecuteInfo.Environments = null;
      _gpToolExecuteInfo.ParallelProcessingFactor = null;
      _gpToolExecuteInfo.GPToolResults = new Dictionary<string, IGPResult>();
    }

    /// <summary>True once steps are assigned that can all run: each a tool path or a remote task.</summary>
    public bool IsValid
    {
      get => _isValid;
      private set => SetProperty(ref _isValid, value);
    }

    /// <summary>True while the run waits for its turn behind other runs.</summary>
    public bool IsQueued
    {
      get => _isQueued;
      set => SetProperty(ref _isQueued, value);
    }

    public bool IsRunning
    {
      get => _isRunning;
      private set
      {
        if (SetProperty(ref _isRunning, value))
          NotifyStatus(value);
      }
    }

    public bool IsCanceled
    {
      get => _isCanceled;
      private set => SetProperty(ref _isCanceled, value);
    }

    /// <summary>Overall progress of the run, 0 to 100.</summary>
    public double ProgressVal
    {
      get => _progressVal;
      private set
      {
        if (SetProperty(ref _progressVal, value))
          NotifyProgress(value);
      }
    }

    public esriHistoryItemStatus Status
    {
      get => _status;
      private set => SetProperty(ref _status, value);
    }

    public string StatusMessage
    {
      get => _statusMessage;
      private set => SetProperty(ref _statusMessage, value);
    }

    /// <summary>The step that runs now.</summary>
    public string DisplayText
    {
      get => _displayText;
      private set => SetProperty(ref _displayText, value);
    }

    /// <summary>
    /// Takes the steps of the next run with the run's flags, environments and parallel processing
    /// factor; the results of an earlier run are cleared. Returns whether the steps can run.
    /// </summary>
    public bool AssignTools(IEnumerable<GPToolInfo> tools, GPExecuteToolFlags flags, IEnumerable<KeyValuePair<string, string>> environments, string parallelProcessingFactor)
    {
      if (_gpToolExecuteInfo == null)
        return IsValid = false;
      var toolList = tools?.Where(tool => tool != null).ToList() ?? new List<GPToolInfo>();
      _gpToolExecuteInfo.GPToolInfos = toolList;
      _gpToolExecuteInfo.ToolCount = toolList.Count;
      _gpToolExecuteInfo.Flags = flags;
      _gpToolExecuteInfo.Environments = environments;
      _gpToolExecuteInfo.ParallelProcessingFactor = parallelProcessingFactor;
      _gpToolExecuteInfo.GPToolResults = new Dictionary<string, IGPResult>();
      IsCanceled = false;
      ProgressVal = 0;
      IsValid = toolList.Count > 0 && toolList.All(tool => tool.RemoteTask != null || !string.IsNullOrEmpty(tool.Path));
      return IsValid;
    }

    /// <summary>The messages of the run go to the logger from now on.</summary>
    public void SetLogger(ILoggerSync logger)
    {
      _loggerSync = logger;
    }

    /// <summary>Asks the running step to stop; the steps after it don't run.</summary>
    public void Cancel()
    {
      if (_gpToolExecuteInfo == null)
        return;
      IsCanceled = true;
      (_gpToolExecuteInfo.CancellationTokenSource as CancellationTokenSource)?.Cancel();
    }

    /// <summary>The result of the last step that ran, or null.</summary>
    public IGPResult GetLastResult()
    {
      var results = _gpToolExecuteInfo?.GPToolResults as Dictionary<string, IGPResult>;
      return results == null || results.Count == 0 ? null : results.Values.Last();
    }

    /// <summary>The results of the last run's steps by their keys.</summary>
    public IReadOnlyDictionary<string, IGPResult> GetResults() =>
      (_gpToolExecuteInfo?.GPToolResults as Dictionary<string, IGPResult>) ?? new Dictionary<string, IGPResult>();

    /// <summary>A result that exists and neither failed nor was canceled.</summary>
    public static bool IsResultValid(IGPResult result) => result != null && !result.IsFailed && !result.IsCanceled;

    public void Dispose()
    {
      _loggerSync = null;
      Close();
    }
  }
}
