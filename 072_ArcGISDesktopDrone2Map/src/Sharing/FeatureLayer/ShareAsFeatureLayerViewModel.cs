/*
 * Sets up the feature-layer sharing dock view with its display filter and share service, and turns
 * project outputs into share items. The override delegates to the static factory, which picks the
 * share item type from the output's runtime type.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer
{
    internal class ShareAsFeatureLayerViewModel : SharingVectorDockViewBase
    {
        internal ShareAsFeatureLayerViewModel() : base()
        {
            ShareItemDisplayFilter = new ShareFeatureLayerDisplayFilter();
            ShareService = FeatureLayerShareService.Instance;
        }

        /// <summary>
        /// Runs synchronously and wraps each result in an already-completed task to fit the async
        /// signature.
        /// </summary>
        internal static Task<IShareItem> CreateFeatureLayerShareItem(IDroneProject project, IProjectOutput output)
        {
            switch (output)
            {
                case ControlOutput controlOutput:
                    // Only control items also receive the project.
                    return Task.FromResult((IShareItem)new ControlShareItem(controlOutput, project));

                case ClipAreaOutput clipAreaOutput:
                    return Task.FromResult((IShareItem)new ClipAreaShareItem(clipAreaOutput));

                default:
                    // A null output gives a completed task holding null rather than throwing, and
                    // any other output becomes a plain feature service item.
                    return output is not null ? Task.FromResult((IShareItem)new FeatureServiceShareItem(output)) : Task.FromResult((IShareItem)null);
            }
        }

        protected override void CreateSharingDetails()
        {
            SharingDetails = new FeatureLayerSharingDetails();
        }

        protected override Task<IShareItem> CreateShareItemFromOutputAsync(IDroneProject project, IProjectOutput output)
        {
            return CreateFeatureLayerShareItem(project, output);
        }
    }
}
