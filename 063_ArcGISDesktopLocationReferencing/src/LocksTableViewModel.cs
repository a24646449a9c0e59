using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The locks table's view model: the locks the engine reports for the chosen network's LRS, the
  /// rows selected in the grid, and whether the network names its routes (the view shows the route
  /// or line name column only then).
  /// </summary>
  internal class LocksTableViewModel : PropertyChangedBase
  {
    private IList _selectedLocks = new List<LRSLockModel>();
    private LrsLayerInfo _selectedNetworkLayer;

    public LocksTableViewModel()
    {
      var extension = Internal.LocationReferencing.LocationReferencingModule.LocationReferencing?.LRExtension;
      _selectedNetworkLayer = extension?.SelectedNetwork
        ?? extension?.ActiveMapLrsLayerInfos.FirstOrDefault(info => info.Network != null);
      _ = RefreshLocksAsync();
    }

    public ObservableCollection<LRSLockModel> Locks { get; } = new ObservableCollection<LRSLockModel>();

    public IList SelectedLocks
    {
      get => _selectedLocks;
      set => SetProperty(ref _selectedLocks, value, () => SelectedLocks);
    }

    public LrsLayerInfo SelectedNetworkLayer
    {
      get => _selectedNetworkLayer;
      set => SetProperty(ref _selectedNetworkLayer, value, () => SelectedNetworkLayer);
    }

    internal bool IsRouteNamePresentInSelectedNetwork()
    {
      return !string.IsNullOrEmpty(SelectedNetworkLayer?.Network?.RouteNameFieldName);
    }

    /// <summary>Reloads the locks of the chosen network's LRS; the selection is emptied.</summary>
    internal async Task RefreshLocksAsync()
    {
      Locks.Clear();
      SelectedLocks = new List<LRSLockModel>();
      if (SelectedNetworkLayer == null)
        return;

      var infos = await ServiceMethods.QueryLocksAsync(SelectedNetworkLayer.LayerId);
      foreach (var info in infos)
        Locks.Add(new LRSLockModel(info));
    }
  }
}
