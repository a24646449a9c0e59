using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// The base of the maritime select-tool controls: the control names its map tool (ToolID), starts it with its
  /// select command, lets the user choose the selection tool, and shows whether the tool selects now.
  /// </summary>
  internal abstract class BaseSelectToolViewModel : EmbeddableControl
  {
    private bool _isSelectToolActive;
    private ICommand _selectCommand;
    private ICommand _changeSelectionCommand;

    protected BaseSelectToolViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {
    }

    /// <summary>The id of the map tool that the select command makes current.</summary>
    public string ToolID { get; protected set; }

    /// <summary>Whether the tool is selecting (rather than doing its own work); the tool sets it as its mode changes.</summary>
    public bool IsSelectToolActive
    {
      get => _isSelectToolActive;
      set => SetProperty(ref _isSelectToolActive, value, () => IsSelectToolActive);
    }

    public ICommand SelectCommand => _selectCommand ??= new RelayCommand(async () => await OnSelectCommandClicked(), () => true);

    /// <summary>Chooses the selection tool whose id is the command's parameter (the control's own tool without one).</summary>
    public ICommand ChangeSelectionCommand => _changeSelectionCommand ??= new RelayCommand(toolId => OnChooseSelectionTool(toolId as string), _ => true);

    /// <summary>Makes the control's map tool current.</summary>
    protected virtual Task OnSelectCommandClicked() =>
      string.IsNullOrEmpty(ToolID) ? Task.CompletedTask : FrameworkApplication.SetCurrentToolAsync(ToolID);

    /// <summary>
    /// Makes the chosen selection tool current, else the control's own tool; true when a tool was set.
    /// </summary>
    protected virtual bool OnChooseSelectionTool(string selectionToolId)
    {
      string id = string.IsNullOrEmpty(selectionToolId) ? ToolID : selectionToolId;
      if (string.IsNullOrEmpty(id))
        return false;
      _ = FrameworkApplication.SetCurrentToolAsync(id);
      return true;
    }
  }
}
