using ESRI.ArcGIS.ItemIndex;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// The web layer page for imagery: a raster (or the selected imagery layer) shared as a web image or tile layer, or
  /// published as an image service to a standalone server, and the overwrite of such a layer.
  /// </summary>
  internal class WebImageLayerViewModel : WebLayerViewModel
  {
    public string TargetServer => _targeServer;

    // The shared raster's spatial reference is known (an image service can't be made without one).
    public bool HasValidSR => LayerItems.FirstOrDefault()?.Layer?.GetSpatialReference() != null;

    /// <summary>
    /// Starts the page as an image page on the given raster (the selected layer's when none is given): shared from a
    /// web layer, saved as a tile layer (a package layer's tiles too), or overwriting the layer.
    /// </summary>
    public Task<bool> InitAsync(bool isShareService = false, bool overwriteService = false, bool saveAsTileLayer = false,
      bool isPackageLayer = false, string dataPath = "", string targetServer = "", string targetServerUrl = "") =>
      InitAsync(false, false, null, overwriteService, null, true, false, dataPath ?? string.Empty, string.Empty,
        targetServer ?? string.Empty, targetServerUrl ?? string.Empty, null);
  }
}
