using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The part's state for the active map, shared by its tools and views: the LRS layer rows of the
  /// map, the network chosen for editing (a change is announced, the measure tools follow it), the
  /// routes chosen in the route edit views, the measure points picked on the map and the time the
  /// edit operation applies at.
  /// </summary>
  internal class LocationReferencingExtension : PropertyChangedBase, IDisposable
  {
    private LrsLayerInfo _selectedNetwork;

    internal List<LrsLayerInfo> ActiveMapLrsLayerInfos { get; set; } = new List<LrsLayerInfo>();

    internal LrsLayerInfo SelectedNetwork
    {
      get => _selectedNetwork;
      set => SetProperty(ref _selectedNetwork, value, () => SelectedNetwork);
    }

    internal string SelectedRouteId { get; set; }
    internal string SelectedRouteName { get; set; }
    internal DateTime? SelectedRouteStartDate { get; set; }
    internal string SelectedToRouteId { get; set; }
    internal string SelectedToRouteName { get; set; }
    internal string SelectedTargetRouteId { get; set; }
    internal string SelectedTargetRouteName { get; set; }

    internal MapPoint FromMeasurePoint { get; set; }
    internal MapPoint ToMeasurePoint { get; set; }
    internal MapPoint ToClickedMapPoint { get; set; }
    internal double ToMeasure { get; set; }

    internal DateTime? OperationTime { get; set; }

    /// <summary>The object ids of the centerlines chosen on the active map for a route edit.</summary>
    internal List<long> ActiveMapChosenCenterlines { get; } = new List<long>();

    /// <summary>
    /// Caches the LRS layer rows of the map from the engine (none when no map is active or no
    /// engine service is registered).
    /// </summary>
    internal void CacheLrsLayers(int mapId)
    {
      var service = ServiceManager.Find<ServiceContracts.ILocationReferencingService>();
      object[,] rows = mapId >= 0 && service != null ? service.GetLrsLayerInfos(MapUtilities.CurrentProjectId, mapId) : null;
      ActiveMapLrsLayerInfos = LrsLayerInfo.FromRows(rows);
    }

    public void Dispose()
    {
      ActiveMapLrsLayerInfos = new List<LrsLayerInfo>();
      SelectedNetwork = null;
      SelectedRouteId = SelectedRouteName = SelectedToRouteId = SelectedToRouteName = SelectedTargetRouteId = SelectedTargetRouteName = null;
      SelectedRouteStartDate = OperationTime = null;
      FromMeasurePoint = ToMeasurePoint = ToClickedMapPoint = null;
      ActiveMapChosenCenterlines.Clear();
    }
  }
}
