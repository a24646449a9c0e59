using System;
using System.Threading;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  /// <summary>
  /// Reports the progress of a queued task: its message, status and value. A progressor with a
  /// progress dialog shows the dialog while its task runs and passes each change on to it.
  /// </summary>
  public class Progressor
  {
    private static readonly AsyncLocal<Progressor> _current = new AsyncLocal<Progressor>();
    private string _message = string.Empty;
    private string _status = string.Empty;
    private uint _value;
    private uint _max = 100;

    internal Progressor(ProgressDialog dialog)
    {
      Dialog = dialog;
    }

    /// <summary>A progressor that reports nowhere.</summary>
    public static Progressor None { get; } = new Progressor(null);

    /// <summary>The progressor of the queued task that is running, or null.</summary>
    public static Progressor Current
    {
      get => _current.Value;
      internal set => _current.Value = value;
    }

    internal ProgressDialog Dialog { get; }

    public string Message
    {
      get => _message;
      set { _message = value ?? string.Empty; Dialog?.SetProgress(_message, _status, _value, _max); }
    }

    public string Status
    {
      get => _status;
      set { _status = value ?? string.Empty; Dialog?.SetProgress(_message, _status, _value, _max); }
    }

    public uint Value
    {
      get => _value;
      set { _value = Math.Min(value, _max); Dialog?.SetProgress(_message, _status, _value, _max); }
    }

    public uint Max
    {
      get => _max;
      set { _max = value; if (_value > _max) _value = _max; Dialog?.SetProgress(_message, _status, _value, _max); }
    }

    internal void Start()
    {
      Dialog?.Show();
    }

    internal void Stop()
    {
      Dialog?.Hide();
    }
  }

  /// <summary>A progressor whose task can be canceled through its token.</summary>
  public class CancelableProgressor : Progressor
  {
    private readonly CancellationTokenSource _source;

    internal CancelableProgressor(ProgressDialog dialog, CancellationTokenSource source) : base(dialog)
    {
      _source = source;
    }

    /// <summary>A cancelable progressor that shows nothing (a new one each time, so that canceling one cancels no other task).</summary>
    public static new CancelableProgressor None => new CancelableProgressor(null, new CancellationTokenSource());

    /// <summary>The token that the task checks for cancellation.</summary>
    public CancellationToken CancellationToken => _source.Token;

    /// <summary>Throws OperationCanceledException once the task has been canceled.</summary>
    public void ThrowOperationCanceledExceptionIfCanceled() => _source.Token.ThrowIfCancellationRequested();

    /// <summary>True once the task has been canceled.</summary>
    public bool IsCanceled => _source.IsCancellationRequested;

    /// <summary>Cancels the task; false when it was canceled already.</summary>
    public bool TryCancel()
    {
      if (_source.IsCancellationRequested)
        return false;
      _source.Cancel();
      return true;
    }
  }

  /// <summary>What the progressor sources share: the progressor, its message and progress; disposing it closes its progress dialog.</summary>
  public abstract class ProgressorSourceBase : IDisposable
  {
    internal ProgressorSourceBase(Progressor progressor)
    {
      Progressor = progressor;
    }

    public Progressor Progressor { get; }

    public string Message { get => Progressor.Message; set => Progressor.Message = value; }
    public string Status { get => Progressor.Status; set => Progressor.Status = value; }
    public uint Value { get => Progressor.Value; set => Progressor.Value = value; }
    public uint Max { get => Progressor.Max; set => Progressor.Max = value; }

    public void Dispose()
    {
      Progressor.Stop();
    }
  }

  /// <summary>Makes a <see cref="Progressor"/> for a queued task; disposing it closes its progress dialog.</summary>
  public class ProgressorSource : ProgressorSourceBase
  {
    public ProgressorSource() : this((ProgressDialog)null) { }

    /// <summary>A progressor that shows the message in a progress dialog while the task runs.</summary>
    public ProgressorSource(string message, bool delayedShow = false)
      : this(new ProgressDialog(message, delayedShow)) { }

    /// <summary>A progressor that reports to the given progress dialog.</summary>
    public ProgressorSource(ProgressDialog progDlg) : base(new Progressor(progDlg))
    {
      if (progDlg != null)
      {
        uint max = progDlg.Max;
        Progressor.Message = progDlg.Message;
        Progressor.Max = max;
      }
    }

    internal ProgressorSource(Progressor progressor) : base(progressor)
    {
    }

    /// <summary>The progress dialog the source reports to; null for none.</summary>
    internal ProgressDialog _progDlg => Progressor.Dialog;
  }

  /// <summary>Makes a <see cref="CancelableProgressor"/> and the token source that cancels it.</summary>
  public class CancelableProgressorSource : ProgressorSource
  {
    public CancelableProgressorSource() : this((ProgressDialog)null) { }

    /// <summary>A cancelable progressor that reports to the given progress dialog; its cancel button cancels the task.</summary>
    public CancelableProgressorSource(ProgressDialog progDlg) : this(progDlg, new CancellationTokenSource()) { }

    /// <summary>A cancelable progressor that shows the message in a progress dialog, and the cancel message once it is canceled.</summary>
    public CancelableProgressorSource(string message, string cancelMessage, bool delayedShow = false)
      : this(new ProgressDialog(message, cancelMessage, delayedShow)) { }

    /// <summary>A cancelable progressor whose progress dialog counts up to max (0: no count).</summary>
    public CancelableProgressorSource(string message, string cancelMessage, uint max, bool delayedShow)
      : this(new ProgressDialog(message, cancelMessage, max, delayedShow)) { }

    /// <summary>A cancelable progressor that calls the action when it is canceled.</summary>
    public CancelableProgressorSource(Action<CancelableProgressor> onCanceled) : this((ProgressDialog)null)
    {
      if (onCanceled != null)
        CancellationTokenSource.Token.Register(() => onCanceled((CancelableProgressor)Progressor));
    }

    /// <summary>A cancelable progressor that reports where the given source reports.</summary>
    public CancelableProgressorSource(ProgressorSource source) : this(source?.Progressor.Dialog) { }

    private CancelableProgressorSource(ProgressDialog progDlg, CancellationTokenSource source)
      : base(new CancelableProgressor(progDlg, source))
    {
      CancellationTokenSource = source;
      if (progDlg != null)
      {
        uint max = progDlg.Max;
        Progressor.Message = progDlg.Message;
        Progressor.Max = max;
        progDlg.CancelRequested += (s, e) => source.Cancel();
      }
    }

    public CancellationTokenSource CancellationTokenSource { get; }

    /// <summary>True once the task has been canceled.</summary>
    public bool IsCancellationRequested => CancellationTokenSource.IsCancellationRequested;

    public new CancelableProgressor Progressor => (CancelableProgressor)base.Progressor;
  }

  /// <summary>
  /// The progress dialog of a queued task: its message, the text shown while it cancels, and the
  /// current progress. Show and Hide open and close it; a view binds to it.
  /// </summary>
  public partial class ProgressDialog : PropertyChangedBase, IProgressDialog, IDisposable
  {
    private bool _isShown;
    private string _status = string.Empty;
    private uint _value;
    private uint _max;
    private bool _isCanceling;

    public ProgressDialog(string message) : this(message, string.Empty, 100, false) { }

    public ProgressDialog(string message, bool delayedShow) : this(message, string.Empty, 100, delayedShow) { }

    public ProgressDialog(string message, string cancelMessage, bool delayedShow) : this(message, cancelMessage, 100, delayedShow) { }

    /// <summary>A dialog without a cancel message: whatever showCancelButton says, it shows no cancel button.</summary>
    public ProgressDialog(string message, uint max = 100, bool showCancelButton = false) : this(message, string.Empty, max, false) { }

    public ProgressDialog(string message, string cancelMessage, uint max, bool delayedShow)
    {
      Message = message ?? string.Empty;
      CancelMessage = cancelMessage ?? string.Empty;
      _max = max;
      DelayedShow = delayedShow;
    }

    public string Message { get; private set; }

    public string CancelMessage { get; }

    /// <summary>When true the dialog appears only if the task takes a while.</summary>
    public bool DelayedShow { get; }

    /// <summary>True when there is a cancel message to show, i.e. the task can be canceled.</summary>
    public bool IsCancelable => !string.IsNullOrEmpty(CancelMessage);

    public bool IsShown { get => _isShown; private set => SetProperty(ref _isShown, value); }

    public string Status { get => _status; private set => SetProperty(ref _status, value); }

    public uint Value { get => _value; private set => SetProperty(ref _value, value); }

    public uint Max { get => _max; private set => SetProperty(ref _max, value); }

    /// <summary>True once cancel was pressed; the dialog then shows the cancel message.</summary>
    public bool IsCanceling { get => _isCanceling; private set => SetProperty(ref _isCanceling, value); }

    internal event EventHandler CancelRequested;

    public void Show()
    {
      IsCanceling = false;
      IsShown = true;
    }

    public void Hide()
    {
      IsShown = false;
    }

    /// <summary>Opens the dialog showing the message.</summary>
    public void ShowDialog(string message)
    {
      SetProgress(message ?? string.Empty, Status, Value, Max);
      Show();
    }

    /// <summary>True once the user pressed cancel.</summary>
    public bool HasUserCancelled => IsCanceling;

    /// <summary>Called by the dialog's cancel button.</summary>
    internal void RequestCancel()
    {
      if (!IsCancelable || IsCanceling)
        return;
      IsCanceling = true;
      CancelRequested?.Invoke(this, EventArgs.Empty);
    }

    internal void SetProgress(string message, string status, uint value, uint max)
    {
      if (Message != message)
      {
        Message = message;
        NotifyPropertyChanged(nameof(Message));
      }
      Status = status;
      Max = max;
      Value = value;
    }

    public void Dispose()
    {
      Hide();
    }
  }
}
