using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Removes the layers of the paths, with no progress shown.</summary>
    internal Task RemoveLayersAsync(string[] layerPaths) => RemoveLayersAsync(layerPaths, Progressor.None);
  }
}
