using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface for <see cref="IRasterOutput"/> that has band count functionality
    /// </summary>
    internal interface IRasterOutput : IProduct2D
    {
        /// <summary>
        /// Band count is read asynchronously from the raster data.
        /// </summary>
        Task<int> GetBandCountAsync();
    }
}
