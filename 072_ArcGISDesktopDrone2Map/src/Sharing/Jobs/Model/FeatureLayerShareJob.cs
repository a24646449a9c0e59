using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// Publishes a feature layer through the shared base run. Only the service it selects differs
    /// from the other single-layer jobs.
    /// </summary>
    internal class FeatureLayerShareJob : SharingJob
    {
        /// <summary>
        /// Instantiates an instance of <see cref="FeatureLayerShareJob"/> for publishing and sharing feature services
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="shareParameters"></param>
        public FeatureLayerShareJob(IShareItem shareItem, FeatureLayerShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            // The base RunAsync, ShareAsync and Log all call through this field, so every
            // constructor must set it.
            _shareService = FeatureLayerShareService.Instance;
        }
    }
}
