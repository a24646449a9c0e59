using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The Maplex key number groups dialog: it edits copies of the key number groups of the general placement
  /// properties it is given, and on OK hands a copy of those properties with the edited groups to the save
  /// action. Its window is MaplexKeyNumberGroupView.
  /// </summary>
  internal class MaplexKeyNumberGroupViewModel : ViewModelBase
  {
    private readonly CIMMaplexGeneralPlacementProperties _generalPlacementProperties;
    private readonly Func<CIMMaplexGeneralPlacementProperties, Task> _save;

    public MaplexKeyNumberGroupViewModel(CIMMaplexGeneralPlacementProperties generalPlacementProperties,
      Func<CIMMaplexGeneralPlacementProperties, Task> save)
    {
      _generalPlacementProperties = generalPlacementProperties;
      _save = save;
    }

    /// <summary>Takes copies of the key number groups to edit.</summary>
    public void Initialize()
    {
      KeyNumberGroups.Clear();
      foreach (var group in _generalPlacementProperties?.KeyNumberGroups ?? new CIMMaplexKeyNumberGroup[0])
        KeyNumberGroups.Add(group.Clone());
    }

    public string Title => MaplexKeyNumberGroupViewRes.KeyNumberGroupTitle;

    public ObservableCollection<CIMMaplexKeyNumberGroup> KeyNumberGroups { get; } = new ObservableCollection<CIMMaplexKeyNumberGroup>();

    /// <summary>Hands the general placement properties with the edited key number groups to the save action.</summary>
    internal Task ApplyAsync()
    {
      var result = _generalPlacementProperties.Clone();
      result.KeyNumberGroups = KeyNumberGroups.ToArray();
      return _save?.Invoke(result) ?? Task.CompletedTask;
    }
  }
}
