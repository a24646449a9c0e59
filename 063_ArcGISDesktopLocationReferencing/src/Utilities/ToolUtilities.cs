using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// The checks the map tools and route edits make on the LRS layers of the active map before they
  /// run: whether the layer they need is in the map and is drawn.
  /// </summary>
  internal static partial class ToolUtilities
  {
    /// <summary>
    /// Whether a calibration point layer of the LRS (the one whose calibration point service layer
    /// is the given one) is in the active map (Item1), and whether one of them is drawn (Item2).
    /// </summary>
    public static Tuple<bool, bool> IsCalibrationPointLayerPresentAndVisible(int calibrationPointServiceLayerId, LocationReferencingExtension lrExtension)
    {
      var layers = lrExtension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.calibrationPoint && info.Lrs != null && info.Lrs.CalibrationPointServiceLayerId == calibrationPointServiceLayerId)
        .Select(info => ExtendsLayer.GetLayer(MapUtilities.ActiveMap, info.LayerId))
        .Where(layer => layer != null)
        .ToList();

      return Tuple.Create(layers.Count > 0, layers.Any(layer => layer.IsVisible));
    }

    /// <summary>
    /// Whether the network layer is in the active map and drawn. Where it is not, the user is told
    /// (the message, which names the layer to add or show, in a box with the tool's name) and false
    /// comes back.
    /// </summary>
    public static async Task<bool> IsNetworkLayerPresentAndVisible(int networkLayerId, LocationReferencingExtension lrExtension, string message, string toolName)
    {
      bool isNetwork = lrExtension.ActiveMapLrsLayerInfos.Any(info => info.LayerId == networkLayerId && info.LrsEntityType == LrsEntityType.network);
      var layer = isNetwork ? ExtendsLayer.GetLayer(MapUtilities.ActiveMap, networkLayerId) : null;

      if (layer == null)
      {
        await MapUtilities.ShowMessageBox(string.Format(message, ToolRes.Network), toolName, MessageBoxButton.OK, MessageBoxImage.Warning);
        return false;
      }

      if (!layer.IsVisible)
      {
        await MapUtilities.ShowMessageBox(string.Format(ToolRes.MakeLayerVisibleMessage, ToolRes.Network), toolName, MessageBoxButton.OK, MessageBoxImage.Warning);
        return false;
      }

      return true;
    }
  }
}
