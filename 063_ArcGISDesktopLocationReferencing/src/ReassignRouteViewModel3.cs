using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The reassign edit's third screen: the new route's id (for a transfer to another line, the id
  /// of the route the section becomes) and its measures; Run reassigns with them.
  /// </summary>
  internal class ReassignRouteViewModel3 : ReassignRouteStepViewModel
  {
    private string _fromMeasureStr;
    private string _toMeasureStr;

    public RouteIdControlViewModel TransferRouteIdViewModel { get; set; }

    public bool IsTransferToAnotherLineMethod { get; set; }

    public string FromMeasureStr
    {
      get => _fromMeasureStr;
      set => SetProperty(ref _fromMeasureStr, value, () => FromMeasureStr);
    }

    public string ToMeasureStr
    {
      get => _toMeasureStr;
      set => SetProperty(ref _toMeasureStr, value, () => ToMeasureStr);
    }

    /// <summary>Shows the reassigned measures and starts the route id control on the network.</summary>
    public override void Init()
    {
      FromMeasureStr = ReassignFromM.ToString(MeasureFormat);
      ToMeasureStr = ReassignToM.ToString(MeasureFormat);
      TransferRouteIdViewModel?.Init(SelectedNetworkLayer, false);
    }

    public override bool ValidateRunnable()
    {
      if (SelectedNetworkLayer == null)
        return false;
      if (!IsTransferToAnotherLineMethod || TransferRouteIdViewModel == null)
        return true;
      return TransferRouteIdViewModel.IsAutoGenerateRouteId ? !string.IsNullOrWhiteSpace(TransferRouteIdViewModel.RouteName)
        : !string.IsNullOrWhiteSpace(TransferRouteIdViewModel.RouteId);
    }

    /// <summary>Runs the reassignment with the new route's id, name and measures as its attribute values.</summary>
    public override Task<bool> ExecuteAsync()
    {
      var network = SelectedNetworkLayer.Network;
      var attributes = new FieldValues();
      var routeIdViewModel = IsTransferToAnotherLineMethod ? TransferRouteIdViewModel : RouteIdViewModel;
      if (routeIdViewModel != null && !routeIdViewModel.IsAutoGenerateRouteId && !string.IsNullOrEmpty(routeIdViewModel.RouteId))
        attributes.Set(network.PersistedFeatureClassRouteIdFieldName, routeIdViewModel.RouteId);
      if (routeIdViewModel != null && !string.IsNullOrEmpty(network.RouteNameFieldName) && !string.IsNullOrWhiteSpace(routeIdViewModel.RouteName))
        attributes.Set(network.RouteNameFieldName, routeIdViewModel.RouteName);
      attributes.Set("FromMeasure", ReassignFromM).Set("ToMeasure", ReassignToM);
      return RunReassignAsync(new List<ServiceContracts.IFieldValues> { attributes });
    }
  }
}
