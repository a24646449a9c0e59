/*
 * Makes the tile package that a tile layer share uploads. The override checks the parameters, the
 * project and the item, then hands a temporary package path and the chosen levels to the project's
 * tile package creator. The creator's response goes back to the base unchanged.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing
{
    /// <summary>
    /// Shares 2D products as hosted tile layers: the project's tile package creator packages the
    /// product's layer, which the base uploads and publishes.
    /// </summary>
    internal class TileLayerShareService : TileLayerShareServiceBase
    {
        /// <summary>
        /// A single instance is built lazily on first use; the constructor is private.
        /// </summary>
        private static readonly Lazy<TileLayerShareService> _instance = new Lazy<TileLayerShareService>(() => new TileLayerShareService());

        public static TileLayerShareService Instance => _instance.Value;

        private TileLayerShareService()
        {
        }

        protected override async Task<TilePackageCreationResponse> GenerateTilePackageAsync(IShareItem item, IShareItemParameters itemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            var result = new TilePackageCreationResponse();
            // If the parameters are the wrong type, or the current project is not a
            // MapSupportDroneProject, the method returns an otherwise empty response with only
            // Message set.
            if (itemParameters is not TileLayerShareItemParameters tileParameters || Drone2MapModule.Instance.D2MService.CurrentD2MProject is not MapSupportDroneProject project)
            {
                result.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                return result;
            }
            // The pattern requires an output product item whose Output is not null, and binds it
            // for the steps below.
            if (item is not OutputProductShareItem { Output: not null } outputProductShareItem)
            {
                result.Message = Properties.Sharing.CouldNotUploadTilePackage;
                return result;
            }

            // IsTpkx picks both this extension and the export cache type below, so the two must
            // stay in step.
            string extension = tileParameters.IsTpkx ? ".tpkx" : ".tpk";
            // A new GUID names each package so repeated shares do not share a name. MakeFileName
            // leaves it as is, since a GUID and an extension hold only valid characters.
            string tilePackagePath = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), PortalHelper.MakeFileName($"{Guid.NewGuid()}{extension}"));
            var tilePackageCreationParameters = new TilePackageCreationParameters
            {
                OutputProduct = outputProductShareItem.Output,
                OutputTilePackagePath = tilePackagePath,
                ExportCacheType = tileParameters.IsTpkx ? "TILE_PACKAGE_TPKX" : "TILE_PACKAGE",
                MinTileLevel = tileParameters.MinTileLevel,
                MaxTileLevel = tileParameters.MaxTileLevel,
                UseItemSpatialReferenceForService = tileParameters.UseItemSpatialReferenceForService
            };
            LogToProject($"Generating tile package for {outputProductShareItem.Label}");
            return await DerivativeProductService.Instance.TilePackageCreator.CreateTilePackageAsync(project, tilePackageCreationParameters, token);
        }
    }
}
