/*
 * Gallery of analysis layer factories that passes true to the shared base constructor; all
 * behavior comes from the base class.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    public sealed class GalleryOfAnalysisLayerFactoriesAndUpdateDefaultMapNetworkSource : GalleryOfAnalysisLayerFactoriesBase
    {
        public GalleryOfAnalysisLayerFactoriesAndUpdateDefaultMapNetworkSource() : base(true)
        {
        }
    }
}
