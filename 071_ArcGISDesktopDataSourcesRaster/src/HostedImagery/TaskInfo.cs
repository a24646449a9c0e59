using System;
using System.Threading;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// One step of the hosted imagery summary (data upload, tiled or dynamic layer creation): whether it
  /// applies, its running state, progress and message, the token that cancels it, and how its output
  /// rows are made.
  /// </summary>
  internal class TaskInfo : PropertyChangedBase
  {
    private bool _applies, _isRunning, _isCanceling;
    private double _progress;
    private string _message;
    private CancellationTokenSource _cancellationTokenSource;

    public TaskInfo(string id, string title) { ID = id; Title = title; }

    public string ID { get; }
    public string Title { get; }
    public bool Applies { get => _applies; set => SetProperty(ref _applies, value); }
    public bool IsRunning { get => _isRunning; set => SetProperty(ref _isRunning, value); }
    public bool IsCanceling { get => _isCanceling; set => SetProperty(ref _isCanceling, value); }
    public double Progress { get => _progress; set => SetProperty(ref _progress, value); }
    public string Message { get => _message; set => SetProperty(ref _message, value); }
    public Func<string, string, object> OutputInfoRowMaker { get; private set; }
    public System.Collections.ObjectModel.ObservableCollection<object> OutputInfoRows { get; } = new();

    public void SetOutputInfoRowMakerFunc(Func<string, string, object> rowMaker) => OutputInfoRowMaker = rowMaker;

    public void SetCancellationToken(CancellationTokenSource cancellationTokenSource) => _cancellationTokenSource = cancellationTokenSource;

    /// <summary>Cancels the running step once; it shows as canceling until its runner stops it.</summary>
    public void Cancel()
    {
      if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
        return;
      _cancellationTokenSource.Cancel();
      IsCanceling = true;
    }
  }
}
