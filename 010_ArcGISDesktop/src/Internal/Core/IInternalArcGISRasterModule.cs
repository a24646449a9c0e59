/*
 * Declares the raster and imagery operations one module offers to other internal code. These cover
 * loader and connection dialogs, raster function browsing and templates, ortho mapping and stereo
 * sources, statistics reading, display optimization, raster index computation and cloud folder
 * management. Many members return Task results, so callers await them. Tuple results bundle a bool
 * with strings, or a statistics array with a histogram array.
 */
using System;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
    public interface IInternalArcGISRasterModule
    {
        /// <summary>
        /// The nullable return lets this call produce no ItemInfoValue, so a caller must check
        /// HasValue before using it.
        /// </summary>
        ItemInfoValue? ShowRasterDataLoaderDialog();

        Task<bool> SaveRasterColorizerAsRasterFunctionTemplateAsync(CIMRasterColorizer colorizer);

        /// <summary>
        /// createTempCopy defaults to false, so a call passing only title and multiselect does not
        /// request a temporary copy.
        /// </summary>
        Task<string[]> ShowRasterFxBrowserAsync(string title, bool multiselect, bool createTempCopy = false);

        Task<bool> OnOrthoMappingWorkflowMapLoadedAsync(int projectId, string mapPath);

        Task<bool> ShowMultidimensionalLoaderDialog();

        string GetMensurationElevationSource();

        Task<Tuple<bool, string, string>> GetCurrentStereoModelImageNamesAsync(int projectId, string mapPath);

        /// <summary>
        /// Statistics and histograms come back together in one tuple, statistics first, from a
        /// single read of the given item.
        /// </summary>
        Task<Tuple<RasterStatistics[], RasterHistogram[]>> ReadStatsHistogramFromFileAsync(ItemInfoValue iiv);

        Task<bool> OptimizeForDisplayIfRasterDataAsync(string uri);

        /// <summary>
        /// Every parameter is optional: a call with no arguments passes an empty file string, a
        /// null enterprise version and STAC mode off.
        /// </summary>
        Tuple<bool, string> ShowACSDialog(string file = "", Version enterpriseVersion = null, bool isStacMode = false);

        Tuple<bool, string> ShowSTACConnectionDialog(bool isNew = true);

        Task<string> ShowCoordinateSystemPickerDialog(string spatialReferenceXML);

        Task<bool> CheckTimeSeriesRender(ItemInfoValue itemInfoRaster, string defaulVar);

        void UpdateCurrentDisplaySliceUI(CIMRasterMultidimensionalDisplayDefinition displayDef);

        /// <summary>
        /// The bool? result has three outcomes, so null must be handled apart from false.
        /// </summary>
        Task<bool?> ShowPDFOptions(string path);

        Task<bool?> ShowHyperspectralDataDialog();

        Task<bool> SetImageCollectionAsStereoMapSourceAsync(string mapURI, ItemInfoValue item);

        void LaunchSTACSearch();

        /// <summary>
        /// Computes Raster Index 
        /// </summary>
        /// <param name="sourceLayer">Source URI of the layer to use for computing raster index </param>
        /// <param name="fxURI">FX Preset URI </param>
        /// <param name="fxArgs">Fx args </param>
        /// <param name="parentLayerUri">Map member uri of the parent layer </param>
        /// <param name="layerName">name of the layer</param>
        Task<string> ComputeRasterIndexAsync(string sourceLayer, string fxURI, IReadOnlyDictionary<string, object> fxArgs, string parentLayerUri, string layerName);

        /// <summary>
        /// The four cloud folder calls are synchronous and report their outcome only as a bool.
        /// </summary>
        bool CloudFolderExists(string folder);
        bool CreateCloudFolder(string folder);
        bool DeleteCloudFolder(string folder);
        bool RenameCloudFolder(string oldPath, string newPath);
    }
}
