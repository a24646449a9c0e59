using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// Publishes a tile layer through the shared base run. Only the service it selects differs from
    /// the other single-layer jobs.
    /// </summary>
    internal class TileLayerShareJob : SharingJob
    {
        /// <summary>
        /// Instantiates an instance of <see cref="TileLayerShareJob"/> for publishing and sharing tile services
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="shareParameters"></param>
        public TileLayerShareJob(IShareItem shareItem, TileLayerShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            // The base RunAsync, ShareAsync and Log all call through this field, so every
            // constructor must set it.
            _shareService = TileLayerShareService.Instance;
        }
    }
}
