using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>The subtypes view of a table: one column of field defaults and domains per subtype.</summary>
  internal class SubtypesPaneViewModel : ViewModelBase
  {
    private readonly Func<TableDefinition> _getDefinition;
    private bool _loaded;

    /// <param name="getDefinition">Reads the table's definition (through the engine) when the pane is loaded.</param>
    public SubtypesPaneViewModel(Func<TableDefinition> getDefinition) => _getDefinition = getDefinition;

    public ObservableCollection<SubtypeViewModel> Subtypes { get; } = new ObservableCollection<SubtypeViewModel>();

    public string SubtypeField { get; private set; }

    /// <summary>The view's subtypes list has loaded: the subtypes are read once.</summary>
    public void OnPaneLoaded()
    {
      if (_loaded)
        return;
      _loaded = true;
      var definition = _getDefinition?.Invoke();
      if (definition == null)
        return;
      SubtypeField = definition.GetSubtypeField();
      foreach (var subtype in definition.GetSubtypes())
        Subtypes.Add(new SubtypeViewModel(definition, subtype));
    }
  }
}
