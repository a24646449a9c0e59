/*
 * Gallery of multidimensional raster analysis tools. Each item is enabled according to extension
 * licensing, and some items are filtered by the selected raster layer. The gallery fills itself
 * once at construction and again whenever the table-of-contents selection changes to a raster
 * layer; the constructor subscribes to that event and Uninitialize unsubscribes. Each fill clears
 * and re-adds every item, so the licence and layer checks reflect the state at that moment. Clicks
 * go through the base OnClick, and GetToolParams presets slice-related parameters for three tools.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal class MdimRasterAnalysisToolsGallery : GPToolsGallery
    {
        public MdimRasterAnalysisToolsGallery()
            : base(true)
        {
            // The base constructor, called with true, has already filled the gallery before this
            // subscription runs. The first list therefore reflects the selection at construction
            // time.
            TOCSelectionChangedEvent.Subscribe(OnSelectedLayerChanged, false);
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();

            // Unsubscribing stops selection events from refilling a gallery that is being torn
            // down.
            TOCSelectionChangedEvent.Unsubscribe(OnSelectedLayerChanged);
        }

        protected override void PopulateToolsGallery()
        {
            Clear();

            // hasIA requires the Image Analyst license alone and gates the Image Analyst tools.
            // hasSpatialAnalyst is true with either Image Analyst or Spatial Analyst and gates the
            // rest. Disabled items still show, with the matching not-available text.
            var hasIA = LicensingUtils.HasImageAnalystExtensionLicense();
            var hasSpatialAnalyst = LicensingUtils.HasIAOrSAExtensionLicense();
            var isTrendLayer = false;
            var isChangeAnalysisLayer = false;
            var mrrl = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer;
            if (mrrl != null)
            {
                // The comparison ignores case, so a layer tagged "trendparameters" still shows the
                // predict item. A null tag compares unequal, so both flags stay false.
                isTrendLayer = string.Compare(mrrl.CustomDataTag, "TrendParameters", true) == 0;
                isChangeAnalysisLayer = string.Compare(mrrl.CustomDataTag, "ChangeAnalysisParameters", true) == 0;
            }

            Add(CreateGalleryItem(
                "ia.AggregateMultidimensionalRaster",
                MdimRasterResources.Aggregate,
                MdimRasterResources.AggregateDesc,
                "RasterFunctionMultiDAggregate32",
                hasSpatialAnalyst,
                RasterResources.IAOrSAExLicNotAvailable));
            Add(CreateGalleryItem(
                "ia.GenerateMultidimensionalAnomaly",
                MdimRasterResources.Anomaly,
                MdimRasterResources.AnomalyDesc,
                "RasterFunctionAnomaly32",
                hasSpatialAnalyst,
                RasterResources.IAOrSAExLicNotAvailable));
            Add(CreateGalleryItem(
                "ia.GenerateTrendRaster",
                MdimRasterResources.Trend,
                MdimRasterResources.TrendDesc,
                "RasterFunctionTrendAnalysis32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            // Predict is listed only while a trend layer is selected. After a refill for any other
            // raster layer it disappears.
            if (isTrendLayer)
            {
                Add(CreateGalleryItem(
                "ia.PredictUsingTrendRaster",
                MdimRasterResources.Predict,
                MdimRasterResources.PredictDesc,
                "RasterFunctionPredict32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            }
            Add(CreateGalleryItem(
                "ia.FindArgumentStatistics",
                MdimRasterResources.ArgStats,
                MdimRasterResources.ArgStatsDesc,
                "MultiDRasterArgumentStatistics32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            Add(CreateGalleryItem(
                "ia.ZonalStatistics",
                MdimRasterResources.ZonalStats,
                MdimRasterResources.ZonalStatsDesc,
                "MultiDRasterZonalStats32",
                hasSpatialAnalyst,
                RasterResources.IAOrSAExLicNotAvailable));
            Add(CreateGalleryItem(
                "sa.ZonalStatisticsAsTable",
                MdimRasterResources.ZonalStatsAsTable,
                MdimRasterResources.ZonalStatsAsTableDesc,
                "MultiDRasterZonalStatsAsTable32",
                hasSpatialAnalyst,
                RasterResources.IAOrSAExLicNotAvailable));
            Add(CreateGalleryItem(
                "sa.Sample",
                MdimRasterResources.Sample,
                MdimRasterResources.SampleDesc,
                "MultiDRasterExtractValueByPoints32",
                hasSpatialAnalyst,
                RasterResources.IAOrSAExLicNotAvailable));
            Add(CreateGalleryItem(
                "ia.AnalyzeChangesUsingCCDC",
                MdimRasterResources.CCDCAnalysis,
                MdimRasterResources.CCDCAnalysisDesc,
                "CCDCAnalysis32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            Add(CreateGalleryItem(
                "ia.AnalyzeChangesUsingLandTrendr",
                MdimRasterResources.LandTrendrAnalysis,
                MdimRasterResources.LandTrendrAnalysisDesc,
                "LandTrendrRasterFunction32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            // Detect change is offered only when the selected raster layer carries the change
            // analysis tag.
            if (isChangeAnalysisLayer)
            {
                Add(CreateGalleryItem(
                "ia.DetectChangeUsingChangeAnalysisRaster",
                MdimRasterResources.DetectChange,
                MdimRasterResources.DetectChangeDesc,
                "DetectChange32",
                hasIA,
                RasterResources.IAExLicNotAvailable));
            }
        }

        protected override IEnumerable<string> GetToolParams(string toolPath, Layer layer)
        {
            // The layer is never null here, because the base OnClick returns early without one.
            // Each array fills the tool's parameters by position, with empty strings at positions
            // the code does not preset. For zonal statistics the URI is at index 2, "DATA" at
            // index 5 and "ALL_SLICES" at index 6; the table variant moves "DATA" to index 4.
            if (toolPath == "ia.ZonalStatistics")
            {
                return new List<string>() { "", "", layer.URI, "", "", "DATA", "ALL_SLICES" }.ToArray();
            }
            else if (toolPath == "sa.ZonalStatisticsAsTable")
            {
                return new List<string>() { "", "", layer.URI, "", "DATA", "", "ALL_SLICES" }.ToArray();
            }
            else if (toolPath == "sa.Sample")
            {
                // For Sample the layer URI is the first parameter and "ALL_SLICES" the sixth.
                return new List<string>() { layer.URI, "", "", "", "", "ALL_SLICES" }.ToArray();
            }
            else
            {
                return base.GetToolParams(toolPath, layer);
            }
        }

        private void OnSelectedLayerChanged(MapViewEventArgs obj)
        {
            // When the new selection is not a raster layer, the previous items stay as they are.
            if (DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer != null)
            {
                PopulateToolsGallery();
            }
        }
    }
}
