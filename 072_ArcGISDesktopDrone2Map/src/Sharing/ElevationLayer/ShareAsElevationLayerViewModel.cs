/*
 * Sets up the elevation-layer sharing pane: only DSM, DTM and their clipped products are offered,
 * and the shared ElevationLayerShareService instance does the packaging. The overrides supply the
 * sharing-details model and wrap a chosen output as a share item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer
{
    internal class ShareAsElevationLayerViewModel : SharingDockViewBase
    {
        internal ShareAsElevationLayerViewModel()
        {
            this.ShareItemDisplayFilter = new ShareByProductTypeDisplayFilter([ ProjectProductTypeEnum.Dsm, ProjectProductTypeEnum.Dtm, ProjectProductTypeEnum.ClippedDsm, ProjectProductTypeEnum.ClippedDtm]);
            ShareService = ElevationLayerShareService.Instance;
        }

        protected override void CreateSharingDetails()
        {
            this.SharingDetails = new ElevationLayerSharingDetails();
        }

        protected override Task<IShareItem> CreateShareItemFromOutputAsync(IDroneProject project, IProjectOutput output)
        {
            // The item is built without any asynchronous work, so the task it returns is already
            // complete.
            return Task.FromResult<IShareItem>(new ElevationLayerShareItem(output));
        }
    }
}
