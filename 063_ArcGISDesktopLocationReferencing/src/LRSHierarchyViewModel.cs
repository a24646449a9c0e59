using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The LRS hierarchy dock pane's view model: the LRS of the active map and its layers, by their
  /// role (networks, events, centerlines, ...). The dock pane shows the LRS's name in its caption.
  /// </summary>
  internal class LRSHierarchyViewModel : PropertyChangedBase, IDisposable
  {
    private string _lrsGDBDisplayName;

    public string LrsGDBDisplayName
    {
      get => _lrsGDBDisplayName;
      set => SetProperty(ref _lrsGDBDisplayName, value, () => LrsGDBDisplayName);
    }

    /// <summary>The LRS's layers, ordered by their role.</summary>
    public ObservableCollection<string> Items { get; } = new ObservableCollection<string>();

    /// <summary>Fills the hierarchy from the LRS layers the extension holds for the active map.</summary>
    internal Task ShowAsync()
    {
      var lrsLayers = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos
        .Where(info => info.Lrs != null).OrderBy(info => info.LrsEntityType).ToList();
      Items.Clear();
      foreach (var info in lrsLayers)
        Items.Add(info.LrsEntityType + ": " + info.FeatureClassName);
      LrsGDBDisplayName = lrsLayers.FirstOrDefault()?.Lrs.Name;
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      Items.Clear();
    }
  }
}
