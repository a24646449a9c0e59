using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// Publishes a scene layer package through the shared base run. Only the service it selects
    /// differs from the other single-layer jobs.
    /// </summary>
    internal class SceneLayerShareJob : SharingJob
    {
        /// <summary>
        /// Instantiates an instance of <see cref="SceneLayerShareJob"/> for publishing and sharing scene layer packages as Scene Layer
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="shareParameters"></param>
        public SceneLayerShareJob(IShareItem shareItem, SceneLayerShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            // The base RunAsync, ShareAsync and Log all call through this field, so every
            // constructor must set it.
            _shareService = SceneLayerShareService.Instance;
        }

    }
}
