using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel
  {
    /// <summary>Whether the services keep the layer IDs that the map assigns, as the shared map's definition says.</summary>
    protected async Task CheckUseServiceID()
    {
      var map = _activeMap;
      UseServiceLayerIDs = map != null && await QueuedTask.Run(() => map.GetDefinition()?.UseServiceLayerIDs == true);
    }
  }
}
