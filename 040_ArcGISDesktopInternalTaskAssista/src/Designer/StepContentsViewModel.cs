using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// The designer's step contents panel: the layers of the step's map as rows with the six settings
  /// the step gives them, read from and written back to the step's active map contents.
  /// </summary>
  internal class StepContentsViewModel : BaseDesignerItemViewModel
  {
    /// <summary>The rows the user has selected in the panel.</summary>
    internal class Selection
    {
      public ObservableCollection<MapMemberItemViewModel> SelectedItems { get; } = new ObservableCollection<MapMemberItemViewModel>();
    }

    private bool _isBusy;

    public TaskAssistantStep Step
    {
      get { return Item as TaskAssistantStep; }
    }

    /// <summary>The key in the task's symbols of the map whose layers the rows are.</summary>
    public string MapName { get; set; }

    public ObservableCollection<MapMemberItemViewModel> MapMembers { get; } = new ObservableCollection<MapMemberItemViewModel>();

    public Selection ItemSelection { get; } = new Selection();

    public bool IsBusy
    {
      get { return _isBusy; }
      set { SetProperty(ref _isBusy, value, () => IsBusy); }
    }

    protected override void OnItemSet()
    {
      NotifyPropertyChanged("Step");
      if (Step == null)
        return;
      Map map = TaskUtil.GetActiveMapFromStep(Step);
      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      if (map != null && symbols != null)
      {
        MapName = KeyOf(symbols, map.URI);
        foreach (Layer layer in map.GetLayersAsFlattenedList())
        {
          string key = KeyOf(symbols, layer.URI);
          if (key != null)
            MapMembers.Add(new MapMemberItemViewModel(key, layer.Name, layer is FeatureLayer));
        }
      }
      PopulateUIFromMapContents(Step.GetActiveMapContents);
    }

    protected override void OnItemCleanup()
    {
      ItemSelection.SelectedItems.Clear();
      MapMembers.Clear();
    }

    private static string KeyOf(Dictionary<string, TaskAssistantParameter> symbols, string uri)
    {
      return symbols.FirstOrDefault(kv => kv.Value.Path == uri).Key;
    }

    /// <summary>
    /// The rows as the step's contents for its map, the map marked active: the rows with the same
    /// settings share one layer settings entry.
    /// </summary>
    internal TaskAssistantMapContents PopulateMapContentsFromUI()
    {
      TaskAssistantMapContents contents = new TaskAssistantMapContents();
      TaskAssistantMap map = new TaskAssistantMap(MapName ?? "", true);
      foreach (var group in MapMembers.GroupBy(m => new { m.IsMapMemberVisible, m.IsMapMemberSelectable, m.IsMapMemberEditable, m.IsMapMemberSnappable, m.IsMapMemberHighlighted, m.IsMapMemberLabelled }))
      {
        var s = group.Key;
        map.Layers.Add(new TaskAssistantLayerSettings(group.Select(m => m.Key), s.IsMapMemberVisible, s.IsMapMemberSelectable, s.IsMapMemberEditable,
                                                      s.IsMapMemberSnappable, s.IsMapMemberHighlighted, s.IsMapMemberLabelled));
      }
      contents.Maps.Add(map);
      return contents;
    }

    /// <summary>Gives each row the settings the contents hold for its layer; a layer the contents do not name keeps its settings.</summary>
    internal void PopulateUIFromMapContents(TaskAssistantMapContents contents)
    {
      if (contents == null)
        return;
      foreach (TaskAssistantLayerSettings settings in contents.Maps.SelectMany(m => m.Layers))
        foreach (MapMemberItemViewModel item in MapMembers.Where(m => settings.MapMembers.Contains(m.Key)))
          item.AssignSettings(settings.Visible, settings.Selectable, settings.Editable, settings.Snappable, settings.Selected, settings.Labelled);
    }
  }
}
