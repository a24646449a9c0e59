/*
 * Represents a BIM 360 hub, project or folder as a Catalog container item and fills in its
 * children on demand. Fetch chooses one of three lazy loaders by TypeID. A hub pages through its
 * projects, a project lists its top folders, and a folder lists its subfolders and drawing items.
 * Each loader reads identifiers from the property string that Bim360ItemFactory wrote for the
 * item, then hands each returned record back to that factory to build the child item. The shared
 * IsLoading flag stops a second Fetch from starting while one is in progress.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using ArcGIS.Desktop.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal class Bim360FolderProjectItem : ItemInfoCrawl, IRestApiFetch
    {
        /// <summary>
        /// Service used for every folder, project and metadata request; when it is null, each
        /// loader yields nothing.
        /// </summary>
        private Bim360Cloud _forgeAPI = null;      

        public Bim360FolderProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, Bim360Cloud connectionService)
            : base(iiv)
        {
            _forgeAPI = connectionService;
            Init(iiv);

            ContainerType = "BimCloudContainer";
            string projectContextMenu = "bimCloud_projectMenu";
            string folderContextMenu = "bimCloud_folderMenu";

            // Hubs and projects share the project menu; any other type ID, such as
            // bimCloud_folder, gets the folder menu.
            ContextMenuID = TypeID == "bimCloud_project" || TypeID == "bimCloud_hub" ? projectContextMenu : folderContextMenu;
        }

        #region IRestApiFetch
        /// <summary>
        /// Set and cleared only by Fetch, which returns at once while it is true.
        /// </summary>
        bool IRestApiFetch.IsLoading { get; set; }
        Item IRestApiFetch.Fetcher => this;
        #endregion

        #region Drills and Fetch
        /// <summary>
        /// Lists the top folders of a project. CreateProject writes the property values as
        /// "b360,&lt;hubId&gt;", so a split on ',' must give exactly two parts, and the second part
        /// is the hub ID.
        /// </summary>
        private IEnumerable<Item> FetchProjectContents()
        {
            if (_forgeAPI == null)
            {
                yield break;
            }

            // domain,hubId
            string[] str = ItemInfoValue.propertyValues.Split(',');
            if (str.Length != 2)
            {
                yield break;
            }          

            string hubId = str[1];

            if (string.IsNullOrWhiteSpace(hubId))
            {
                yield break;
            }

            // use folder contents api to obtain folder contents            
            Bim360FolderListResponse folderObj = _forgeAPI.GetTopFolders(hubId, Guid).Result;

            if (folderObj == null)
            {
                yield break;
            }
            foreach (Datum datum in folderObj.Data)
            {
                // Folders need a "hubId/projectId" parent path; CreateFolder returns null for any
                // other token count.
                string parentGuid = hubId + "/" + Guid;
                Item folderItem = Bim360ItemFactory.CreateModel(Bim360ItemType.Folder, datum, parentGuid, _forgeAPI);
               
                if (folderItem != null)
                {
                    yield return folderItem;
                }
            }
        }

        /// <summary>
        /// Pages through the projects of a hub. CreateHub writes the property values as the bare
        /// hub ID, so any comma in them ends the fetch with no children.
        /// </summary>
        private IEnumerable<Item> FetchHubContents()
        {
            if (_forgeAPI == null)           
            {
                yield break;
            }

            // hubId
            string[] str = ItemInfoValue.propertyValues.Split(',');
            if (str.Length != 1)
            {
                yield break;
            }

            string hubId = str[0];
            if (string.IsNullOrWhiteSpace(hubId))
            {
                yield break;
            }


            var httpInfo = new ForgeConnectionServiceContract.HttpParamInfo();
            // The service takes paramInfo by ref, so it is reset to httpInfo before each request.
            var paramInfo = httpInfo;

            BimConnectionModule.ForgeConnectionService.GetProjects(ref paramInfo, hubId, out string json, out int statusCode, out string expiresIn);

            // Each page is parsed and its projects are yielded. The loop stops on a non-200
            // status, an empty or unparsable body, or a page with no next link.
            while (statusCode == 200)
            {
                if (string.IsNullOrWhiteSpace(json))
                    yield break;

                var projects = Bim360ProjectListResponse.FromJson(json);
                if (projects == null)
                    yield break;

                foreach(var item in projects.Data.Select(datum =>
                    {
                        return Bim360ItemFactory.CreateModel(Bim360ItemType.Project, datum, hubId, _forgeAPI);
                    }))
                {
                    yield return item;
                }

                var nextLink = projects.GetNextLink();
                if (string.IsNullOrWhiteSpace(nextLink))
                    yield break;

                paramInfo = httpInfo;
                BimConnectionModule.ForgeConnectionService.FetchNextGroup(ref paramInfo, nextLink, out json, out statusCode, out expiresIn);
            }
        }

        /// <summary>
        /// Lists a folder's subfolders and drawing items. It needs the names and values that
        /// CreateFolder writes. Empty property values, empty property names, or a missing hubId,
        /// parentId or folderId all end the fetch with no children.
        /// </summary>
        private IEnumerable<Item> FetchFolderContents()
        {
            if (_forgeAPI == null)
            {
                yield break;
            }

            if (!string.IsNullOrWhiteSpace(ItemInfoValue.propertyValues))
            {
                // ensure valid item properties are there
                if (string.IsNullOrWhiteSpace(ItemInfoValue.propertyNames))
                {
                    yield break;
                }

                string hubId = BimConnectionModule.GetProperty("hubId", ItemInfoValue, '|');
                string projectId = BimConnectionModule.GetProperty("parentId", ItemInfoValue, '|');
                string folderId = BimConnectionModule.GetProperty("folderId", ItemInfoValue, '|');

                if (string.IsNullOrWhiteSpace(hubId))
                {
                    yield break;
                }

                if (string.IsNullOrWhiteSpace(projectId))
                {
                    yield break;
                }

                if (string.IsNullOrWhiteSpace(folderId))
                {
                    yield break;
                }

                // Items need a three-token parent path. For example, hub "h1", project "p1" and
                // folder "f1" give "h1/p1/f1", which CreateItem splits back into its IDs.
                string projectPath = $"{hubId}/{projectId}/{folderId}";

                // use folder contents api to obtain folder contents            
                List<Datum> responseItems = _forgeAPI.GetFolderContents(projectId, folderId).Result;            
                if(responseItems == null)
                {
                    yield break;
                }

                // Support files are gathered once per folder, so that each drawing item can pick
                // its companion projection and world files from among its siblings.
                var auxItems = GetAuxItems(projectId, responseItems);

                foreach (var item in responseItems)
                {
                    if(item.Type == "folders")
                    {
                        string parentGuid = hubId + "/" + projectId;

                        // Subfolders get "hubId/projectId" rather than the current folder path,
                        // because CreateFolder needs exactly two tokens.
                        Item folderItem = Bim360ItemFactory.CreateModel(Bim360ItemType.Folder, item, parentGuid, _forgeAPI);

                        if (folderItem != null)
                        {
                            yield return folderItem;
                        }
                    }
                    else if(item.Type == "items")
                    {
                        Item omniClassTableItem = Bim360ItemFactory.CreateModel(Bim360ItemType.Item, item, projectPath, _forgeAPI, auxItems);
                        if (omniClassTableItem != null)
                        {
                            yield return omniClassTableItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the children from scratch on each call. The loaders are iterators, so their
        /// requests run only as their sequence is enumerated. Any exception is swallowed. IsLoading
        /// is reset in the finally block so that a failure does not block later fetches.
        /// </summary>
        protected internal override void Fetch(BrowseConcerns concerns)
        {
            if (((IRestApiFetch)this).IsLoading)
            {
               return; // already fetching
            }

            try
            {
                ((IRestApiFetch)this).IsLoading = true;

                // call base
                base.Fetch(concerns);

                // clear items                
                ClearChildren();

                if (TypeID == "bimCloud_project")
                {              
                    AddRangeToChildren(FetchProjectContents());
                }
                else if (TypeID == "bimCloud_hub")
                {
                    AddRangeToChildren(FetchHubContents());
                }
                else
                {                
                    AddRangeToChildren(FetchFolderContents());
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ((IRestApiFetch)this).IsLoading = false;
            }
        }

        /// <summary>
        /// Collects the folder's projection, world and civil surface files together with their
        /// storage location. It makes one metadata request per matching file and drops files that
        /// have no storage URL. It returns null for a null or empty list, and CreateItem accepts
        /// that.
        /// </summary>
        private List<Bim360AuxFile> GetAuxItems(string parentGuid, List<Datum> responseItems)
        {
            if (responseItems == null || responseItems.Count == 0)
            {
                return null;
            }

            var auxItems = new List<Bim360AuxFile>();
            foreach (var item in responseItems)
            {
                if (item.Type == "items")
                {
                    string displayName = item.Attributes.DisplayName;
                    if (string.IsNullOrWhiteSpace(displayName)) 
                    {
                        continue;
                    }

                    // The extension comes from the lowercased name, so matching ignores case,
                    // while the root keeps its original case. For example, "Site.PRJ" gives root
                    // "Site" and extension ".prj".
                    string itemName = displayName.ToLower();
                    string itemRoot = System.IO.Path.GetFileNameWithoutExtension(displayName);
                    string itemExt = System.IO.Path.GetExtension(itemName);

                    if (Bim360CloudFileItem.SupportFileExtensions.Contains(itemExt))
                    {
                        Bim360ItemMetadataResponse metadataResponse = _forgeAPI.GetItemMetadata(parentGuid, item.Id).Result;
                        string storageUrl = metadataResponse.GetStorageLocation();
                        string version = metadataResponse.GetVersion();

                        if (!string.IsNullOrWhiteSpace(storageUrl))
                        {
                            Bim360AuxFile auxFile = new Bim360AuxFile()
                            {
                                fileNameRoot = itemRoot,
                                fileName = displayName,
                                projectId = parentGuid,
                                itemId = item.Id,
                                StorageUrl = storageUrl,
                                version = version
                            };

                            auxItems.Add(auxFile);
                        }
                    }
                }                
            }

            return auxItems;
        }
        #endregion

        #region IRestApiFetch.Members


        void IRestApiFetch.InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
        {            
        }

        void IRestApiFetch.Authenticated()
        {
        }
        #endregion
    }
}
