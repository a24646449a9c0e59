/*
 * Holds bindable progress state for an operation: combined status flags, a position where negative
 * means indeterminate, text, error and warning flags, and a cancel command. Start switches to
 * running with an indeterminate position and installs a cancel command, or a disabled no-op one
 * when none is given; the overload taking a CancellationTokenSource builds a command that cancels
 * it. Stop marks completion, clears text and position and records the outcome. Several methods
 * write backing fields directly, then raise change notifications together.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Framework;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Core
{
  #region ProgressData base
  public class ProgressData : ViewModelBase, IProgressData
  {
    public ProgressData()
    {
    }

    /// <summary>
    /// Bits combine: a new instance starts as EPending | ENeverRun, Start sets exactly ERunning,
    /// and SetWaiting only adds or removes EPending.
    /// </summary>
    [Flags]
    internal enum Status
    {
      EPending = 1,
      ERunning = 2,
      ECompleted = 4,
      ENeverRun = 16,
    }

    private Status _status = Status.EPending | Status.ENeverRun;
    private string _text;
    private string _statusText;
    private bool _isError;
    private bool _isInterrupt;
    private bool _hasWarnings;
    private bool _canCancel;

    //-1 = infinite, 0 = stopped, other is the position
    private int _pos = -1;

    private bool _showStatus = true;

    public bool IsPending => (_status & Status.EPending) == Status.EPending;
    public bool IsRunning => (_status & Status.ERunning) == Status.ERunning;
    /// <summary>
    /// Requires the status to be exactly ERunning, so a running task that SetWaiting marked pending
    /// is not reported as indeterminate even at position -1.
    /// </summary>
    public bool IsInfinite => _status == Status.ERunning && _pos < 0;

    public bool IsError
    {
      get { return _isError; }
      private set
      {
        SetProperty(ref _isError, value, () => IsError);
      }
    }

    public bool HasWarnings
    {
      get { return _hasWarnings; }
      private set
      {
        SetProperty(ref _hasWarnings, value, () => HasWarnings);
      }
    }

    public bool CanCancel
    {
      get { return _canCancel; }
      private set
      {
        SetProperty(ref _canCancel, value, () => CanCancel);
      }
    }

    public bool ShowStatus
    {
      get { return _showStatus; }
      set
      {
        SetProperty(ref _showStatus, value, () => ShowStatus);
      }
    }

    public int Pos
    {
      // Outside the exact ERunning state this reads 0, whatever _pos holds.
      get { return (_status != Status.ERunning) ? 0 : _pos; }
      set
      {
        int origPos = _pos;
        if (SetProperty(ref _pos, value, () => Pos))
        {
          // IsInfinite is raised only when the position moves between negative and non-negative.
          if ((origPos < 0 && value >= 0) || (origPos >= 0 && value < 0))
          {
            NotifyPropertyChanged(() => IsInfinite);
          }
        }
      }
    }

    public string Text
    {
      get 
      {
        return _text; 
      }
      set
      {
        SetProperty(ref _text, value, () => Text);
      }
    }

    /// <summary>
    /// Flag whether progress is interrupted - allows for updates to run on threads
    /// Forces button to dummy cancel callback
    /// </summary>
    public bool IsInterrupt
    {
      get { return _isInterrupt; }
      // Whatever value is assigned, a non-null OnCancel is replaced by the disabled dummy, so a
      // cancel button cannot fire twice.
      internal set
      {
        SetProperty(ref _isInterrupt, value, () => IsInterrupt);
        if (OnCancel != null)
        {
          OnCancel = _dummyCancel;
          NotifyPropertyChanged(() => OnCancel);
        }
      }
    }

    public ICommand OnCancel
    {
      get;
      private set;
    }

    public CancellationTokenSource CancellationTokenSource
    {
      get;
      set;
    }

    public string StatusText
    {
      get { return _statusText; }
      set
      {
        SetProperty(ref _statusText, value, () => StatusText);
      }
    }

    internal Status GetStatus()
    {
      return _status;
    }

    /// <summary>
    /// Shared no-op command whose can-execute always returns false, keeping a bound cancel button
    /// disabled.
    /// </summary>
    private static readonly ICommand _dummyCancel = new RelayCommand(() => { }, () => false, false, true);
    public void Start(ICommand cancelCmd = null)
    {
      OnCancel = cancelCmd ?? _dummyCancel;

      _pos = -1;
      _status = Status.ERunning;
      // Null or blank text becomes empty on the field directly; Text itself is not notified here.
      if (string.IsNullOrWhiteSpace(_text))
      {
        _text = string.Empty;
      }
      if ((_status & Status.ERunning) == Status.ERunning)
      {
        StatusText = Resources.ProgressStatusRunning;
      }
      else
      {
        StatusText = _isError ? Resources.ProgressStatusFailed : Resources.ProgressStatusCompleted;
      }
      NotifyPropertyChanged(() => OnCancel);
      NotifyPropertyChanged(() => CanCancel);
      NotifyPropertyChanged(() => IsRunning);
      NotifyPropertyChanged(() => IsPending);
      NotifyPropertyChanged(() => IsInfinite);
      NotifyPropertyChanged(() => Pos);
      
    }

    public void Start(CancellationTokenSource cancel)
    {
      CancellationTokenSource = cancel;
      // CanCancel is true only when a token source is supplied; with null, the dummy command is
      // used.
      CanCancel = CancellationTokenSource != null;
      ICommand cmd = CancellationTokenSource != null ? new RelayCommand(delegate
      {
        try
        {
          StatusText = Resources.ProgressStatusCanceling;
          Text = Resources.ProgressStatusCanceling;
          cancel.Cancel();
        }
        catch
        {
        }
        // Runs even if Cancel threw, since exceptions are swallowed; its setter swaps OnCancel for
        // the dummy.
        IsInterrupt = true;
      }, () => true, true, false) : _dummyCancel;
      Start(cmd);
    }

    public void Stop(bool asError, bool hasWarnings)
    {
      _text = null;

      // Both EPending and ERunning set means the task was running while marked waiting; that case
      // ends as ECompleted | ENeverRun, any other as plain ECompleted. Example: Start then
      // SetWaiting(true) gives ERunning | EPending, so Stop yields ECompleted | ENeverRun.
      if ( (_status & (Status.EPending | Status.ERunning)) == (Status.EPending | Status.ERunning))
        _status = Status.ECompleted | Status.ENeverRun;
      else
        _status = Status.ECompleted;
      _pos = 0;

      NotifyPropertyChanged(() => Text);
      NotifyPropertyChanged(() => IsPending);
      NotifyPropertyChanged(() => IsRunning);
      NotifyPropertyChanged(() => IsInfinite);
      NotifyPropertyChanged(() => Pos);
      _isError = asError;
      if (_hasWarnings != hasWarnings)
      {
        _hasWarnings = hasWarnings;
        NotifyPropertyChanged(() => HasWarnings);
      }
      NotifyPropertyChanged(() => IsError);

      IsInterrupt = false;

      if (OnCancel != null)
      {
        OnCancel = _dummyCancel;
        NotifyPropertyChanged(() => OnCancel);
      }
    }

    /// <summary>
    /// Only the EPending bit changes; e.g. ERunning becomes ERunning | EPending, which turns
    /// IsInfinite false, and notifications fire only on an actual change.
    /// </summary>
    internal void SetWaiting(bool b)
    {
      Status org = _status;
      if (b)
        _status |= Status.EPending;
      else
        _status = _status & ~Status.EPending;

      if (org != _status)
      {
        NotifyPropertyChanged(() => IsPending);
        NotifyPropertyChanged(() => IsInfinite);
      }
    }

    /// <summary>
    /// A handler stored by SetGPCallbackHandler wins; otherwise a new delegate is built on each
    /// call. Messages set StatusText (null if not a string), positions are unboxed as int and set
    /// Pos, end of execution calls Stop(false, false), and other event names are ignored.
    /// </summary>
    public GPToolExecuteEventHandler GetGPCallbackHandler()
    {
      return _gpCallbackHandler ?? new GPToolExecuteEventHandler(delegate(string eventName, object o)
      {
        switch (eventName)
        {
          case "OnBeginExecute":
          case "OnValidate":
            break;
          case "OnProgressMessage":
            {
              string msg = o as string;
              // want to put the status text up
              StatusText = msg;
            }
            break;
          case "OnProgressPos":
            {
              var pos = (int) o;
              Pos = pos;
            }
            break;
          case "OnEndExecute":
            Stop(false, false);
            break; 
          
        }
      });
    }
    /// <summary>
    /// Passing null restores the built-in handler.
    /// </summary>
    public void SetGPCallbackHandler(GPToolExecuteEventHandler handler)
    {
      _gpCallbackHandler = handler;
    }
    #region Private Members

    private GPToolExecuteEventHandler _gpCallbackHandler;

    #endregion

  }
  #endregion
}
