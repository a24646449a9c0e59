using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// Publishes an imagery layer through the shared base run. Only the service it selects differs
    /// from the other single-layer jobs.
    /// </summary>
    internal class ImageryServiceShareJob : SharingJob
    {
        /// <summary>
        /// Instantiates an instance of <see cref="ImageryServiceShareJob"/> for publishing and sharing imagery services
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="shareParameters"></param>
        public ImageryServiceShareJob(IShareItem shareItem, ImageryLayerShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            // The base RunAsync, ShareAsync and Log all call through this field, so every
            // constructor must set it.
            _shareService = ImageryLayerShareService.Instance;
        }

    }
}
