using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Diagnostics;
using System.Threading;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The layout settings.
  /// </summary>
  public class LayoutSettings : PropertyChangedBase, IDisposable
  {
    private const int TimerIntervalInMilliseconds = 1000;
    private System.Threading.Timer _autoApplyDelayTimer;
    private LinkChart _currentLinkChart;
    private bool _keepCurrentExtent;
    private bool _isKeepCurrentExtentEnabled;
    private bool _showKeepCurrentExtent;
    private bool _autoApplySettings;
    private bool _isInitializing;
    private bool _isLayoutProcessInProgress;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutSettings"/> class.
    /// </summary>
    public LayoutSettings(LinkChart linkChart)
    {
      _currentLinkChart = linkChart;
      // Created without a due time, so the timer stays idle until ActivateTimer sets one. Its
      // callback runs on a thread-pool thread.
      _autoApplyDelayTimer = new System.Threading.Timer(TimerElapsed);
    }

    /// <summary>
    /// Gets the current LinkChart map view.
    /// </summary>
    public LinkChart CurrentLinkChart
    {
      get { return _currentLinkChart; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to keep the current extent.
    /// </summary>
    public bool KeepCurrentExtent
    {
      get { return _keepCurrentExtent; }
      set
      {
        _keepCurrentExtent = value;
        NotifyPropertyChanged(() => KeepCurrentExtent);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the keep current extent option is enabled.
    /// </summary>
    public bool IsKeepCurrentExtentEnabled
    {
      get { return _isKeepCurrentExtentEnabled; }
      set
      {
        _isKeepCurrentExtentEnabled = value;
        NotifyPropertyChanged(() => IsKeepCurrentExtentEnabled);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show the keep current extent option.
    /// </summary>
    public bool ShowKeepCurrentExtent
    {
      get { return _showKeepCurrentExtent; }
      set
      {
        _showKeepCurrentExtent = value;
        NotifyPropertyChanged(() => ShowKeepCurrentExtent);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the applying changes to the settings will be automatically applied.
    /// </summary>
    public bool AutoApplySettings
    {
      get { return _autoApplySettings; }
      set
      {
        _autoApplySettings = value;
        NotifyPropertyChanged(() => AutoApplySettings);

        if (_currentLinkChart != null)
        {
          // The layout's AutoApply flag follows this setting even while initializing or while a
          // layout run is in progress.
          _currentLinkChart.ActiveLayout.AutoApply = _autoApplySettings;
          if (_autoApplySettings && !_isInitializing && !_isLayoutProcessInProgress)
          {
            // Cancels any pending countdown so that turning auto-apply on applies the settings
            // once now, not again one second later.
            DeactivateTimer();
            ApplySettings();
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether layout is in the initialization stage.
    /// </summary>
    public bool IsInitializing
    {
      get { return _isInitializing; }
      set
      {
        _isInitializing = value;
        NotifyPropertyChanged(() => IsInitializing);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a layout process is in progress.
    /// </summary>
    public bool IsLayoutProcessInProgress
    {
      get { return _isLayoutProcessInProgress; }
    }

    /// <summary>
    /// Resets layout setting values.
    /// </summary>
    /// <param name="useDefaults">
    /// If the value is true, the settings are reset to the default values.
    /// If false, the settings are reset with the values of the active layout of the current map.
    /// </param>
    public virtual void ResetSettings(bool useDefaults)
    {
    }

    /// <summary>
    /// Applies the settings and reapplies the layout of the current map.
    /// </summary>
    public virtual void ApplySettings()
    {
    }

    /// <summary>
    /// Derived setters call this after a change. Each call restarts the one-second countdown, so a
    /// burst of edits applies once, one second after the last edit. It does nothing while
    /// initializing or while a layout run is in progress.
    /// </summary>
    protected void TryAutoApply()
    {
      if (_currentLinkChart != null)
      {
        if (_autoApplySettings && !_isInitializing && !_isLayoutProcessInProgress)
        {
          ActivateTimer();
        }
      }
    }

    /// <summary>
    /// Runs the active layout algorithm on the background worker. Calls made while initializing or
    /// during a run return without doing anything.
    /// </summary>
    protected void ReapplyLayoutToLinkChartMap(bool preserveExtent)
    {
      try
      {
        if (!_isLayoutProcessInProgress)
        {
          if (!_isInitializing)
          {
            // Set before queuing so that further calls return early until the background run
            // clears the flag in its finally block.
            _isLayoutProcessInProgress = true;
            NotifyPropertyChanged(() => IsLayoutProcessInProgress);

            // The algorithm is read here, on the calling thread, and captured before the queued
            // work starts.
            ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm layout = CurrentLinkChart.ActiveLayout.Algorithm;
            // Not awaited, so the method returns before the layout finishes. Errors inside the
            // lambda are caught there.
            QueuedTask.Run(async () =>
            {
              try
              {
                await KnowledgeGraphModule.ApplyLayoutToLinkChartMap(
                  KnowledgeGraphModule.GetActiveKnowledgeGraphLayer(null), layout, layout, preserveExtent);
              }
              catch (Exception exc)
              {
                Trace.TraceError(
                  LocalResources.LinkChartRes.ApplyLayoutTitle +
                  "\nError occurred in function 'ReapplyLayoutToLinkChartMap'.\n" + exc.Message);
              }
              finally
              {
                // The property change is raised from the worker thread.
                _isLayoutProcessInProgress = false;
                NotifyPropertyChanged(() => IsLayoutProcessInProgress);
              }
            });
          }
        }
      }
      catch (Exception exc)
      {
        // Covers failures before queuing, such as reading the active layout. The flag is reset so
        // later runs are not blocked.
        Trace.TraceError(LocalResources.LinkChartRes.ApplyLayoutTitle +
                         "\nError occurred in function 'ReapplyLayoutToLinkChartMap'.\n" + exc.Message);
        _isLayoutProcessInProgress = false;
        NotifyPropertyChanged(() => IsLayoutProcessInProgress);
      }
    }

    private void TimerElapsed(object state)
    {
      // Stops the timer before applying, so only a change made during ApplySettings can restart
      // the countdown.
      DeactivateTimer();
      if (_currentLinkChart != null)
      {
        if (_autoApplySettings && !_isLayoutProcessInProgress)
        {
          ApplySettings();
        }
      }
    }

    private void ActivateTimer()
    {
      // The first call after due time 1000 ms, and period -1 means no repeat. Calling this again
      // resets the countdown.
      _autoApplyDelayTimer.Change(TimerIntervalInMilliseconds, -1);
    }

    private void DeactivateTimer()
    {
      // A due time of -1 stops the timer without disposing it.
      _autoApplyDelayTimer.Change(-1, -1);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // The timer is a managed object, so it is only touched when called from Dispose, never
        // from the finalizer.
        if (disposing && _autoApplyDelayTimer != null)
        {
          DeactivateTimer();
          _autoApplyDelayTimer.Dispose();
          _autoApplyDelayTimer = null;
        }

        _disposed = true;
      }
    }

    ~LayoutSettings()
    {
      Dispose(false);
    }
  }
}
