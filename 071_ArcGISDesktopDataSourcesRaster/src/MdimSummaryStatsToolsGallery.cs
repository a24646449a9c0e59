/*
 * Gallery that runs the aggregate multidimensional raster tool, with one statistic per item; the
 * item tag is the aggregation method string passed to the tool. Items are rebuilt each time the
 * drop-down opens. A click reads the selected raster layer and builds the parameter list
 * asynchronously. It then runs the tool under a cancelable progress dialog, which adds outputs to
 * the map and refreshes project items. Unresolved inputs and failed runs show an error box titled
 * with the item caption, and exceptions go to the shared exception handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal partial class MdimSummaryStatsToolsGallery : Gallery
    {
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            PopulateGallery();
        }

        private void PopulateGallery()
        {
            Clear();

            // Each tag is passed unchanged as the aggregation method and also prefixes the output
            // file name.
            Add(CreateGalleryItem("MINIMUM", RasterResources.Min, MdimRasterResources.SummaryStatsMinDesc, "MultiDRasterMin32"));
            Add(CreateGalleryItem("MAXIMUM", RasterResources.Max, MdimRasterResources.SummaryStatsMaxDesc, "MultiDRasterMax32"));
            Add(CreateGalleryItem("MEAN", RasterResources.Mean, MdimRasterResources.SummaryStatsMeanDesc, "MultiDRasterMean32"));
            Add(CreateGalleryItem("MEDIAN", MdimRasterResources.Median, MdimRasterResources.SummaryStatsMedianDesc, "MultiDRasterMedian32"));
            Add(CreateGalleryItem("STANDARD DEVIATION", StereoResources.StdDev, MdimRasterResources.SummaryStatsStdDevDesc, "MultiDRasterStd32"));
            Add(CreateGalleryItem("MINORITY", MdimRasterResources.Minority, MdimRasterResources.SummaryStatsMinorityDesc, "MultiDRasterMinority32"));
            Add(CreateGalleryItem("MAJORITY", MdimRasterResources.Majority, MdimRasterResources.SummaryStatsMajorityDesc, "MultiDRasterMajority32"));
            Add(CreateGalleryItem("RANGE", MdimRasterResources.Range, MdimRasterResources.SummaryStatsRangeDesc, "MultiDRasterRange32"));
            Add(CreateGalleryItem("SUM", RasterResources.MosaicOperatorSum, MdimRasterResources.SummaryStatsSumDesc, "MultiDRasterSum32"));
            Add(CreateGalleryItem("VARIETY", MdimRasterResources.Variety, MdimRasterResources.SummaryStatsVarietyDesc, "MultiDRasterVariety32"));
        }

        protected override async void OnClick(GalleryItem item)
        {
            var selectedRasterLayer = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer;
            if (selectedRasterLayer == null)
                return;

            TaggedGalleryItem<string> selfItem = item as TaggedGalleryItem<string>;
            if (selfItem == null)
                return;

            // The progressor source stays alive across both awaits and is disposed once the tool
            // finishes or throws.
            using (var progSource = new CancelableProgressorSource(MdimRasterResources.CalcSummaryStats, RasterResources.Cancel, true))
            {
                try
                {
                    var paramSt = await GetAggregateParamsAsync(selectedRasterLayer, selfItem.Tag);
                    // A null list means the layer, its URI, the output path or the layer
                    // definition could not be resolved, so the tool is not run.
                    if (paramSt == null)
                    {
                        ShowErrorMessage(selfItem.Caption);
                        return;
                    }

                    var result = await Geoprocessing.ExecuteToolAsync("ia.AggregateMultidimensionalRaster", paramSt, null, progSource.Progressor,
                        GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
                    // A user cancel sets IsCanceled, so only failures that are not cancels raise
                    // the message.
                    if (result.IsFailed && !result.IsCanceled)
                        ShowErrorMessage(selfItem.Caption);
                }
                catch (Exception ex)
                {
                    DataSourcesRasterUtils.ProcessException("MdimSummaryStatsToolsGallery", "OnClick", ex);
                }
            }
        }

        private TaggedGalleryItem<string> CreateGalleryItem(string id, string caption, string tooltip, string icon)
        {
            return new TaggedGalleryItem<string>(id, caption, icon, tooltip, "", true, false, "");
        }

        private void ShowErrorMessage(string caption)
        {
            DialogManager.ShowMessageBox(MdimRasterResources.FailedToCalcSummaryStats, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        private async Task<IEnumerable<string>> GetAggregateParamsAsync(BasicRasterLayer rasterLayer, string aggregationMethod)
        {
            // OnClick reports each early null return from this method as a failed calculation.
            if (rasterLayer == null || string.IsNullOrEmpty(aggregationMethod))
                return null;

            var rasterLayerUri = rasterLayer.URI;
            // For an image mosaic sub-layer, the tool input is the URI of the hybrid layer that
            // wraps it. If either object is missing, the URI becomes null and the method returns
            // null.
            if (rasterLayer is ImageMosaicSubLayer)
            {
                var hLayer = DataSourcesRasterModule.MappingInternal.GetMostRecentlySelectedHybridLayerWrapped();
                rasterLayerUri = hLayer?.TheLayer?.URI;
            }
            if (string.IsNullOrWhiteSpace(rasterLayerUri)) // tool's param.
                return null;

            // append aggregation method in front to avoid duplicate on same day
            var tgtPath = await ImageClassification.ImageClassificationUtils.GetNewFileNameAsync(
                aggregationMethod + "_" + rasterLayer.Name, ".crf", false, true);
            // For example, clicking MEAN on a layer named Temp requests a new .crf name built from
            // "MEAN_Temp".
            if (string.IsNullOrWhiteSpace(tgtPath)) // tool's param.
                return null;

            // Layer definitions are read on the main CIM thread, which is why QueuedTask.Run is
            // used.
            var def = await QueuedTask.Run(() => rasterLayer.GetDefinition() as CIMRasterLayer);
            if (def == null)
                return null; // tool's param.
            // With no active slice the variable is null, and it is passed as null in the fifth
            // position.
            var variable = def.ActiveSlice?.VariableName;

            // By position the list holds: the input URI, the dimension "StdTime", the output path,
            // the method, the variable, "ALL", then five empty entries, with "DATA" last.
            return new List<string>() { rasterLayerUri, "StdTime", tgtPath,
                aggregationMethod, variable, "ALL", "", "", "", "", "", "DATA" }.ToArray();
        }
    }
}
