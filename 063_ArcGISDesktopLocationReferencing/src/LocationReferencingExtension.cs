using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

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

    public void Dispose()
    {
      ActiveMapLrsLayerInfos = new List<LrsLayerInfo>();
      SelectedNetwork = null;
      SelectedRouteId = SelectedRouteName = SelectedToRouteId = SelectedToRouteName = SelectedTargetRouteId = SelectedTargetRouteName = null;
      SelectedRouteStartDate = OperationTime = null;
      FromMeasurePoint = ToMeasurePoint = ToClickedMapPoint = null;
    }
  }
}
