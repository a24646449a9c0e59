using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface to allow <see cref="IProjectOutput"/>s additional layer customization for their attribute tables when added to maps
    /// </summary>
    internal interface ILayerAttributeTableCustomizeOutput
    {
        /// <summary>
        /// Runs after the layer is created so the attribute table can be adjusted.
        /// </summary>
        Task CustomizeLayerAsync(Layer layer);
    }
}
