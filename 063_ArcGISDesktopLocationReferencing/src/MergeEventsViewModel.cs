using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Merges the events selected on an event layer into one: the first of them keeps its row (its
  /// attributes), the others go; the merged event is in force from the start date on.
  /// </summary>
  internal class MergeEventsViewModel : BaseRouteEditViewModel
  {
    private ObservableCollection<LrsLayerInfo> _eventLayers = new ObservableCollection<LrsLayerInfo>();
    private LrsLayerInfo _selectedEventLayer;
    private long _firstSelectedFeatureOID = -1;

    /// <summary>The event's dates as the view sets them.</summary>
    public EventModel EventModel { get; set; }

    /// <summary>The editable event layers of the active map.</summary>
    public ObservableCollection<LrsLayerInfo> EventLayers
    {
      get => _eventLayers;
      set => SetProperty(ref _eventLayers, value, () => EventLayers);
    }

    public LrsLayerInfo SelectedEventLayer
    {
      get => _selectedEventLayer;
      set
      {
        if (SetProperty(ref _selectedEventLayer, value, () => SelectedEventLayer))
          _ = LoadSelectedEventsAsync();
      }
    }

    /// <summary>The selected events, one row each.</summary>
    public ObservableCollection<MergeEventViewModel> SelectedEvents { get; } = new ObservableCollection<MergeEventViewModel>();

    /// <summary>The event whose row the merge keeps (-1 when none is selected).</summary>
    public long FirstSelectedFeatureOID
    {
      get => _firstSelectedFeatureOID;
      private set
      {
        if (SetProperty(ref _firstSelectedFeatureOID, value, () => FirstSelectedFeatureOID))
        {
          foreach (var row in SelectedEvents)
            row.UpdateStatus();
        }
      }
    }

    public override void Init()
    {
      var extension = LocationReferencingModule.LocationReferencing.LRExtension;
      RouteEditNetworks.Fill(this, extension);
      EventLayers = new ObservableCollection<LrsLayerInfo>(extension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.eventTable && info.AllowEditing));
      SelectedEventLayer = EventLayers.FirstOrDefault();
    }

    /// <summary>Lists the events selected on the chosen event layer.</summary>
    private async Task LoadSelectedEventsAsync()
    {
      int layerId = SelectedEventLayer?.LayerId ?? -1;
      var oids = layerId < 0 ? new long[0] : await QueuedTask.Run(() =>
        (ExtendsLayer.GetLayer(MapUtilities.ActiveMap, layerId) as BasicFeatureLayer)?.GetSelection()?.GetObjectIDs().ToArray() ?? new long[0]);

      SelectedEvents.Clear();
      foreach (long oid in oids)
        SelectedEvents.Add(new MergeEventViewModel(this, oid, oid.ToString(), false));
      FirstSelectedFeatureOID = oids.Length > 0 ? oids[0] : -1;
    }

    /// <summary>Takes the event out of the merge; where it was the one to keep, the next one is kept.</summary>
    public void UnselectFeature(long oid)
    {
      var row = SelectedEvents.FirstOrDefault(item => item.OID == oid);
      if (row == null)
        return;

      SelectedEvents.Remove(row);
      if (FirstSelectedFeatureOID == oid)
        FirstSelectedFeatureOID = SelectedEvents.Count > 0 ? SelectedEvents[0].OID : -1;
    }

    public override bool ValidateRunnable()
    {
      if (SelectedEventLayer == null || EventModel?.FromDate == null)
        return false;

      if (SelectedEvents.Count < 2)
      {
        SetValidationMessageIfNotSet(MergeEventsViewRes.SelectAtLeastTwoEventsToMerge, ValidationMessageType.Warning);
        return false;
      }

      return true;
    }

    public override async Task<bool> ExecuteAsync()
    {
      var merged = await ServiceMethods.MergeEventsAsync(SelectedEventLayer.LayerId, SelectedEvents.Select(row => row.OID).ToArray(),
        FirstSelectedFeatureOID, EventModel.FromDate.Value, DateTime.MinValue, null);
      return RouteEditNetworks.Report(this, merged != null && merged.Length > 0);
    }
  }
}
