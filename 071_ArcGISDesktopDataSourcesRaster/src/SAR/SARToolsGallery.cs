/*
 * Builds the gallery of SAR geoprocessing tools for the raster layer most recently selected in the
 * table of contents, and rebuilds it whenever that selection changes. The constructor subscribes
 * to selection changes and Uninitialize removes that subscription. Each rebuild clears the gallery
 * and adds the tools again in group order. Which optional tools appear depends on the layer's
 * custom data tag, read as a sensor prefix, and on its burst metadata. The Image Analyst license
 * result is handed to every item rather than used to leave items out.
 */
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Utils;

using System;

using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
    internal class SARToolsGallery : GPToolsGallery
    {
        public SARToolsGallery() : base(true)
        {
            // This subscription is paired with the Unsubscribe in Uninitialize, so both must
            // change together.
            TOCSelectionChangedEvent.Subscribe(OnSelectedLayerChanged, false);
        }
        protected override void Uninitialize()
        {
            base.Uninitialize();
            // Without this, selection changes would keep calling PopulateToolsGallery on a gallery
            // that has already been torn down.
            TOCSelectionChangedEvent.Unsubscribe(OnSelectedLayerChanged);
        }
        protected override void PopulateToolsGallery()
        {
            // Clearing first lets PopulateToolsGallery run on every selection change without
            // adding duplicate items.
            base.Clear();
            // The license is checked again on each rebuild. The result goes to every item together
            // with the license-not-available message, so tools are listed whether or not the
            // license is present.
            bool quasarExtensionAvailable = LicensingUtils.HasImageAnalystExtensionLicense();
            bool hasSARBurstMetadata = false;
            bool isSentinel = false;
            bool isRadarsat = false;
            // The as cast yields null when there is no selection or the layer does not implement
            // IInternalBasicRasterLayer. All three flags then stay false and only the
            // sensor-independent tools are added.
            var selectedLayer = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer as IInternalBasicRasterLayer;
            if (selectedLayer != null)
            {
                hasSARBurstMetadata = selectedLayer.IsSARBurst;
                // A null tag falls through ?? to false. The prefix match ignores case, so a tag
                // such as "sentinel-1A ..." counts as Sentinel.
                isSentinel = selectedLayer.CustomDataTag?.StartsWith("Sentinel-1", StringComparison.OrdinalIgnoreCase) ?? false;
                // A tag starting with either "RCM" or "RADARSAT-2", in any case, counts as
                // Radarsat.
                isRadarsat = (selectedLayer.CustomDataTag?.StartsWith("RCM", StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (selectedLayer.CustomDataTag?.StartsWith("RADARSAT-2", StringComparison.OrdinalIgnoreCase) ?? false);
            }
            // The two orbit tools are added only for Sentinel-1 tagged layers, ahead of the
            // calibration group.
            if (isSentinel)
            {
                base.Add(CreateGalleryItem("ia.DownloadOrbitFile", SARResources.DownloadOrbitFileToolName, SARResources.DownloadOrbitFileDesc,
                     "SARDownloadOrbitFile32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.OrbitCorrection));
                base.Add(CreateGalleryItem("ia.ApplyOrbitCorrection", SARResources.ApplyOrbitCorrectionToolName, SARResources.ApplyOrbitCorrectionDesc,
                     "SARApplyOrbitCorrection32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.OrbitCorrection));
            }
            // From here on, items without a condition are always added, and the last argument
            // names the group each one belongs to.
            base.Add(CreateGalleryItem("ia.ApplyRadiometricCalibration", SARResources.ApplyRadiometricCalibrationToolName, SARResources.ApplyRadiometricCalibrationDesc,
                "RasterFunctionRadarCaliberation32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.RadiometricGeometricCorrection));
            base.Add(CreateGalleryItem("ia.ApplyRadiometricTerrainFlattening", SARResources.ApplyRadiometricTerrainFlatteningToolName, SARResources.ApplyRTFDesc,
                "TerrainFlatten32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.RadiometricGeometricCorrection));
            base.Add(CreateGalleryItem("ia.ApplyGeometricTerrainCorrection", SARResources.ApplyGTC, SARResources.ApplyGTCDesc,
                 "RasterImageAnalysisOrthoRectify32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.RadiometricGeometricCorrection));
            // Thermal noise removal is offered for both Sentinel-1 and Radarsat tags, but for no
            // other sensor.
            if (isSentinel || isRadarsat)
            {
                base.Add(CreateGalleryItem("ia.RemoveThermalNoise", SARResources.RemoveThermalNoiseToolName, SARResources.RemoveThermalNoiseDesc,
                     "ThermalNoiseRemovalRF_Generic32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.RadiometricGeometricCorrection));
            }
            base.Add(CreateGalleryItem("ia.ApplyCoregistration", SARResources.ApplyCoregistration, SARResources.ApplyCoregistrationDesc,
                 "CoregistrationRasterFunction32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.InterferometricProcessing));
            base.Add(CreateGalleryItem("ia.ComputeCoherence", SARResources.ComputeCoherence, SARResources.ComputeCoherenceDesc,
                 "CoherenceRasterFunction32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.InterferometricProcessing));
            base.Add(CreateGalleryItem("ia.GenerateInterferogram", SARResources.GenerateInterferogram, SARResources.GenerateInterferogramDesc,
                 "SARGenerateInterferogram32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.InterferometricProcessing));
            base.Add(CreateGalleryItem("ia.UnwrapPhase", SARResources.UnwrapPhase, SARResources.UnwrapPhaseDesc,
                 "SARUnwrapPhase32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.InterferometricProcessing));
            base.Add(CreateGalleryItem("ia.Despeckle", SARResources.DespeckleToolName, SARResources.DespeckleDesc,
                 "RasterFunctionSpeckle32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageFiltering));
            base.Add(CreateGalleryItem("ia.Multilook", SARResources.Multilook, SARResources.MultilookDesc,
                 "SARMultilook32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageFiltering));
            base.Add(CreateGalleryItem("ia.ApplyComplexDataFilter", SARResources.ApplyComplexDataFilter, SARResources.ApplyComplexDataFilterDesc,
                 "SARApplyComplexDataFilter32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageFiltering));
            base.Add(CreateGalleryItem("ia.ConvertSARUnits", SARResources.ConvertSARUnitsToolName, SARResources.ConvertSARUnitsDesc,
                 "MeasureTool32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageRefinement));
            base.Add(CreateGalleryItem("ia.GenerateMaskedSARRaster", SARResources.GenerateMaskedSARRasterToolName, SARResources.GenerateMaskedSARRasterDesc,
                 "RasterImageAnalysisMask32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageRefinement));
            // Deburst is added only when the layer reports SAR burst metadata, and it goes last in
            // the refinement group.
            if (hasSARBurstMetadata)
            {
                base.Add(CreateGalleryItem("ia.Deburst", SARResources.DeburstToolName, SARResources.DeburstDesc,
                    "DeburstRasterFunction32", quasarExtensionAvailable, RasterResources.IAExLicNotAvailable, SARResources.ImageRefinement));
            }
        }
        private void OnSelectedLayerChanged(MapViewEventArgs obj)
        {
            // When no raster layer is selected, the gallery is not rebuilt, so it keeps the tools
            // from the previously selected layer.
            if (DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer != null)
                PopulateToolsGallery();
        }
    }
}
