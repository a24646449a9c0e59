/*
 * Reuses the build-tiles view model unchanged, passing the web layer view model to its base.
 */
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
    internal class EstimateCacheSizeViewModel : BuildTilesViewModel
	{ 
		public EstimateCacheSizeViewModel(WebLayerViewModel webLayerViewModel)
            : base(webLayerViewModel)
        {
        }
	}
}
