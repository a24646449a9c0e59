/*
 * Shares Gaussian splats by binding the base job's publish and share steps to the
 * GaussianSplatsShareService singleton; all run, status and link handling comes from SharingJob.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    ///<summary>
    /// Represents a sharing job for publishing Gaussian Splats
    /// </summary>
    internal class GaussianSplatsShareJob : SharingJob
    {
        public GaussianSplatsShareJob(IShareItem shareItem, GaussianSplatsShareItemParameters shareParameters) : base(shareItem, shareParameters)
        {
            _shareService = GaussianSplatsShareService.Instance;
        }
    }
}
