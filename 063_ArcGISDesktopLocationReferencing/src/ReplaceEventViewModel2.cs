using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The event replacement's second screen: on the chosen network, where the replaced span starts
  /// (the from method) and ends (the to method), each given by the method chosen on the first screen.
  /// Its run checks both methods, keeps the span in the event model and opens the last screen.
  /// </summary>
  internal class ReplaceEventViewModel2 : BaseRouteEditViewModel, IDisposable
  {
    private string _lineName;

    internal ReplaceEventView2 ReplaceEventView2 { get; set; }

    public EventModel EventModel { get; set; }

    public BaseMethodViewModel FromMethodViewModel { get; set; }

    public BaseMethodViewModel ToMethodViewModel { get; set; }

    /// <summary>The line of the span on a line network (entered on Tab or Return).</summary>
    public string LineName
    {
      get => _lineName;
      set => SetProperty(ref _lineName, value, () => LineName);
    }

    private static LocationReferencingExtension LRExtension => Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;

    public void ShowMethodView(UserControl view) => ReplaceEventView2.ActiveMethodView.Content = view;

    public void ShowToMethodView(UserControl view) => ReplaceEventView2.ActiveToMethodView.Content = view;

    /// <summary>The network is the extension's chosen one (else the map's first); both methods are set up on it.</summary>
    public override void Init()
    {
      Parent.RunButtonName = EditRouteViewRes.Next;
      NetworkLayers = new System.Collections.ObjectModel.ObservableCollection<LrsLayerInfo>(
        LRExtension.ActiveMapLrsLayerInfos.Safe().Where(info => info.LrsEntityType == LrsEntityType.network && info.Network != null));
      SelectedNetworkLayer = LRExtension.SelectedNetwork ?? NetworkLayers.FirstOrDefault();

      if (FromMethodViewModel != null)
      {
        FromMethodViewModel.ParentReplaceEventViewModel2 = this;
        FromMethodViewModel.Init(SelectedNetworkLayer, null, EventModel, false);
      }
      if (ToMethodViewModel != null)
      {
        ToMethodViewModel.ParentReplaceEventViewModel2 = this;
        ToMethodViewModel.Init(SelectedNetworkLayer, null, EventModel, true);
      }
    }

    public override bool ValidateRunnable() => SelectedNetworkLayer != null && FromMethodViewModel != null && ToMethodViewModel != null;

    /// <summary>
    /// Both methods' inputs must hold; the span (routes, measures, line) goes into the event model
    /// and the last screen opens. False: the edit is not finished here.
    /// </summary>
    public override async Task<bool> ExecuteAsync()
    {
      if (!await FromMethodViewModel.ValidateInputs() || !await ToMethodViewModel.ValidateInputs())
        return false;

      EventModel.NetworkLayerId = SelectedNetworkLayer.LayerId;
      EventModel.RouteId = FromMethodViewModel.RouteId;
      EventModel.RouteName = FromMethodViewModel.RouteName;
      EventModel.FromMeasure = FromMethodViewModel.Measure;
      EventModel.ToMeasure = ToMethodViewModel.ToMeasure;
      LRExtension.SelectedToRouteId = ToMethodViewModel.IsSpanningLineEvent ? ToMethodViewModel.ToRouteId : FromMethodViewModel.RouteId;

      var networkFeatureClass = await ExtendsLayer.GetFeatureClass(ExtendsLayer.GetLayer(MapUtilities.ActiveMap, SelectedNetworkLayer.LayerId));
      var newView = new ReplaceEventView3(ReplaceEventView2, Parent, EventModel, networkFeatureClass);
      Parent.ShowToolView(Parent.DisplayName, newView);
      return false;
    }

    public void Dispose()
    {
      FromMethodViewModel?.Dispose();
      ToMethodViewModel?.Dispose();
    }
  }
}
