/*
 * Builds band-selection records and gathers the processing extent and raster band details from the
 * current settings. CreateBandSelRecord wraps a min/max pair with the full list of band values in
 * an observable dynamic object. GetProcessingExtentInfoAsync serializes the extent setting
 * according to its runtime type and pairs it with the individual-features flag.
 * _GetRasterBandsInfoAsync resolves the input image to an item, then queries the classification
 * service for the band count, band names and min/max values.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    using Utils = ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
    internal partial class ConfigurationViewModel : AnomalyDetectionContentsProviderBase
    {
        private object CreateBandSelRecord(string min = "", string max = "")
        {
            dynamic result = new Utils.ObservableDynamicObject();
            result.MinValue = min;
            result.MaxValue = max;
            // Falls back to an empty array so the record never holds a null value list.
            result.AllValues = Settings.AllBandValues ?? Array.Empty<string>();
            return result;
        }

        private async Task<(string polygon, bool extent)> GetProcessingExtentInfoAsync()
        {
            var processingExtent = string.Empty;
            // The extent's type picks the serialization; any other type, or an item with a blank
            // catalog path, yields an empty string.
            if (Settings.ProcessingExtent is Envelope extentPolygon)
            {
                processingExtent = extentPolygon.ToJson();
            }
            else if (Settings.ProcessingExtent is LayerURI layerUri)
            {
                processingExtent = (layerUri.ToJSON()).ToJSONString();
            }
            else if (Settings.ProcessingExtent is ESRI.ArcGIS.ItemIndex.ItemInfoValue extentItemInfoValue
                    && !string.IsNullOrWhiteSpace(extentItemInfoValue.catalogPath))
            {
                processingExtent = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(extentItemInfoValue);
            }

            // True only when individual features are both allowed and requested.
            return (processingExtent, Settings.CanUseIndividualFeatures && Settings.UseIndividualFeatures);
        }

        private async Task<(int, string[]?, double[]?)> _GetRasterBandsInfoAsync()
        {
            var inputIIV = await GetItemInfoValueAsync(Settings.InputImage as string);
            if (inputIIV == null)
                return (0, null, null);
            else
            {
                return await QueuedTask.Run(() =>
                {
                    try
                    {
                        object? bandsObj, rasterMinMaxObj;
                        var numBands = DataSourcesRasterModule.ImageClassificationService.GetRasterBandsInfo(Project.Current.GetID(), inputIIV.GetValueOrDefault(), out bandsObj, out rasterMinMaxObj);
                        // Out values that are not the expected array type become null through the
                        // as cast.
                        return (numBands, bandsObj as string[], rasterMinMaxObj as double[]);
                    }
                    catch (Exception ex)
                    {
                        // The exception is reported and swallowed, so the caller gets zero bands
                        // and nulls, the same result as an unresolved input image.
                        DataSourcesRasterUtils.ProcessException("ConfigurationViewModel", "_GetRasterBandsInfoAsync", ex);
                    }
                    return (0, null, null);
                }
                );
            }
        }
    }
}
