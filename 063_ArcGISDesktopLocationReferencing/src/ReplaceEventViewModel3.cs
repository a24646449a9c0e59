using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The event replacement's last screen: the event layers of the span's network, of which the
  /// checked ones have their events along the span retired and replaced by the engine.
  /// </summary>
  internal class ReplaceEventViewModel3 : BaseRouteEditViewModel, IDisposable
  {
    internal ReplaceEventView3 ReplaceEventView3 { get; set; }

    public EventModel EventModel { get; set; }

    /// <summary>The network layer's feature class (the second screen hands it on).</summary>
    public FeatureClass NetworkFeatureClass { get; set; }

    public ObservableCollection<EventAttributes> AvailableEvents { get; } = new ObservableCollection<EventAttributes>();

    private static LocationReferencingExtension LRExtension => Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;

    /// <summary>Lists the map's event layers of the event model's network.</summary>
    public override void Init()
    {
      Parent.RunButtonName = EditRouteViewRes.Run;
      var networkLayer = LRExtension.ActiveMapLrsLayerInfos.Safe().FirstOrDefault(info => info.LayerId == EventModel.NetworkLayerId);
      SelectedNetworkLayer = networkLayer;
      AvailableEvents.Clear();
      foreach (var eventLayer in LRExtension.ActiveMapLrsLayerInfos.Safe().Where(info => info.LrsEntityType == LrsEntityType.eventTable &&
                 (networkLayer?.Network == null || info.Network == null || info.Network.NetworkId == networkLayer.Network.NetworkId)))
      {
        string name = MapUtilities.ActiveMap?.GetLayer(eventLayer.LayerId)?.Name ?? eventLayer.FeatureClassName;
        AvailableEvents.Add(new EventAttributes(eventLayer, name) { IsChecked = eventLayer.AllowEditing });
      }
    }

    public override bool ValidateRunnable() => EventModel?.FromMeasure != null && EventModel.ToMeasure != null && AvailableEvents.Any(e => e.IsChecked);

    /// <summary>Retires and replaces the checked layers' events along the span, in effect from the event's date (else today).</summary>
    public override async Task<bool> ExecuteAsync()
    {
      var layerIds = AvailableEvents.Where(e => e.IsChecked && e.IsEnabled).Select(e => e.EventLayer.LayerId).ToArray();
      if (layerIds.Length == 0 || !EventModel.FromMeasure.HasValue || !EventModel.ToMeasure.HasValue)
        return false;

      var attributes = layerIds.Select(id => new FieldValues()).ToArray();
      string toRouteId = string.IsNullOrEmpty(LRExtension.SelectedToRouteId) ? EventModel.RouteId : LRExtension.SelectedToRouteId;
      try
      {
        return await ServiceMethods.RetireAndReplaceEventsAsync(layerIds, layerIds, attributes, attributes, EventModel.FromMeasure.Value, EventModel.ToMeasure.Value,
          EventModel.FromDate ?? DateTime.Today, default(DateTime), EventModel.RouteId, toRouteId, null);
      }
      catch (Exception e)
      {
        Logger.Error(e);
        SetValidationMessage(e.Message, ValidationMessageType.Error);
        return false;
      }
    }

    public void Dispose()
    {
      AvailableEvents.Clear();
    }
  }
}
