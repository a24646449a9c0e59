/*
 * Copies the gamma choices from Settings onto a dynamic data-loader options object, doing nothing
 * when either is null or Settings does not support stretch.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
    {
		private void EnsureSetGammaParameters(ObservableDynamicObject dataLoaderOptionsObj)
		{
			if (Settings == null || dataLoaderOptionsObj == null)
			{
				return;
			}

			if (!Settings.SupportsStretch)
			{
				return;
			}

			dynamic options = dataLoaderOptionsObj;
			if (options == null)
			{
				return;
			}

			options.ComputeGamma = Settings.GammaType == 1;
			// A gamma that is not user defined is reset to 1.0.
			options.Gamma = Settings.IsGammaUserDefined ? Settings.Gamma : 1.0;
			// For example, GammaType 0 with Gamma 1.0 leaves UseGamma false.
			options.UseGamma = options.ComputeGamma || options.Gamma != 1.0;
		}
	}
}
