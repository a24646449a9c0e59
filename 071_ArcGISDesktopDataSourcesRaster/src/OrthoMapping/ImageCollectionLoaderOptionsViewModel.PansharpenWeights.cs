/*
 * Writes four pansharpen band weights into a dynamic loader-options object, taken from the
 * settings' per-band weights or fixed equal values.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
    {
        private void SetPansharpenWeights(ObservableDynamicObject dataLoaderOptionsObj)
        {
            // A null object or null Settings leaves things unchanged, so any earlier
            // PansharpenWeights entry stays.
            if (dataLoaderOptionsObj == null) return;
            if (Settings == null) return;
            // Order is red, green, blue, infrared; when PansharpenType is 3, the band settings are
            // ignored and each weight is 0.25.
            dataLoaderOptionsObj["PansharpenWeights"] = (Settings.PansharpenType == 3) ? new double[] { 0.25, 0.25, 0.25, 0.25 } : new double[]
            {
                Settings.RedBandWeight,
                Settings.GreenBandWeight,
                Settings.BlueBandWeight,
                Settings.IRBandWeight
            };
        }
    }
}
