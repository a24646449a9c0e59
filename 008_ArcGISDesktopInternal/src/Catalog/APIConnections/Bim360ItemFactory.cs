/*
 * Turns BIM 360 records from the Forge API into Catalog items. Hubs, projects and folders become
 * Bim360FolderProjectItem containers, and their property strings carry the IDs that their own
 * fetch later parses. Drawing files become Bim360ProjectItem leaves. For folders and drawings, a
 * Bim360CloudFileItem is serialized to JSON and stored as the "manifest" property. Drawing items
 * also get a cached thumbnail and a list of companion support files picked from their folder's
 * siblings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using Newtonsoft.Json;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360ItemFactory
    {
        /// <summary>
        /// Entry point used by the container items. It returns null when the record has no
        /// attributes, when the cloud service is missing, or when the item type is not one of the
        /// four handled cases.
        /// </summary>
        internal static Item CreateModel(Bim360ItemType itemType, Datum itemData, string parentGuid, Bim360Cloud bim360cloud, List<Bim360AuxFile> auxItems = null)
        {
            if (itemData?.Attributes == null || bim360cloud == null)
            {
                return null;
            }

            switch(itemType)
            {
                case Bim360ItemType.Project:
                    {   
                        return CreateProject(itemData, parentGuid, bim360cloud);                      
                    }
                case Bim360ItemType.Folder:
                    {
                        return CreateFolder(itemData, parentGuid, bim360cloud);                        
                    }
                case Bim360ItemType.Item:
                    {
                        return CreateItem(itemData, parentGuid, bim360cloud, auxItems);                        
                    }
                case Bim360ItemType.Hub:
                    {
                        return CreateHub(itemData, parentGuid, bim360cloud);
                    }
                default:
                    return null;
            }           
        }

        /// <summary>
        /// The hub ID alone becomes the property value, which matches FetchHubContents, since it
        /// expects exactly one comma-separated value.
        /// </summary>
        private static Item CreateHub(Datum itemData, string parentGuid, Bim360Cloud bim360cloud)
        {
            var item = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
            {
                typeID = "bimCloud_hub",
                // name
                name = itemData.Attributes.Name,
                // guid
                guid = itemData.Id,
                // title
                title = itemData.Attributes.Name,
                // isContainer
                isContainer = "true",
                // lastModifiedTime
                lastModifiedTime = itemData.Attributes.LastModifiedTime?.ToString(),

                // propertyNames
                propertyNames = "hubID",
                // propertyValues
                propertyValues = $"{itemData.Id}"
            };

            // Type information is updated only when an IItemInfoService is registered; otherwise
            // the item keeps the fields set above.
            ServiceManager.Find<IItemInfoService>()?.UpdateTypeInfo(ref item);

            return new Bim360FolderProjectItem(item, bim360cloud);
        }

        /// <summary>
        /// Here parentGuid is the hub ID passed by FetchHubContents. That gives property values
        /// such as "b360,h1", which FetchProjectContents splits back into the domain and the hub
        /// ID.
        /// </summary>
        private static Item CreateProject(Datum itemData, string parentGuid, Bim360Cloud bim360cloud)
        {
            var item = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
            {
                typeID = "bimCloud_project",                
                // name
                name = itemData.Attributes.Name,
                // guid
                guid = itemData.Id,
                // title
                title = itemData.Attributes.Name,
                // isContainer
                isContainer = "true",
                // lastModifiedTime
                lastModifiedTime = itemData.Attributes.LastModifiedTime?.ToString(),

                // propertyNames
                propertyNames = $"domain,parentID",
                // propertyValues
                propertyValues = $"{"b360"},{parentGuid}"
            };

            ServiceManager.Find<IItemInfoService>()?.UpdateTypeInfo(ref item);

            return new Bim360FolderProjectItem(item, bim360cloud);
        }

        /// <summary>
        /// parentGuid must be "hubId/projectId"; any other number of '/' tokens returns null. For
        /// example, "h1/p1" gives hub "h1" and project "p1".
        /// </summary>
        private static Item CreateFolder(Datum itemData, string parentGuid, Bim360Cloud bim360cloud)
        {
            string folderName = itemData.Attributes.Name;

            // split parentGuid (path) into tokens
            string[] ary = parentGuid.Split('/');
            if (ary.Count() != 2)
                return null;

            // top is hubId, second is projectId
            string hubId = ary.First();
            string projectId = ary.Last();

            // construct serialized json for CloudCad Item
            string jsonItem;
            // The folder manifest has no item ID; the folder's own ID goes in folderId.
            jsonItem = JsonConvert.SerializeObject(new Bim360CloudFileItem()
            {
                source = FileSource.BIM360,
                type = SourceType.Folder,
                hubId = hubId,
                projectId = projectId,
                itemId = null,
                folderId = itemData.Id,
                sourceFileName = folderName,         
                viewUrl = itemData.Links?.WebView?.Href?.AbsoluteUri
            }, ForgeJsonConverter.Settings);

            // Names and values line up by position, so both strings must keep five entries in the
            // same order. FetchFolderContents later reads hubId, parentId (the project) and
            // folderId from them.
            string propertyNames = "domain|folderId|parentId|hubId|manifest";
            string propValuesFormat = "{0}|{1}|{2}|{3}|{4}";
            string propertyValues = string.Format(propValuesFormat, "b360", itemData.Id, projectId, hubId, jsonItem);
                
            // The web view link is used as the catalog path, the URL and the description; it is
            // null when the record has no link.
            var item = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
            {
                typeID = "bimCloud_folder",
                // name
                name = folderName,
                // title
                title = folderName,
                // guid
                guid = itemData.Id,
                // lastModifiedTime
                lastModifiedTime = itemData.Attributes.LastModifiedTime?.ToString(),
                // isContainer
                isContainer = "true",

                // propertyNames
                propertyNames = propertyNames,
                // propertyValues
                propertyValues = propertyValues,
                // set Catalog Path
                catalogPath = itemData.Links?.WebView?.Href?.AbsoluteUri,
                // url
                url = itemData.Links?.WebView?.Href?.AbsoluteUri,
                // description
                description = itemData.Links?.WebView?.Href?.AbsoluteUri
            };

            ServiceManager.Find<IItemInfoService>()?.UpdateTypeInfo(ref item);
                    
            return new Bim360FolderProjectItem(item, bim360cloud);
        }

        /// <summary>
        /// Builds a leaf item for a drawing file. parentGuid must hold at least
        /// "hubId/projectId/folderId". One metadata request is made per item. The item is dropped
        /// when the metadata is missing, has no storage URL, or the name lacks one of the five
        /// recognized drawing extensions.
        /// </summary>
        private static Item CreateItem(Datum itemData, string parentGuid, Bim360Cloud bim360cloud, List<Bim360AuxFile> auxItems = null)
        {
            // split parentGuid (path) into tokens
            string[] ary = parentGuid.Split('/');
            if (ary.Count() < 3)
                return null;

            // first is hubId, second is ids
            string hubId = ary[0];
            string projectId = ary[1];
            string folderId = ary[2];

            // Blocks on the request. The storage URL, version and composite flag all come from the
            // first included record of the response.
            Bim360ItemMetadataResponse metadataResponse = bim360cloud.GetItemMetadata(projectId, itemData.Id).Result;
            if(metadataResponse == null)
            {
                return null;
            }

            var itemUrl = metadataResponse.GetStorageLocation();
            B360Region region = bim360cloud.GetRegion(hubId);
            var version = metadataResponse.GetVersion();
            var isCompositeDesign = metadataResponse.GetIsCompositeDesign();

            var webView = itemData.Links?.WebView?.Href?.AbsoluteUri;

            // construct serialized json for CloudCad Item
            if (!string.IsNullOrEmpty(itemUrl))
            {
                var info = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
                {
                    typeID = "bimCloud_item",
                    // name
                    name = itemData.Attributes.DisplayName,
                    // title                
                    title = itemData.Attributes.DisplayName,
                    // guid
                    guid = itemData.Id,
                    // isContainer
                    isContainer = "false",

                    // lastModifiedTime
                    lastModifiedTime = itemData.Attributes.LastModifiedTime?.ToString()
                };

                // The extension check ignores case through ToLower. For example, "Plan.DWG"
                // becomes bimCloud_dwg, while "notes.pdf" stays bimCloud_item and is rejected
                // below.
                string itemName = itemData.Attributes.DisplayName.ToLower();
                if (itemName.EndsWith(".dwg"))
                    info.typeID = "bimCloud_dwg";
                else if (itemName.EndsWith(".dxf"))
                    info.typeID = "bimCloud_dxf";
                else if (itemName.EndsWith(".dgn"))
                    info.typeID = "bimCloud_dgn";
                else if (itemName.EndsWith(".rvt"))
                    info.typeID = "bimCloud_rvt";
                else if (itemName.EndsWith(".ifc"))
                    info.typeID = "bimCloud_ifc";

                if (info.typeID == "bimCloud_item")
                {
                    // not interested in any other type
                    return null;
                }

                // Thumbnails are cached in the temp folder under the item ID, with invalid file
                // name characters replaced by '_'. A later build of the same item reuses that file
                // instead of downloading it again.
                string thumbnailUrl= metadataResponse.GetThumbnailUrl();
                if (!string.IsNullOrEmpty(thumbnailUrl))
                {
                    var tmpDir = Path.GetTempPath();
                    var tmpFileName = string.Join("_", itemData.Id.Split(Path.GetInvalidFileNameChars())) + ".png";
                    string tmpPath = Path.Combine(tmpDir, tmpFileName);

                    bool hasFileError = false;
                    if (!File.Exists(tmpPath))
                    {
                        // create temporary thumbnail now
                        var thumbnailResponse = bim360cloud.DownloadThumbnail(thumbnailUrl).Result;
                        if (!string.IsNullOrWhiteSpace(thumbnailResponse))
                        {
                            // The download result is read as base64 text; text that is not valid
                            // base64 makes Convert.FromBase64String throw.
                            var bytes = Convert.FromBase64String(thumbnailResponse);

                            if (bytes != null && bytes.Length > 0)
                            {
                                // write to file
                                try
                                {
                                    File.WriteAllBytes(tmpPath, bytes);
                                }
                                catch (IOException)
                                {
                                    hasFileError = true;
                                }

                            }
                        }
                    }

                    // The path is kept unless writing the file raised an IOException.
                    if (!hasFileError)
                    {
                        info.thumbnailPath = tmpPath;
                    }
                }

                // create model
                var cloudCadFileItem = new Bim360CloudFileItem()
                {
                    source = FileSource.BIM360,
                    type = SourceType.Item,

                    sourceFileName = itemData.Attributes.DisplayName,
                    region = region,
                    hubId = hubId,
                    projectId = projectId,
                    folderId = folderId,
                    itemId = itemData.Id,
                    viewUrl = webView,
                    version = version
                };

                // Picks support files from the folder's siblings. supportFiles holds files with
                // the same root name, ignoring case; for example, "Site.dwg" matches "site.prj".
                // supportFiles2 holds civil surface files whose name starts with the root and ends
                // in .mms or .grs. projectionFile holds shared files named esri_cad or having a
                // universal extension.
                if(auxItems != null)
                {
                    string itemRoot = Path.GetFileNameWithoutExtension(itemData.Attributes.DisplayName);
                                        
                    var supportFiles = auxItems.Where(x => { return x.fileNameRoot.Equals(itemRoot, StringComparison.CurrentCultureIgnoreCase); });
                    var supportFiles2 = auxItems.Where(x => { return x.fileName.StartsWith(itemRoot, StringComparison.CurrentCultureIgnoreCase) && Bim360CloudFileItem.CivilSurfaceSupportFileExtensions.Any(x.fileName.EndsWith); });

                    var projectionFile = auxItems.Where(x => { return x.fileNameRoot.Equals("esri_cad", StringComparison.CurrentCultureIgnoreCase) || x.fileName.EndsWith(".uprj") || x.fileName.EndsWith(".uwld3"); }).ToList();
                    
                    // The Copy() of each match forms the list that is stored in the manifest.
                    var totalList = supportFiles.Select(x => x.Copy()).Concat(supportFiles2.Select(x => x.Copy())).ToList();
                    
                    // Shared files only fill gaps. A shared .prj, or failing that a .uprj, is
                    // added only when the drawing has no .prj of its own.
                    if(projectionFile.Count > 0)
                    {
                        // add corresponding prj file
                        if(supportFiles.FirstOrDefault(x => { return x.fileName.EndsWith(".prj", StringComparison.OrdinalIgnoreCase); }) == null)
                        {
                            var match = projectionFile.Find(x => { return x.fileName.EndsWith(".prj"); });
                            if (match != null)
                            {
                                totalList.Add(match);
                            }
                            else
                            {
                                // universal
                                match = projectionFile.Find(x => { return x.fileName.EndsWith(".uprj"); });
                                if (match != null)
                                {
                                    totalList.Add(match);
                                }
                            }
                        }

                        // A shared world file is added only when the drawing has neither its own
                        // .wld3 nor its own .wld. The files are tried in the order .wld3, then
                        // .wld, then .uwld3.
                        bool add_uwld = false;
                        if(supportFiles.FirstOrDefault(x => { return x.fileName.EndsWith(".wld3", StringComparison.OrdinalIgnoreCase); }) == null)
                        {
                            add_uwld = true;
                        }
                        bool add_wld = false;
                        if(add_uwld)
                        {
                            add_wld = supportFiles.FirstOrDefault(x => { return x.fileName.EndsWith(".wld", StringComparison.OrdinalIgnoreCase); }) == null;
                        }

                        if(add_uwld && add_wld)
                        {
                            // add corresponding wld, wld3 file
                            var match = projectionFile.FirstOrDefault(x => { return x.fileName.EndsWith(".wld3"); });
                            if (match != null)
                            {
                                totalList.Add(match);
                            }
                            else
                            {
                                match = projectionFile.FirstOrDefault(x => { return x.fileName.EndsWith(".wld"); });
                                if(match != null)
                                {
                                    totalList.Add(match);
                                }
                                else
                                {
                                    match = projectionFile.FirstOrDefault(x => { return x.fileName.EndsWith(".uwld3"); });
                                    if(match != null)
                                    {
                                        totalList.Add(match);
                                    }
                                }
                                
                            }
                        }
                    }

                    if(totalList.Count > 0)
                    {
                        Bim360AuxFile wld = totalList.FirstOrDefault(x => { return x.fileName.EndsWith(".wld"); });
                        Bim360AuxFile wld3 = totalList.FirstOrDefault(x => { return x.fileName.EndsWith(".wld3"); });
                        // When both a .wld and a .wld3 are in the list, every .wld is removed so
                        // the .wld3 alone applies. For example, Site.wld plus Site.wld3 leaves
                        // only Site.wld3.
                        if (wld != null && wld3 != null)
                        {
                            // remove wld for cad if both wld and wld3 exist.
                            totalList.RemoveAll(x => { return x.fileName.EndsWith(".wld"); });
                        }
                        cloudCadFileItem.supportFiles = totalList;                      
                    }
                }

                // set serialized json
                var jsonItem = JsonConvert.SerializeObject(cloudCadFileItem, ForgeJsonConverter.Settings);

                // Keys and values are joined separately with '|', so each pair must sit at the
                // same position in both strings. parentId keeps the full hub/project/folder path.
                var propertyNames = new Dictionary<string, string>
                {
                    { "domain", "b360" },
                    { "itemId", itemData.Id },
                    { "projectId", projectId },
                    { "parentId", parentGuid },
                    { "hubId", hubId },
                    { "itemURL", itemUrl },
                    { "version", version },
                    { "manifest", jsonItem }
                };

                // Composite designs add two more pairs: the flag and the source file name taken
                // from the metadata.
                if (isCompositeDesign)
                {
                    propertyNames.Add("isCompositeDesign", isCompositeDesign.ToString());
                    propertyNames.Add("sourceFileName", metadataResponse.GetSourceFile());   
                }

                info.propertyNames = string.Join("|", propertyNames.Keys);
                info.propertyValues = string.Join("|", propertyNames.Values);
                
                info.url = webView;
                info.catalogPath = webView;
                info.description = webView;

                ServiceManager.Find<IItemInfoService>()?.UpdateTypeInfo(ref info);
                
                // Unlike the container builders, this one returns a Bim360ProjectItem, which is
                // built without the cloud service.
                var modelItem = new Bim360ProjectItem(info);
                return modelItem;
            }
            return null;
        }
    }
}
