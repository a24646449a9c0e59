using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service
{
    /// <summary>
    /// Helpers of the catalog dataset: the order its items draw in (imagery at the bottom, then
    /// elevation, shaded relief, lines and points on top).
    /// </summary>
    internal class CatalogDatasetUtils
    {
        public static CatalogDatasetUtils Instance { get; } = new CatalogDatasetUtils();

        public const int DrawOrderImagery = 0;
        public const int DrawOrderElevation = 10;
        public const int DrawOrderShadedRelief = 20;
        public const int DrawOrderAreas = 30;
        public const int DrawOrderLines = 40;
        public const int DrawOrderPoints = 50;
        public const int DrawOrderOther = 60;

        /// <summary>
        /// The draw order of a product of the type.
        /// </summary>
        public int GetDrawOrder(ProjectProductTypeEnum type)
        {
            switch (type)
            {
                case ProjectProductTypeEnum.Orthomosaic:
                case ProjectProductTypeEnum.ClippedOrthomosaic:
                case ProjectProductTypeEnum.OrthomosaicTiles:
                case ProjectProductTypeEnum.UserAddedOrthomosaic:
                case ProjectProductTypeEnum.Ndvi:
                case ProjectProductTypeEnum.ClippedNdvi:
                    return DrawOrderImagery;
                case ProjectProductTypeEnum.Dsm:
                case ProjectProductTypeEnum.Dtm:
                case ProjectProductTypeEnum.ClippedDsm:
                case ProjectProductTypeEnum.ClippedDtm:
                case ProjectProductTypeEnum.UserAddedDsm:
                case ProjectProductTypeEnum.UserAddedDtm:
                    return DrawOrderElevation;
                case ProjectProductTypeEnum.DsmHillshade:
                case ProjectProductTypeEnum.DtmHillshade:
                case ProjectProductTypeEnum.DsmShadedRelief:
                case ProjectProductTypeEnum.DtmShadedRelief:
                case ProjectProductTypeEnum.ClippedDsmHillshade:
                case ProjectProductTypeEnum.ClippedDtmHillshade:
                case ProjectProductTypeEnum.ClippedDsmShadedRelief:
                case ProjectProductTypeEnum.ClippedDtmShadedRelief:
                    return DrawOrderShadedRelief;
                case ProjectProductTypeEnum.ProjectArea:
                case ProjectProductTypeEnum.ClipArea:
                case ProjectProductTypeEnum.InspectionAOIs:
                case ProjectProductTypeEnum.MapNotesPolygon:
                case ProjectProductTypeEnum.MensurationPolygon:
                    return DrawOrderAreas;
                case ProjectProductTypeEnum.DsmContours:
                case ProjectProductTypeEnum.DtmContours:
                case ProjectProductTypeEnum.ClippedDsmContours:
                case ProjectProductTypeEnum.ClippedDtmContours:
                case ProjectProductTypeEnum.FlightLines:
                case ProjectProductTypeEnum.InspectionLines:
                case ProjectProductTypeEnum.MapNotesLine:
                case ProjectProductTypeEnum.MensurationLine:
                    return DrawOrderLines;
                case ProjectProductTypeEnum.ImageCenters:
                case ProjectProductTypeEnum.Gcp:
                case ProjectProductTypeEnum.InspectionPoints:
                case ProjectProductTypeEnum.MapNotesPoint:
                case ProjectProductTypeEnum.MensurationPoint:
                    return DrawOrderPoints;
                default:
                    return DrawOrderOther;
            }
        }

        /// <summary>
        /// The draw order of a portal item of the type (imagery services at the bottom, feature
        /// services on top).
        /// </summary>
        public int GetDrawOrder(PortalItemType type)
        {
            switch (type)
            {
                case PortalItemType.ImageService:
                case PortalItemType.MapService:
                case PortalItemType.VectorTileService:
                    return DrawOrderImagery;
                case PortalItemType.FeatureService:
                    return DrawOrderPoints;
                default:
                    return DrawOrderOther;
            }
        }

        /// <summary>
        /// The product type of a catalog item's output type (the product of the same name); Unknown
        /// for the output types that are no product (flight data, measurements, map notes,
        /// inspection features, portal items).
        /// </summary>
        public ProjectProductTypeEnum D2MOutputItemTypeToProductType(D2MOutputItemType type)
        {
            switch (type)
            {
                case D2MOutputItemType.Unknown:
                case D2MOutputItemType.PortalItem:
                    return ProjectProductTypeEnum.Unknown;
            }
            return Enum.TryParse(type.ToString(), out ProjectProductTypeEnum productType) ? productType : ProjectProductTypeEnum.Unknown;
        }

        /// <summary>
        /// The type of a catalog item's output as the user reads it: the product's stored name
        /// ("DSM Clip"), the project geodatabase's name of the dataset, or the type's own name.
        /// </summary>
        public string D2MOutputItemTypeToDisplayType(D2MOutputItemType type)
        {
            switch (type)
            {
                case D2MOutputItemType.FlightData:
                    return Properties.OutputProjectGdbNames.FlightData;
                case D2MOutputItemType.Measurements:
                    return Properties.OutputProjectGdbNames.Measurements;
                case D2MOutputItemType.MapNotes:
                    return Properties.OutputProjectGdbNames.MapNotes;
                case D2MOutputItemType.InspectionFeatures:
                    return Properties.OutputProjectGdbNames.InspectionFeatures;
            }
            var productType = D2MOutputItemTypeToProductType(type);
            if (productType == ProjectProductTypeEnum.Unknown)
                return type.ToString();
            return typeof(ProjectProductTypeEnum).GetField(productType.ToString())
                       ?.GetCustomAttributes(typeof(EnumMemberAttribute), false).OfType<EnumMemberAttribute>().FirstOrDefault()?.Value
                   ?? productType.ToString();
        }

        /// <summary>
        /// The type of a portal item as the user reads it: the portal's own display type, else the
        /// item type's name.
        /// </summary>
        public string PortalItemTypeToDisplayType(PortalItemType type, string displayType, string title)
        {
            if (!string.IsNullOrWhiteSpace(displayType))
                return displayType;
            return type == PortalItemType.Unknown ? title ?? string.Empty : type.ToString();
        }

        /// <summary>
        /// The item source the catalog stores for an item at the path: a JSON object with the path,
        /// as a portal item's source holds its id and portal.
        /// </summary>
        public string SerializeItemSourceFromPath(string path)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new System.Collections.Generic.Dictionary<string, string> { { "path", path } });
        }

        /// <summary>
        /// The path of the first catalog dataset of the type that a catalog layer of the project's
        /// map (then of its scene) shows; empty when there is none. Runs on the QueuedTask thread.
        /// </summary>
        public async Task<string> GetCatalogDatasetInProjectAsync(IDroneProject project, CatalogDatasetTypeEnum type)
        {
            if (project is not MapSupportDroneProject msdp)
                return string.Empty;
            foreach (var mapUri in new[] { msdp.MapViewLayersInfo?.MapUri, msdp.SceneViewLayersInfo?.MapUri })
            {
                if (string.IsNullOrWhiteSpace(mapUri))
                    continue;
                var map = Drone2MapModule.MappingInternal?.FindMap(mapUri);
                if (map == null)
                    continue;
                foreach (var layer in map.GetLayersAsFlattenedList().OfType<CatalogLayer>())
                {
                    var path = layer.GetPath()?.LocalPath;
                    if (string.IsNullOrEmpty(path))
                        continue;
                    var catalog = new Model.CatalogDataset(path);
                    await catalog.InitializeAsync();
                    if (catalog.CatalogType == type)
                        return path;
                }
            }
            return string.Empty;
        }
    }
}
