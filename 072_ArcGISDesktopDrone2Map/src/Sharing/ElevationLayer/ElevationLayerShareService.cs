/*
 * Turns a raster output product into an elevation tile package (.tpk or .tpkx) for the tile-layer
 * sharing base class. GenerateTilePackageAsync checks the item and parameters and names the
 * package with a GUID in a fresh temp folder. CreateTilePackageInternalAsync then runs three
 * geoprocessing steps in order: Project Raster into the 4326/5773 reference, Manage Tile Cache
 * over that raster, and Export Tile Cache into the package. FinalizeTilePackageCreation deletes
 * the cache folder and turns the file-system result and the cancellation flag into a response.
 * Every step must run on the worker thread and reads the current project through the module
 * singleton, and cancellation is checked only between steps.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer
{
    internal class ElevationLayerShareService : TileLayerShareServiceBase
    {
        protected override bool SetResamplingMethodOnPublish => false;

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the single instance once, thread-safely, on
        /// the first read of Instance, and the private constructor stops other code from making
        /// more.
        /// </summary>
        private static readonly Lazy<ElevationLayerShareService> _instance = new Lazy<ElevationLayerShareService>(() =>
        {
            return new ElevationLayerShareService();
        });

        public static ElevationLayerShareService Instance
        {
            get { return _instance.Value; }
        }

        private ElevationLayerShareService()
        {
            
        }

        /// <summary>
        /// Builds the tile cache and returns its folder path. It returns an empty string when no
        /// project is open or no level-of-detail info is available, and callers test the result
        /// with Directory.Exists, so an empty string counts as failure.
        /// </summary>
        private async Task<string> BuildCacheAsync(TilePackageCreationParameters tilePackageCreationParameters)
        {
            Drone2MapModule.EnsureWorkerThread();
            if (Drone2MapModule.Instance.D2MService.CurrentD2MProject == null)
            {
                return string.Empty;
            }
            // The cache and the scheme file get separate fresh temp folders, so the scheme file
            // never sits inside the cache output.
            string tileCacheFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            string schemeFile = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), "out.xml");
            // Picks where tile levels come from: the output raster, given the LERC format and the
            // scheme path, when the item's own spatial reference is kept, or the fixed Web
            // Mercator levels otherwise.
            LodInfo lodInfo = tilePackageCreationParameters.UseItemSpatialReferenceForService
                ? LodInfoUtils.LoadFromProjectOutput(tilePackageCreationParameters.OutputProduct as RasterOutput, ServiceContracts.D2MTileCacheFormat.LERC, schemeFile)
                : LodInfoUtils.WebMercatorLodInfo;
            if (lodInfo == null)
            {
                return string.Empty;
            }
            // The scheme is imported only if a file now exists at schemeFile. Otherwise the tool
            // uses ARCGISONLINE_ELEVATION_SCHEME and the scheme argument is "#", which
            // geoprocessing reads as the default.
            bool schemeFileExists = File.Exists(schemeFile);
            string projectRasterPath = await ProjectRasterToWgs84Egm96Async(tilePackageCreationParameters.OutputProduct);
            // Min and max tile levels become map scales through lodInfo, so the scale range always
            // matches the tiling scheme chosen above.
            var parameters = Geoprocessing.MakeValueArray(tileCacheFolder,
                                                        "RECREATE_ALL_TILES",
                                                        tilePackageCreationParameters.OutputProduct.OutputName,
                                                        projectRasterPath,
                                                        schemeFileExists ? "IMPORT_SCHEME" : "ARCGISONLINE_ELEVATION_SCHEME",
                                                        schemeFileExists ? schemeFile : "#",
                                                        "#",
                                                        "#",
                                                        "#",
                                                        lodInfo.GetScaleForLevel(tilePackageCreationParameters.MinTileLevel),
                                                        lodInfo.GetScaleForLevel(tilePackageCreationParameters.MaxTileLevel));
            var gpToolInfo = new GPToolInfo(GeoprocessingLabels.GeneratingTileCache,
                                                      "management.ManageTileCache",
                                                      ProjectWorkflowCategory.Sharing,
                                                      parameters);
            await ExecuteGpAsync(gpToolInfo);
            // Points at the cache named OutputName inside tileCacheFolder. This subfolder, not its
            // parent, is what gets exported and later deleted.
            return Path.Combine(tileCacheFolder, tilePackageCreationParameters.OutputProduct.OutputName);
        }

        /// <summary>
        /// Exports the built cache into one package file. The package path is split into folder and
        /// file name because Export Tile Cache takes them as separate arguments, and
        /// ExportCacheType sets the .tpk or .tpkx format.
        /// </summary>
        private async Task ExportCacheToTilePackageAsync(TilePackageCreationParameters tilePackageCreationParameters, string cacheFolder)
        {
            Drone2MapModule.EnsureWorkerThread();
            string outputLocation = Path.GetDirectoryName(tilePackageCreationParameters.OutputTilePackagePath);
            string outputName = Path.GetFileName(tilePackageCreationParameters.OutputTilePackagePath);
            var parameters = Geoprocessing.MakeValueArray(cacheFolder,
                                                                outputLocation,
                                                                outputName,
                                                                tilePackageCreationParameters.ExportCacheType);
            var gpToolInfo = new GPToolInfo(GeoprocessingLabels.GeneratingTilePackage,
                                                      "management.ExportTileCache",
                                                      ProjectWorkflowCategory.Sharing,
                                                      parameters);
            await ExecuteGpAsync(gpToolInfo);
        }

        /// <summary>
        /// Turns the file-system state after both steps into a response. The cache folder is
        /// deleted whenever it exists, and delete errors are ignored. Without cancellation it
        /// returns at the first failure. With cancellation it falls through, so the last block sets
        /// WasCancelled and the cancelled message over any earlier one. Example: cancelled, cache
        /// missing and package missing gives IsSuccess false, WasCancelled true and message
        /// JobWasCancelled. Not cancelled, with both present, gives IsSuccess true and
        /// TilePackagePath set.
        /// </summary>
        private TilePackageCreationResponse FinalizeTilePackageCreation(string tileCacheFolder, string tilePackagePath, bool wasCancelled)
        {
            TilePackageCreationResponse response = new TilePackageCreationResponse();
            if (Directory.Exists(tileCacheFolder))
            {
                try
                {
                    Directory.Delete(tileCacheFolder, true);
                }
                catch { }
            }
            else
            {
                response.IsSuccess = false;
                response.Message = Properties.Sharing.ErrorExportingTileCache;
                if (!wasCancelled)
                {
                    return response;
                }
            }
            if (!File.Exists(tilePackagePath))
            {
                response.IsSuccess = false;
                response.Message = Properties.Sharing.ThereWasAnErrorGeneratingTilePackage;
                if (!wasCancelled)
                {
                    return response;
                }
            }
            else
            {
                response.IsSuccess = true;
                response.TilePackagePath = tilePackagePath;
            }
            if (wasCancelled)
            {
                response.IsSuccess = false;
                response.WasCancelled = true;
                response.Message = Properties.Sharing.JobWasCancelled;
            }
            return response;
        }

        /// <summary>
        /// Runs build, export and finalize in that order, checking the token before each
        /// geoprocessing step. A running tool is not given the token, so cancellation takes effect
        /// at the next check. If the build leaves no cache folder, export is skipped and finalize
        /// reports the cache error.
        /// </summary>
        private async Task<TilePackageCreationResponse> CreateTilePackageInternalAsync(IShareItem item, IShareItemParameters itemParameters, TilePackageCreationParameters tilePackageCreationParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            string tileCacheFolder = string.Empty;
            if (!token.IsCancellationRequested)
            {
                tileCacheFolder = await BuildCacheAsync(tilePackageCreationParameters);
                if (!Directory.Exists(tileCacheFolder))
                {
                    return FinalizeTilePackageCreation(tileCacheFolder, tilePackageCreationParameters.OutputTilePackagePath, token.IsCancellationRequested);
                }
            }
            else
            {
                return FinalizeTilePackageCreation(tileCacheFolder, tilePackageCreationParameters.OutputTilePackagePath, token.IsCancellationRequested);
            }
            if (!token.IsCancellationRequested)
            {
                await ExportCacheToTilePackageAsync(tilePackageCreationParameters, tileCacheFolder);
            }
            return FinalizeTilePackageCreation(tileCacheFolder, tilePackageCreationParameters.OutputTilePackagePath, token.IsCancellationRequested);
        }

        /// <summary>
        /// Requires tile-layer parameters, an open project with logging and geoprocessing support,
        /// and an item that wraps a non-null output. Any failed check returns a response that
        /// carries only an error message.
        /// </summary>
        protected override async Task<TilePackageCreationResponse> GenerateTilePackageAsync(IShareItem item, IShareItemParameters itemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            TilePackageCreationResponse result = new TilePackageCreationResponse();
            if (itemParameters is not TileLayerShareItemParameters tileLayerShareItemParameters || Drone2MapModule.Instance.D2MService.CurrentD2MProject is not LoggingAndGpSupport)
            {
                result.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return result;
            }
            if (item is not OutputProductShareItem outputProductShareItem || outputProductShareItem.Output == null)
            {
                Drone2MapLogger.Error("Cannot create elevation tile package item. Output product is null.", nameof(ElevationLayerShareService), nameof(GenerateTilePackageAsync));
                result.Message = Properties.Sharing.CouldNotUploadTilePackage;
                return result;
            }
            // This folder holds only the package, and the cache is built in a different temp
            // folder by BuildCacheAsync. A fresh folder and a GUID file name keep repeated shares
            // from colliding.
            string tileCacheFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            // The extension and ExportCacheType both follow IsTpkx, so the file name always
            // matches the package format.
            string tilePackageExtension = tileLayerShareItemParameters.IsTpkx ? ".tpkx" : ".tpk";
            string tilePackageName = PortalHelper.MakeFileName($"{Guid.NewGuid()}{tilePackageExtension}");
            string tilePackagePath = Path.Combine(tileCacheFolder, tilePackageName);
            var tilePackageCreationParameters = new TilePackageCreationParameters()
            {
                OutputProduct = outputProductShareItem.Output,
                OutputTilePackagePath = tilePackagePath,
                ExportCacheType = tileLayerShareItemParameters.IsTpkx ? "TILE_PACKAGE_TPKX" : "TILE_PACKAGE",
                MinTileLevel = tileLayerShareItemParameters.MinTileLevel,
                MaxTileLevel = tileLayerShareItemParameters.MaxTileLevel,
                UseItemSpatialReferenceForService = tileLayerShareItemParameters.UseItemSpatialReferenceForService
            };
            LogToProject($"Generating tile cache for {outputProductShareItem.Label}");
            return await CreateTilePackageInternalAsync(item, itemParameters, tilePackageCreationParameters, token);
        }

        /// <summary>
        /// Reads the output's horizontal and vertical WKIDs from its Properties and projects its
        /// raster. It returns an empty string when the raster file is missing, no suitable project
        /// is open or no source spatial reference can be formed.
        /// </summary>
        private async Task<string> ProjectRasterToWgs84Egm96Async(IProjectOutput output)
        {
            Drone2MapModule.EnsureWorkerThread();
            string rasterSource = output?.OutputPath;
            if (string.IsNullOrWhiteSpace(rasterSource) || !File.Exists(rasterSource))
            {
                return string.Empty;
            }
            string sourceHorizontalWkId = string.Empty;
            string sourceVerticalWkId = string.Empty;
            if (output.Properties.TryGetValue("wkid", out object wkidObj))
            {
                sourceHorizontalWkId = wkidObj?.ToString() ?? string.Empty;
            }
            if (output.Properties.TryGetValue("vwkid", out object vwkidObj))
            {
                sourceVerticalWkId = vwkidObj?.ToString() ?? string.Empty;
            }
            if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is LoggingAndGpSupport project)
            {
                SpatialReference sourceSpatialReference = null;
                // Both WKIDs must be present and parse as integers to build the source reference;
                // otherwise the project's spatial reference is used. For example, a "wkid" entry
                // with no "vwkid" entry falls back to the project.
                if (string.IsNullOrWhiteSpace(sourceHorizontalWkId) || string.IsNullOrWhiteSpace(sourceVerticalWkId) || !int.TryParse(sourceHorizontalWkId, out int sourceHorizontalWkidInt) || !int.TryParse(sourceVerticalWkId, out int sourceVerticalWkidInt))
                {
                    sourceSpatialReference = project.ProjectSpatialReference;
                }
                else
                {
                    sourceSpatialReference = SpatialReferenceBuilder.CreateSpatialReference(sourceHorizontalWkidInt, sourceVerticalWkidInt);
                }
                if (sourceSpatialReference == null)
                {
                    return string.Empty;
                }
                string sharingMessage = GeoprocessingLabels.PreparingRasterForShare;
                return await ProjectRasterToWgs84Egm96Async(rasterSource, sourceSpatialReference, sharingMessage);
            }
            return string.Empty;
        }

        /// <summary>
        /// Projects the raster into a temp GeoTIFF in the 4326/5773 reference and returns that temp
        /// path after the tool has run.
        /// </summary>
        private async Task<string> ProjectRasterToWgs84Egm96Async(string rasterSource, SpatialReference rasterSr, string sharingMessage)
        {
            Drone2MapModule.EnsureWorkerThread();
            if (string.IsNullOrWhiteSpace(rasterSource) || !File.Exists(rasterSource))
            {
                return string.Empty;
            }
            if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is LoggingAndGpSupport project)
            {
                // Keeps the source file name in a fresh temp folder and forces a .tif extension:
                // dsm.crf becomes dsm.tif, while dsm.TIF is kept as it is.
                string tempRaster = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), Path.GetFileName(rasterSource));
                string extension = Path.GetExtension(tempRaster);
                if (!(".tif".Equals(extension, StringComparison.InvariantCultureIgnoreCase)))
                {
                    tempRaster = Path.ChangeExtension(tempRaster, ".tif");
                }
                // A vertical transformation is requested only when the source has a vertical
                // system that is neither 5773, the output's own, nor 115700. Otherwise the last
                // tool argument is "#".
                bool applyVerticalTransform = rasterSr.HasVcs && (rasterSr.VcsWkid != 5773 && rasterSr.VcsWkid != 115700);
                SpatialReference outputSr = SpatialReferenceBuilder.CreateSpatialReference(4326, 5773);
                // The default transformation is looked up over the project extent. When none is
                // found, "#" lets the tool use its default.
                string geoTransName = "#";
                Envelope projectExtent = await project.GetProjectExtentAsync();
                string geoTrans = GeometryUtils.Instance.GetDefaultTransformationName(rasterSr, outputSr, projectExtent, applyVerticalTransform); 
                if (!string.IsNullOrWhiteSpace(geoTrans))
                {
                    geoTransName = geoTrans;
                }
                var toolParameters = Geoprocessing.MakeValueArray(rasterSource,
                                                                  tempRaster,
                                                                  outputSr,
                                                                  "#",
                                                                  "#",
                                                                  geoTransName,
                                                                  "#",
                                                                  "#",
                                                                  applyVerticalTransform ? "VERTICAL" : "#");
                var gpToolInfo = new GPToolInfo(sharingMessage,
                              "management.ProjectRaster",
                              ProjectWorkflowCategory.Sharing,
                              toolParameters);
                await ExecuteGpAsync(gpToolInfo);
                // BuildCacheAsync passes this temp GeoTIFF path to Manage Tile Cache as the input
                // raster.
                return tempRaster;
            }
            return string.Empty;
        }
    }
}
