using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Core
{
  /// <summary>
  /// The base of the select-tool panes: the pane names its map tool (ToolID), holds the tree of the selected
  /// features, and hears the map's selection and active-view changes while it is open.
  /// </summary>
  internal abstract class BaseSelectToolViewModel : EmbeddableControl
  {
    private SubscriptionToken _selectionToken;
    private SubscriptionToken _activeMapToken;
    private ICommand _selectCommand;

    protected BaseSelectToolViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {
    }

    /// <summary>The id of the map tool that the pane's select command makes current.</summary>
    public string ToolID { get; protected set; }

    private TreeViewModel _treeViewModel;
    /// <summary>The tree of the selected features; the view sets it from its tree control once loaded.</summary>
    public TreeViewModel TreeViewModel
    {
      get => _treeViewModel;
      set => SetProperty(ref _treeViewModel, value, () => TreeViewModel);
    }

    private bool _hasValidSelection;
    /// <summary>Whether the map selection is one the pane's command can run on; each pane sets it from its own rules.</summary>
    public bool HasValidSelection
    {
      get => _hasValidSelection;
      set => SetProperty(ref _hasValidSelection, value, () => HasValidSelection);
    }

    public ICommand SelectCommand => _selectCommand ??= new RelayCommand(async () => await OnSelectCommandClicked(), () => true);

    public override async Task OpenAsync()
    {
      _selectionToken = MapSelectionChangedEvent.Subscribe(args => { _ = OnSelectionChanged(args); });
      _activeMapToken = ActiveMapViewChangedEvent.Subscribe(args => { _ = OnActiveMapChanged(args); });
      await base.OpenAsync();
    }

    public override Task CloseAsync()
    {
      if (_selectionToken != null)
        MapSelectionChangedEvent.Unsubscribe(_selectionToken);
      if (_activeMapToken != null)
        ActiveMapViewChangedEvent.Unsubscribe(_activeMapToken);
      _selectionToken = null;
      _activeMapToken = null;
      return base.CloseAsync();
    }

    /// <summary>Makes the pane's map tool current.</summary>
    protected virtual Task OnSelectCommandClicked() =>
      string.IsNullOrEmpty(ToolID) ? Task.CompletedTask : FrameworkApplication.SetCurrentToolAsync(ToolID);

    protected virtual Task OnSelectionChanged(MapSelectionChangedEventArgs args) => Task.CompletedTask;

    protected virtual Task OnActiveMapChanged(ActiveMapViewChangedEventArgs args) => Task.CompletedTask;
  }
}
