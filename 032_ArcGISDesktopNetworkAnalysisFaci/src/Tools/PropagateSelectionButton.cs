/*
 * Propagates the current selection through the module when clicked, and shows any exception in an
 * error box. At construction it captures the active map view, its map, the active utility network
 * layer and that layer's URI. It also subscribes to the table of contents' selected-layers and
 * selected-maps collections. A change in selected layers re-reads the active utility network
 * layer, and a change in selected maps re-reads the active view and map. Dispose detaches both
 * handlers, and the finalizer calls it if it has not run.
 */
using System;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class PropagateSelectionButton : Button
  {
    protected MapViewInternal mapView;
    protected Map map;
    protected string buttonID;
    protected UtilityNetworkLayer utilityNetworkLayer;
    protected string facilityNetworkLayerPath; //URI

    private bool _disposed = false;
    private System.Collections.Specialized.INotifyCollectionChanged _selectedLayers;
    private System.Collections.Specialized.INotifyCollectionChanged _selectedMaps;

    public PropagateSelectionButton()
    {
      mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      map = NAFacilityUtil.GetMap(mapView);
      utilityNetworkLayer = NetworkAnalysisFacilityModule.GetActiveUtilityNetworkLayer();
      // The layer URI is read only here; SelectedLayersChanged later replaces the layer but not
      // this path.
      facilityNetworkLayerPath = ((MapMember)utilityNetworkLayer).URI;

      // The selected layers and maps are cast to INotifyCollectionChanged just to subscribe; the
      // references are kept so Dispose can detach from the same objects.
      _selectedLayers = (System.Collections.Specialized.INotifyCollectionChanged)NetworkAnalysisFacilityModule.MappingInternal.ActiveTOC.SelectedLayers;
      _selectedLayers.CollectionChanged +=
        SelectedLayersChanged;
      _selectedMaps = (System.Collections.Specialized.INotifyCollectionChanged)NetworkAnalysisFacilityModule.MappingInternal.ActiveTOC.SelectedMaps;
      _selectedMaps.CollectionChanged +=
        SelectedMapsChanged;
    }

    /// <summary>
    /// Dispose sets the flag and detaches the event handlers from the table of contents.
    /// </summary>
    ~PropagateSelectionButton()
    {
      if (!_disposed)
        Dispose();
    }

    /// <summary>
    /// Can be called more than once, since taking away a handler that is no longer attached has no
    /// effect.
    /// </summary>
    public void Dispose()
    {
      if (_selectedLayers != null)
        _selectedLayers.CollectionChanged -= SelectedLayersChanged;
      if (_selectedMaps != null)
        _selectedMaps.CollectionChanged -= SelectedMapsChanged;
      _disposed = true;
    }
    protected override void OnClick()
    {
      try
      {
        base.OnClick();
        // Propagation goes through the module with a null argument; this class's own map and layer
        // fields are not passed.
        NetworkAnalysisFacilityModule.PropagateSelection(null);
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message,Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void SelectedLayersChanged(
      object sender,
      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      utilityNetworkLayer = NetworkAnalysisFacilityModule.GetActiveUtilityNetworkLayer();
    }

    private void SelectedMapsChanged(
      object sender,
      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      map = NAFacilityUtil.GetMap(mapView);
    }
  }
}
