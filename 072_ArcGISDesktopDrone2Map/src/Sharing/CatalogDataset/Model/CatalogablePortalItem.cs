#pragma warning disable 1591

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// Implements ICatalogablePortalItem
    /// </summary>
    internal class CatalogablePortalItem : CatalogableItemBase, ICatalogableItem, ICatalogablePortalItem
    {

        /// <summary>
        /// Set only by the PortalItem constructor; the title/URI/ID constructor leaves it null, so
        /// every member that reads it needs the PortalItem constructor.
        /// </summary>
        private PortalItem _portalItem = null;
        private string _itemID;
        private string _portalUri;
        private PortalAccess _portalAccess;
        /// <summary>
        /// Cached on first read of ItemDate so the creation date is converted once per instance.
        /// </summary>
        private DateOnly? _itemDate = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portalItem"></param>
        public CatalogablePortalItem(PortalItem portalItem)
        {
            // The portal item must be non-null; the display type, label, ID, URI and access are
            // all read from it here.
            _portalItem = portalItem;

            // The display type is worked out from the portal type, the portal's own display type
            // and the title together, so items of the same portal type can show different labels.
            DisplayType = CatalogDatasetUtils.Instance.PortalItemTypeToDisplayType(_portalItem.PortalItemType, _portalItem.DisplayType, _portalItem.Title);
            Label = _portalItem.Title;

            _itemID = _portalItem.ItemID;
            // Stored as a string because ItemSource serializes it into JSON alongside the item ID.
            _portalUri = _portalItem.PortalUri.ToString();
            _portalAccess = _portalItem.Access;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CatalogablePortalItem(string title, string portalUri, string itemID)
        {

            // Only the label, URI and ID are set here; DisplayType and PortalAccess keep their
            // defaults.
            Label = title;

            _portalUri = portalUri;
            _itemID = itemID;
        }

        /// <inheritdoc/>
        public override string ItemName
        {
            get
            {
                return _portalItem.Title;
            }
        }

        /// <inheritdoc/>
        public override string ItemTitle
        {
            get
            {
                return _portalItem.Title;
            }
        }

        /// <inheritdoc/>
        public override CatalogDatasetItemType ItemType
        {
            get
            {
                // Portal types with no case here fall back to FEATURE_SERVICE, so new portal types
                // are listed as feature services until a case is added.
                switch (_portalItem.PortalItemType)
                {
                    case PortalItemType.FeatureService:
                        return CatalogDatasetItemType.FEATURE_SERVICE;
                    case PortalItemType.ImageService:
                        // An image service whose display type is exactly "Elevation Layer" is
                        // treated as an elevation layer; any other display type stays an image
                        // service.
                        if (_portalItem.DisplayType == "Elevation Layer")
                            return CatalogDatasetItemType.ELEVATION_LAYER;
                        else
                            return CatalogDatasetItemType.IMAGE_SERVICE;
                    case PortalItemType.MapService:
                        var displayType = _portalItem.DisplayType;
                        // Both branches return MAP_SERVICE, so tile layers and other map servers
                        // get the same catalog type.
                        return displayType == "Tile Layer" ? CatalogDatasetItemType.MAP_SERVICE : CatalogDatasetItemType.MAP_SERVICE;
                    case PortalItemType.MobileMapLayer:
                        return CatalogDatasetItemType.MAP_SERVICE;
                    case PortalItemType.SceneService:
                        return CatalogDatasetItemType.SCENE_SERVICE;
                    case PortalItemType.VectorTileService:
                        return CatalogDatasetItemType.VECTOR_TILE_SERVICE;
                    case PortalItemType.WMS:
                        return CatalogDatasetItemType.WMS;
                    case PortalItemType.WFS:
                        return CatalogDatasetItemType.WFS;
                    case PortalItemType.WMTS:
                        return CatalogDatasetItemType.WMTS;
                    default:
                        return CatalogDatasetItemType.FEATURE_SERVICE;
                }


            }
        }

        /// <inheritdoc/>
        public override string ItemSource
        {
            get
            {
                // The key names "itemid" and "portalURL" form the serialized source, so readers of
                // this JSON depend on them staying unchanged.
                var metadata = new Dictionary<string, string>
                    {
                        {"itemid", _itemID },
                        {"portalURL", _portalUri }
                    };

                return Newtonsoft.Json.JsonConvert.SerializeObject(metadata);
            }
        }

        /// <summary>
        /// Gets the PortalCommunity item type of the catalog dataset item
        /// </summary>
        public PortalItemType PortalItemType
        {
            get
            {
                return _portalItem.PortalItemType;
            }
        }

        /// <inheritdoc/>
        public override DateOnly ItemDate
        {
            get
            {
                // The conversion drops the time of day, so two items created on the same day share
                // one ItemDate.
                if (_itemDate == null)
                    _itemDate = DateOnly.FromDateTime(_portalItem.Created);
                return (DateOnly)_itemDate;
            }
        }

        /// <inheritdoc/>
        public override int DrawOrder
        {
            get
            {
                return CatalogDatasetUtils.Instance.GetDrawOrder(_portalItem.PortalItemType);
            }
        }

        //return the extent of this item for creating MD, XML
        /// <inheritdoc/>
        public override Task<string> GetExtentAsync()
        {
            // Items built from the title/URI/ID constructor have no portal item, so they report an
            // empty extent rather than failing.
            if (_portalItem == null)
            {
                return Task.FromResult(String.Empty);
            }
            Envelope extent = null;
            try
            {
                // The item info bounds are taken as WGS84 coordinates; if building the envelope
                // throws, the error is logged and an empty string is returned.
                extent = EnvelopeBuilder.CreateEnvelope(_portalItem.ItemInfoValue.xMin, _portalItem.ItemInfoValue.yMin, _portalItem.ItemInfoValue.xMax, _portalItem.ItemInfoValue.yMax, SpatialReferences.WGS84);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(GetExtentAsync));
            }
            // An empty string, never null, means no extent is known.
            return Task.FromResult(extent == null ? String.Empty : extent.ToXml());
        }

        /// <inheritdoc/>
        public override mitaDorType ShapeType
        {
            // Portal items are always described by a polygon footprint, whatever their portal
            // type.
            get => mitaDorType.mitaDorPolygon;
        }

        /// <summary>
        /// PortalCommunity item ID, e.g. gdgerkjaskdjttkaljt
        /// </summary>
        public string PortalItemID
        {
            get
            {
                return _itemID;
            }
        }

        /// <summary>
        /// PortalCommunity instance URI to item's portal
        /// </summary>
        public string PortalItemUri
        {
            get
            {
                return _portalUri;
            }
        }

        /// <summary>
        /// Determines the sharing level of the item (e.g. only accessible to the owner, or all organization users)
        /// </summary>
        public PortalAccess PortalAccess
        {
            get
            {
                return _portalAccess;
            }
        }
    }

    /// <summary>
    /// Implements ICatalogableProjectItem
    /// </summary>
    internal class CatalogableProjectItem : CatalogableItemBase, ICatalogableItem, ICatalogableProjectItem
    {
        /// <summary>
        /// Maps each catalog item type to the project output types stored under it; an output type
        /// missing from every list falls back to FEATURE_CLASS in ItemType.
        /// </summary>
        private static Dictionary<CatalogDatasetItemType, List<ProjectProductTypeEnum>> _datatypeMap = new Dictionary<CatalogDatasetItemType, List<ProjectProductTypeEnum>>()
        {
            {
                CatalogDatasetItemType.FEATURE_CLASS, new List<ProjectProductTypeEnum>()
                {
                    ProjectProductTypeEnum.ImageCenters,
                    ProjectProductTypeEnum.FlightLines,
                    ProjectProductTypeEnum.Gcp,
                    ProjectProductTypeEnum.DsmContours,
                    ProjectProductTypeEnum.DtmContours,
                    ProjectProductTypeEnum.ClippedDsmContours,
                    ProjectProductTypeEnum.ClippedDtmContours,
                }
            },
            {
                CatalogDatasetItemType.RASTER_DATASET, new List<ProjectProductTypeEnum>()
                {
                    ProjectProductTypeEnum.Orthomosaic,
                    ProjectProductTypeEnum.Dsm,
                    ProjectProductTypeEnum.Dtm,
                    ProjectProductTypeEnum.ClippedOrthomosaic,
                    ProjectProductTypeEnum.ClippedDsm,
                    ProjectProductTypeEnum.ClippedDtm,
                    ProjectProductTypeEnum.DsmShadedRelief,
                    ProjectProductTypeEnum.DtmShadedRelief,
                    ProjectProductTypeEnum.ClippedDsmShadedRelief,
                    ProjectProductTypeEnum.ClippedDtmShadedRelief,
                }
            },
            {
                CatalogDatasetItemType.SCENE_LAYER_PACKAGE, new List<ProjectProductTypeEnum>()
                {
                    ProjectProductTypeEnum.SlpkMesh,
                    ProjectProductTypeEnum.SlpkMesh3D,
                    ProjectProductTypeEnum.SlpkMeshDSM,
                    ProjectProductTypeEnum.SlpkDSMPointCloud,
                    ProjectProductTypeEnum.ClippedSlpkDSMPointCloud,
                    ProjectProductTypeEnum.SlpkPointCloud,
                    ProjectProductTypeEnum.ClippedSlpkMesh3D,
                    ProjectProductTypeEnum.ClippedSlpkMeshDSM,
                    ProjectProductTypeEnum.ClippedSlpkPointCloud,
                }
            },
            {
                CatalogDatasetItemType.LAS_DATASET, new List<ProjectProductTypeEnum>()
                {
                    ProjectProductTypeEnum.LasPointCloud,
                    ProjectProductTypeEnum.ClippedLasPointCloud,
                    ProjectProductTypeEnum.MergedLasPointCloud,
                    ProjectProductTypeEnum.MergedDSMLasPointCloud,
                    ProjectProductTypeEnum.DSMPointCloud,
                    ProjectProductTypeEnum.ClippedDSMPointCloud,
                }
            },
        };

        protected IDroneProject _project = null;
        protected IProjectOutput _defaultOutput = null;

        private DateOnly? _itemDate = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        public CatalogableProjectItem(IDroneProject project, IList<IProjectOutput> outputs)
        {
            _project = project;
            // A null outputs list leaves the item with no outputs and no default output.
            if (outputs != null)
                _outputs.AddRange(outputs);

            // The first output that implements ICatalogable becomes the default; if none does, the
            // default is null and members that read it, such as ItemName, ItemType and ItemPath,
            // will fail.
            _defaultOutput =
                outputs != null ? outputs.FirstOrDefault(_ => _ is ICatalogable) : null;

            // Runs in the constructor, so the default output must already be set for
            // D2MOutputItemType to read its type.
            DisplayType =
                CatalogDatasetUtils.Instance.D2MOutputItemTypeToDisplayType(D2MOutputItemType);
        }

        /// <summary>
        /// The project associated with this catalog item
        /// </summary>
        public IDroneProject Project => _project;

        /// <summary>
        /// Output associated with this catalog item (in the case that multiple outputs of the same type
        /// exist such as when multiple orthmosaics are created per project, this is just one example of
        /// those)
        /// </summary>
        public virtual IProjectOutput Output => _defaultOutput;

        /// <summary>
        /// Project name
        /// </summary>
        public string ProjectName
        {
            get
            {
                return _project.Name;
            }
        }

        /// <summary>
        /// Sanitized project name where any invalid feature class/variable name characters are replaced
        /// in order to create a valid feature class/dataset name
        /// </summary>
        public string SanitizedProjectName
        {
            get
            {
                // Whether the sanitizing uses the updated catalog path format is decided globally
                // here, while RelativeSharedStoragePath checks the format per project.
                return DatasetUtils.Instance.SanitizeFeatureClassName(_project.Name,
                                                                      CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat());
            }
        }

        /// <inheritdoc/>
        public override string ItemName
        {
            get
            {
                return BuildName(SanitizedProjectName, _defaultOutput);
            }
        }

        /// <inheritdoc/>
        public override string ItemTitle
        {
            get
            {
                return ItemName;
            }
        }

        /// <inheritdoc/>
        public override string ItemSource
        {
            get
            {
                return CatalogDatasetUtils.Instance.SerializeItemSourceFromPath(ItemPath);
            }
        }

        /// <inheritdoc/>
        public override string ItemPath
        {
            get
            {
                //When shared storage is enabled this path corresponds to the path where the catalog dataset
                //item should be shared and can be displayed in the Share To Portal Window
                return GetPath();
            }
        }

        private string GetPath()
        {
            // With a shared storage folder the path points into shared storage; otherwise it is
            // the default output's own local path.
            if (!string.IsNullOrEmpty(SharedStorageFolder))
                return System.IO.Path.Combine(SharedStorageFolder, RelativeSharedStoragePath);
            else
                return _defaultOutput.OutputPath;
        }

        /// <summary>
        /// Relative path when publishing to the portal through shared storage datasources
        /// </summary>
        public virtual string RelativeSharedStoragePath
        {
            get
            {
                // The older path format nests the output under this item's project name, e.g.
                // "Site1" joined with "Products\ortho.tif" gives "Site1\Products\ortho.tif".
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(_project))
                    return _project.GetOutputProductRelativePath(Output);
                else
                    return System.IO.Path.Combine(_project.Name,
                                                               _project.GetOutputProductRelativePath(Output));
            }
        }

        /// <inheritdoc/>
        public override int DrawOrder
        {
            get
            {
                // Outputs that are not ICatalogable have no draw order and report -1.
                if (Output is ICatalogable projOutput)
                    return projOutput.DrawOrder;
                return -1;
            }
        }

        /// <inheritdoc/>
        public override CatalogDatasetItemType ItemType
        {
            get
            {
                // Returns the first map entry whose list holds the output type; each output type
                // appears in only one list, so the match is unique.
                if (_datatypeMap.Any(x => x.Value.Contains(_defaultOutput.Type)))
                {
                    return _datatypeMap.FirstOrDefault(x => x.Value.Contains(_defaultOutput.Type)).Key;
                }
                return CatalogDatasetItemType.FEATURE_CLASS;
            }
        }

        /// <summary>
        /// D2M product item type of the catalog dataset item
        /// </summary>
        public virtual D2MOutputItemType D2MOutputItemType
        {
            get
            {
                // Convert between enums 
                // first convert to a string
                if (Enum.TryParse(_defaultOutput?.Type.ToString(), out D2MOutputItemType itemType))
                {
                    return itemType;
                }

                return D2MOutputItemType.Unknown;
            }
        }

        /// <inheritdoc/>
        public override DateOnly ItemDate
        {
            get
            {
                // Uses the file system creation time of the output, so a regenerated output can
                // change the date shown after it is first cached.
                if (_itemDate == null)
                    _itemDate = DateOnly.FromDateTime(File.GetCreationTime(Output.OutputPath));
                return (DateOnly)_itemDate;
            }
        }

        //return the project extent as a string.  Note it uses the full D2MProject object
        /// <inheritdoc/>
        public override async Task<string> GetExtentAsync()
        {
            Envelope env = null;
            // The extent comes from the current drone project rather than from this item's own
            // project, so it is empty when no DroneProject is current.
            if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is DroneProject project)
                env = await project.GetProjectExtentAsync();

            return env == null ? string.Empty : env.ToXml();
        }

        /// <summary>
        /// Local user tracking sharing folder.  This can be different than the project folder location.  If
        /// empty it's treated as the file is not shared locally outside the project
        /// </summary>
        public string SharedStorageFolder
        {
            get;
            set;
        } = null;

        /// <summary>
        /// True if ALL of the project outputs exist and false if any one output does not exist.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OutputsExist()
        {
            // Stays true when there are no outputs, so an empty output list counts as all outputs
            // existing.
            bool exists = true;
            await QueuedTask.Run(async () =>
            {
                // Every output is checked even after one is missing; the result only records
                // whether any was missing.
                foreach (var _output in Outputs)
                {
                    if (!await _output.OutputExistsAsync())
                    {
                        exists = false;
                    }
                }
            });
            return exists;
        }
        protected string BuildName(string projectName, IProjectOutput output)
        {
            var filePath = output.OutputPath;

            // Catalogable outputs supply their own catalog name; other outputs fall back to their
            // output name.
            string outputName = ((output is ICatalogable) ?
                                (output as ICatalogable).CatalogItemName : output.OutputName);

            // E.g. a mesh package "Mesh" at "...\mesh.slpk" becomes "Mesh_slpk", so it does not
            // clash with a raster of the same name.
            if ((ItemType != CatalogDatasetItemType.FEATURE_CLASS) &&
                (System.IO.Path.GetExtension(filePath) == ".slpk"))
                outputName += "_slpk"; //need these suffixes to avoid duplicate item names

            // The match ignores case, so any path containing "LasMerged" or "lasmerged" gets the
            // "_merged" suffix.
            if (filePath.Contains("lasmerged", StringComparison.InvariantCultureIgnoreCase))
                outputName += "_merged";

            //Prefix the project name to the item name if not already present to eliminate 
            //duplicate item names
            if (!outputName.StartsWith(projectName))
                outputName = $"{projectName}_{outputName}";

            return outputName;
        }
    }
}
