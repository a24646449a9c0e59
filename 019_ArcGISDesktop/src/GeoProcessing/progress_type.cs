/*
 * Tracks the progress state of one geoprocessing run for a bound view, combining a flags status, a
 * position, a text and a cancel command. start puts the item into the running state with an
 * indeterminate position and installs a live cancel command. stop marks it completed, records
 * whether it failed and swaps in a disabled cancel command. set_waiting toggles the pending flag
 * on its own, and the derived properties read the flags and raise change notifications whenever
 * the fields they depend on move.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal sealed class progress_type : ViewModelBase
  {
    [Flags]
    internal enum status
    {
      ePending = 1,
      eRunning = 2,
      eCompleted = 4,
      eNeverRun = 16
    }

    /// <summary>
    /// A new item starts as pending and never run; stop keeps eNeverRun only when both pending and
    /// running are set at the time it is called.
    /// </summary>
    private status _status = status.ePending | status.eNeverRun;
    private string _text;
    private int _pos = -1;
    private bool _isError;
    private bool _isInterrupt;

    /// <summary>
    /// Shared command whose can-execute always returns false, so assigning it disables cancel once
    /// a run ends or is interrupted.
    /// </summary>
    private static ICommand _dummy_cancel = new RelayCommand(() => { }, () => false, false, true);

    public bool IsPending => (_status & status.ePending) == status.ePending;

    public bool IsRunning => (_status & status.eRunning) == status.eRunning;

    /// <summary>
    /// True only when the status is exactly eRunning; an item that is both running and pending
    /// reports false here, and Pos likewise returns 0.
    /// </summary>
    public bool IsInfinite { get { return _status == status.eRunning ? (_pos < 0) : false; } }

    public bool IsError => _isError;

    public int Pos
    {
      get
      {
        return _status == status.eRunning ? _pos : 0;
      }
      set
      {
        int old = _pos;
        if (SetProperty(ref _pos, value, () => Pos))
        {
          // IsInfinite depends only on the sign of _pos, so it is notified when the value crosses
          // zero, such as -1 to 0, but not for 3 to 7.
          if (old < 0 && value >= 0 || old >= 0 && value < 0)
            NotifyPropertyChanged("IsInfinite");
        }
      }
    }

    public string Text
    {
      get { return string.IsNullOrEmpty(_text) && IsRunning ? LocalResources.GpResources.progress_message_running : _text; }
      set { SetProperty(ref _text, value, () => Text); }
    }

    public bool IsInterrupt
    {
      get { return _isInterrupt; }
      internal set
      {
        SetProperty(ref _isInterrupt, value, () => IsInterrupt);
        // Any live cancel command is replaced by the disabled one, so cancel cannot be run a
        // second time.
        if (OnCancel != null)
        {
          OnCancel = _dummy_cancel;
          NotifyPropertyChanged("OnCancel");
        }
      }
    }

    public ICommand OnCancel { get; private set; }

    public string StatusText
    {
      get
      {
        if ((_status & status.eRunning) == status.eRunning)
          return LocalResources.GpResources.progress_status_running;
        return _isError ? LocalResources.GpResources.progress_status_failed : LocalResources.GpResources.progress_status_completed;
      }
    }

    internal status getstatus() { return _status; }

    internal void start(ICommand cancel_cmd)
    {
      OnCancel = cancel_cmd;
      _pos = -1;
      _status = status.eRunning;
      _text = string.Empty;
      NotifyPropertyChanged("OnCancel");
      NotifyPropertyChanged("Text");
      NotifyPropertyChanged("StatusText");
      NotifyPropertyChanged("IsRunning");
      NotifyPropertyChanged("IsPending");
      NotifyPropertyChanged("IsInfinite");
      NotifyPropertyChanged("Pos");
    }

    internal void start(CancellationTokenSource cancel)
    {
      var cmd = new RelayCommand(() =>
      {
        // Any exception from Cancel, such as from an already disposed source, is ignored so that
        // IsInterrupt is still set.
        try { cancel.Cancel(); }
        catch { }
        IsInterrupt = true;
      }, () => true, true, false);

      start(cmd);
    }

    internal void stop(bool as_error)
    {
      _text = null;
      // For example, ePending|eRunning becomes eCompleted|eNeverRun, while eRunning alone becomes
      // eCompleted.
      if ((_status & (status.ePending | status.eRunning)) == (status.ePending | status.eRunning))
        _status = status.eCompleted | status.eNeverRun;
      else
        _status = status.eCompleted;
      _pos = 0;
      NotifyPropertyChanged("Text");
      NotifyPropertyChanged("IsPending");
      NotifyPropertyChanged("IsRunning");
      NotifyPropertyChanged("IsInfinite");
      NotifyPropertyChanged("StatusText");
      NotifyPropertyChanged("Pos");
      _isError = as_error;
      NotifyPropertyChanged("IsError");
      NotifyPropertyChanged("StatusText");
      IsInterrupt = false;
      if (OnCancel != null)
      {
        OnCancel = _dummy_cancel;
        NotifyPropertyChanged("OnCancel");
      }
    }

    internal void set_waiting(bool b)
    {
      var old = _status;
      if (b)
        _status |= status.ePending;
      else
        _status = _status & (~status.ePending);
      // Notifications fire only when the pending bit actually changed, so repeated calls with the
      // same value raise nothing.
      if (old != _status)
      {
        NotifyPropertyChanged("IsPending");
        NotifyPropertyChanged("IsInfinite");
        NotifyPropertyChanged("StatusText");
        NotifyPropertyChanged("Pos");
      }
    }
  }
}
