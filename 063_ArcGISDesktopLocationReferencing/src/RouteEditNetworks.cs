using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// What the route edit view models share: their network layers (the editable network layers of
  /// the active map, the one chosen on the map first) and the message of a run.
  /// </summary>
  internal static class RouteEditNetworks
  {
    /// <summary>Fills the view model's network layers; returns the route chosen on the map (null when none).</summary>
    internal static string Fill(BaseRouteEditViewModel viewModel, LocationReferencingExtension extension)
    {
      viewModel.NetworkLayers = new ObservableCollection<LrsLayerInfo>(extension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.network && info.AllowEditing));
      viewModel.SelectedNetworkLayer = extension.SelectedNetwork ?? viewModel.NetworkLayers.FirstOrDefault();
      return extension.SelectedRouteId;
    }

    internal static bool Report(BaseRouteEditViewModel viewModel, bool done)
    {
      string message = done ? EditRouteViewRes.CompletedSuccessfully : EditRouteViewRes.FailedUnexpectedly;
      var messageType = done ? ValidationMessageType.Success : ValidationMessageType.Error;
      viewModel.Parent?.ShowValidationMessage(messageType, message);
      return done;
    }
  }
}
