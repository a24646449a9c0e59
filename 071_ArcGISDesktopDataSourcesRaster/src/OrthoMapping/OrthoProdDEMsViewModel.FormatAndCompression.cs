/*
 * Keeps the DEM product's format, compression and mask-polygon settings consistent. A format
 * change refreshes the compression options and, when syncing, keeps the current compression if the
 * new options contain it, otherwise picks the first option. A compression change sets the LERC and
 * JPEG flags. Browsing puts the path of the first chosen polygon feature class into the mask
 * picker's text input.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoProdDEMsViewModel : OrthoProdProviderBase
    {
        /// <summary>
        /// handler for FormatChanged event
        /// </summary>
        /// <param name="sync">true when the Settings to sync'ed to the GUI</param>
        private void OnFormatChanged(bool sync)
        {
            // Read before the option list is replaced, so the prior choice can be checked against
            // the new list.
            var formatProduct = Settings.Compression as string;
            var compressions = OrthoUtils.GetApplicableCompressions(Settings.Format as string,
                true); // For DEMs!
            Settings.CompressionOpts = compressions;
            if (!sync)
                return;

            // For example, a compression missing from the new options becomes the first key
            // listed.
            Settings.Compression = compressions.ContainsKey(formatProduct)
                ? formatProduct
                : compressions.First().Key;
        }

        /// <summary>
        /// handler for CompressionChanged event
        /// </summary>
        private void OnCompressionChanged()
        {
            var compression = Settings.Compression as string;
            Settings.IsLERC = compression == "LERC";
            // Any compression whose name contains "JPEG" sets this flag.
            Settings.IsJPEG = compression.Contains("JPEG");
        }

        private void OnBrowseMaskPolygon()
        {
            try
            {
                var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon");
                var f = RFxEditorUtils.ShowContentBrowser(filter, ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources.MaskPolygons, false, null);
                var ci = f?.FirstOrDefault();
                // Cancelling or choosing nothing leaves the mask setting unchanged.
                if (ci == null)
                    return;
                if (Settings.MaskPolygonPicker is LayerListViewModel layerListVm)
                    layerListVm.TextInput = ci.Path;
            }
            catch (Exception e)
            {
                // Exceptions are passed here instead of being rethrown.
                DataSourcesRasterUtils.ProcessException("RealityProdsAdvancedPropsPageViewModel", "OnBrowseMaskPolygon", e, "");
            }
        }
    }
}
