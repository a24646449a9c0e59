using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The dialog of a hot-select tool (split, cut): the button that makes its tool current, the texts
  /// for working with or without a selection, whether the map has a selection, and the error of the
  /// tool's last operation (heard through HotSelectOperationEvent).
  /// </summary>
  internal abstract class HotSelectViewModel : HostDialog
  {
    /// <summary>The state of the dialog's message.</summary>
    internal enum EnumError
    {
      eOk,
      eOperationFailed
    }

    private readonly SubscriptionToken _operationToken;
    private readonly SubscriptionToken _selectionToken;
    private Task _queue = Task.CompletedTask;
    private bool _hasSelection;
    private EnumError _errorType = EnumError.eOk;
    private string _errorMessage;

    protected HotSelectViewModel(Map map = null)
    {
      Map = map ?? EditingModule.TheMap;
      _hasSelection = (Map?.SelectionCount ?? 0) > 0;
      _operationToken = HotSelectOperationEvent.Subscribe(OnOperation);
      _selectionToken = MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
      ActivateToolCommand = new RelayCommand(() => EditingModule.SetCurrentToolAsync(ToolID), () => true);
    }

    /// <summary>The map the dialog works on.</summary>
    public Map Map { get; }

    /// <summary>Makes the dialog's tool the current tool.</summary>
    public ICommand ActivateToolCommand { get; }

    /// <summary>The command that opens the dialog again.</summary>
    protected abstract string ReopenCommandID { get; }

    /// <summary>The id of the dialog's tool.</summary>
    protected abstract string ToolID { get; }

    /// <summary>The dialog's tool, once it was made.</summary>
    internal abstract SketchTool HotSelectTool { get; }

    public abstract string HotSelectButtonToolTip { get; }

    public abstract string ToolButtonToolTip { get; }

    public abstract ImageSource ToolButtonIcon { get; }

    public abstract string CommandLinkText { get; }

    public abstract string NoSelectionText { get; }

    public abstract string NoSelectionToolTip { get; }

    public abstract string SelectionText { get; }

    public abstract string ChangeSelectionToolTip { get; }

    public abstract string ControlName { get; }

    public override string GetControlName() => ControlName;

    /// <summary>Whether the tool can work without a selection.</summary>
    public virtual bool AllowOperationWithoutSelection => false;

    /// <summary>Whether the tool works without a selection.</summary>
    public virtual bool OperateWithoutSelection { get; set; }

    public virtual string OperationWithoutSelectionText => null;

    /// <summary>Whether the sketch tool is shown.</summary>
    public virtual bool ShowSketchTool => HasSelection;

    /// <summary>Whether the tool shows the vertices of the features it works on (the view then need not).</summary>
    public bool ToolShowsVertices { get; protected set; } = true;

    /// <summary>Whether the map has a selection.</summary>
    public bool HasSelection
    {
      get => _hasSelection;
      private set
      {
        if (SetProperty(ref _hasSelection, value))
        {
          NotifyPropertyChanged(nameof(ShowSketchTool));
          NotifyPropertyChanged(nameof(SelectionText));
        }
      }
    }

    public EnumError ErrorType => _errorType;

    /// <summary>The message of the last failed operation; null while there is none.</summary>
    public string ErrorMessage => _errorMessage;

    public bool HasError => _errorType != EnumError.eOk;

    /// <summary>Sets the dialog's message.</summary>
    protected void SetError(EnumError errorType, string message)
    {
      _errorType = errorType;
      _errorMessage = message;
      NotifyPropertyChanged(nameof(ErrorType));
      NotifyPropertyChanged(nameof(ErrorMessage));
      NotifyPropertyChanged(nameof(HasError));
    }

    /// <summary>Tells the view that the tool works with or without a selection now.</summary>
    protected void FireOperateWithoutSelectionChanged()
    {
      NotifyPropertyChanged(nameof(OperateWithoutSelection));
      NotifyPropertyChanged(nameof(ShowSketchTool));
      NotifyPropertyChanged(nameof(SelectionText));
    }

    /// <summary>Keeps the task in the dialog's queue: shutting down waits for the queued tasks; a fault is handled.</summary>
    protected void Queue(Task task)
    {
      if (task == null)
        return;
      var previous = _queue;
      _queue = Task.WhenAll(previous, task);
      EditUtil.NonAwaitCall(task);
    }

    private void OnOperation(HotSelectOperationEventArgs args)
    {
      if (args.OperationEvent == ToolOperationEvent.OperationFailed)
        SetError(EnumError.eOperationFailed, args.Message);
      else
        SetError(EnumError.eOk, null);
    }

    private void OnSelectionChanged(MapSelectionChangedEventArgs args)
    {
      if (args.Map == Map)
        HasSelection = (args.Selection?.Count ?? 0) > 0;
    }

    public override async Task ShutDown()
    {
      HotSelectOperationEvent.Unsubscribe(_operationToken);
      MapSelectionChangedEvent.Unsubscribe(_selectionToken);
      try
      {
        await _queue;
      }
      catch (System.Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }
    }
  }
}
