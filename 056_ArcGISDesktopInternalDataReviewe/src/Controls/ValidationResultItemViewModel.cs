/*
 * Holds one validation run's state for the results gallery. Each On... call sets the flags and
 * counters the view binds to, and SetProperty raises the change notices. Both OnExecuted and
 * OnCancelled end with IsCompleted true, so IsCancelled alone tells a cancelled run from a
 * finished one.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// One validation run in the results gallery: pending until started, then running until it is executed or
  /// cancelled. A run whose map went away is removed once it completes.
  /// </summary>
  internal class ValidationResultItemViewModel : PropertyChangedBase
  {
    private string _name;
    private int _progress;
    /// <summary>
    /// _isPending starts true, so a new run shows as pending until OnStarted clears it.
    /// </summary>
    private bool _isPending = true, _isCompleted, _isCancelling, _isCancelled;
    private string _startTime;
    private long _errorCount;

    public string Name { get => _name; set => SetProperty(ref _name, value); }
    public string ExecutionID { get; set; }
    public MapViewInternal SourceMapView { get; set; }
    public string SourceMapURI => SourceMapView?.Map?.URI;
    public int Progress { get => _progress; set => SetProperty(ref _progress, value); }
    public bool IsPending { get => _isPending; private set => SetProperty(ref _isPending, value); }
    public bool IsCompleted { get => _isCompleted; private set => SetProperty(ref _isCompleted, value); }
    public bool IsCancelling { get => _isCancelling; private set => SetProperty(ref _isCancelling, value); }
    public bool IsCancelled { get => _isCancelled; private set => SetProperty(ref _isCancelled, value); }
    public string StartTime { get => _startTime; private set => SetProperty(ref _startTime, value); }
    public long ErrorCount { get => _errorCount; private set => SetProperty(ref _errorCount, value); }
    public bool RemoveAfterComplite { get; private set; }

    public void OnStarted(string startTime)
    {
      IsPending = false;
      // A null start time keeps the one already shown.
      if (startTime != null)
        StartTime = startTime;
    }

    public void OnExecuted(long errorCount)
    {
      ErrorCount = errorCount;
      // Progress is set to 100 whatever the last reported value was.
      Progress = 100;
      IsPending = IsCancelling = false;
      IsCompleted = true;
    }

    public void OnCanceling() => IsCancelling = true;

    public void OnCancelled()
    {
      IsPending = IsCancelling = false;
      // A cancelled run also counts as completed, and its ErrorCount and Progress stay as last
      // reported.
      IsCancelled = IsCompleted = true;
    }

    public void OnRemoved() => RemoveAfterComplite = true;
  }
}
