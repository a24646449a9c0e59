using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>The subtypes view of a table: one column of field defaults and domains per subtype.</summary>
  internal class SubtypesPaneViewModel : Pane
  {
    internal const string PaneID = "esri_mapping_SubtypesPaneViewModel";

    private SubtypeViewModel _selectedSubtype;

    public ObservableCollection<SubtypeViewModel> Subtypes { get; } = new ObservableCollection<SubtypeViewModel>();

    public string SubtypeField { get; private set; }

    public SubtypeViewModel SelectedSubtype
    {
      get => _selectedSubtype;
      set => SetProperty(ref _selectedSubtype, value, () => SelectedSubtype);
    }

    /// <summary>Reads the subtypes of the data connection's table, with their field defaults and domains, from its definition.</summary>
    internal async Task LoadAsync(CIMDataConnection dataConnection)
    {
      (string subtypeField, List<SubtypeViewModel> subtypes) = await QueuedTask.Run(() =>
      {
        using (var table = MapMember.OpenDatasetOfDataConnection<ArcGIS.Core.Data.Table>(dataConnection))
        {
          if (table == null)
            return ((string)null, new List<SubtypeViewModel>());
          var definition = table.GetDefinition();
          return (definition.GetSubtypeField(), definition.GetSubtypes().Select(s => new SubtypeViewModel(definition, s)).ToList());
        }
      });
      Load(subtypeField, subtypes);
    }

    internal void Load(string subtypeField, IEnumerable<SubtypeViewModel> subtypes)
    {
      SubtypeField = subtypeField;
      Subtypes.Clear();
      foreach (var subtype in subtypes)
        Subtypes.Add(subtype);
    }

    /// <summary>The view's subtypes list has loaded: the first subtype is selected when none is.</summary>
    public void OnPaneLoaded()
    {
      if (SelectedSubtype == null)
        SelectedSubtype = Subtypes.FirstOrDefault();
    }
  }
}
