/*
 * Gallery of analysis layer factories that passes false to the shared base constructor; all
 * behavior comes from the base class.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    public sealed class GalleryOfAnalysisLayerFactoriesAndShowActiveMapNetworkSource : GalleryOfAnalysisLayerFactoriesBase
    {
        public GalleryOfAnalysisLayerFactoriesAndShowActiveMapNetworkSource() : base(false)
        {
        }
    }
}
