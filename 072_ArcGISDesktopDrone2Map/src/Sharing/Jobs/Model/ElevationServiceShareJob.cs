using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// Publishes an elevation layer through the shared base run. Only the service it selects
    /// differs from the other single-layer jobs.
    /// </summary>
    internal class ElevationServiceShareJob : SharingJob
    {
        /// <summary>
        /// Instantiates an instance of <see cref="ElevationServiceShareJob"/> for publishing and sharing elevation services
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="shareParameters"></param>
        public ElevationServiceShareJob(IShareItem shareItem, ElevationLayerShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            // The base RunAsync, ShareAsync and Log all call through this field, so every
            // constructor must set it.
            _shareService = ElevationLayerShareService.Instance;
        }
    }
}
