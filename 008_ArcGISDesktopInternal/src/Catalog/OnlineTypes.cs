/*
 * Builds the type-filtering parts of portal search queries. The static constructor fills two
 * whitelist sets and two lookup dictionaries once; the whitelist query strings are built from
 * those sets on first request and then cached. EnsureWhitelistTypesOnly rewrites any type clause
 * whose value is not on the active whitelist and then ANDs the whole whitelist onto the query. It
 * uses the browse-dialog set when the active catalog window is a BrowseDialogVM or the override
 * flag is set. GetFilterQueryString turns a browse filter's allowed internal type IDs into
 * OR-joined type and typekeywords clauses, using the dictionaries to pick the form of each clause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal static partial class OnlineTypes
    {
        /// <summary>
        /// Maps internal sublayer type IDs to a server item type. A hit makes GetFilterQueryString
        /// emit a bare type clause for that value and ignore the type returned by
        /// GetPortalItemType.
        /// </summary>
        static private Dictionary<string, string> _searchSubLayerItemTypeDict = new Dictionary<string, string>();
        /// <summary>
        /// Maps internal type IDs to a typekeywords value. GetFilterQueryString pairs it with the
        /// server type from GetPortalItemType in an AND clause.
        /// </summary>
        static private Dictionary<string, string> _searchItemTypeKeywordsDict = new Dictionary<string, string>();

        /// <summary>
        /// Both stay null until first requested, then hold the built string, or string.Empty if the
        /// set was empty.
        /// </summary>
        static private string _whitelistQuery;
        static private string _whitelistForBrowseDialogQuery;

        /// <summary>
        /// Both sets use the default string comparer, so membership is case-sensitive even though
        /// the type-clause regex ignores case.
        /// </summary>
        static private HashSet<string> _whitelistedItems = new HashSet<string>();
        static private HashSet<string> _whitelistedItemsForBrowseDialog = new HashSet<string>();

        /// <summary>
        /// Matches "type", optional spaces, a colon and optional spaces, then either a quoted value
        /// captured in group 1 (no inner quotes) or a bare value in group 2 that stops at
        /// whitespace or a parenthesis. A parenthesized list such as type:("A" OR "B") does not
        /// match, because neither alternative can begin with "(", so the appended whitelist clause
        /// is never rewritten.
        /// </summary>
        [GeneratedRegex(@"type\s*:\s*(?:(?:""([^""]+)"")|([^\s\(\)]+))", RegexOptions.IgnoreCase, "en-US")]
        private static partial Regex TypeClauseRegEx();

        private static readonly Regex _typeClauseRegEx = TypeClauseRegEx();

        /// <summary>
        /// Runs once, before OnlineTypes is first used, so both sets and both dictionaries are
        /// filled before any query method reads them.
        /// </summary>
        static OnlineTypes()
        {
            _whitelistedItems = new HashSet<string>(new string[] {
                "Map Service", "Feature Service", "Stream Service", "Feature Collection", "Knowledge Graph", "Vector Tile Service",
                "Image Service", "Scene Service", "3DTiles Service", "Video Service", "KML", "WCS", "WMS", "WFS", "WMTS", "OGCFeatureServer", "Geoprocessing Service",
                "Geocoding Service", "Web Map", "Web Scene",  "Web Link Chart", "Group Layer", "Pro Map", "Layer", "Layout", "Pro Report", "Notebook", "Style", "Desktop Style",
                "Task File", "Raster Function Template", "Map Package", "Report Template", "Scene Package", "Mobile Map Package", "Mobile Scene Package", "Layer Package", "Vector Tile Package",
                "Tile Package", "Compact Tile Package",  "3DTiles Package", "Geoprocessing Package",  "Rule Package", "Deep Learning Package", "Oriented Imagery Catalog", "CAD Drawing", "Code Sample",
                "Geoprocessing Sample", "Pro Presentation", "Big Data"
            });

            // Compared with the general list, this one adds project, project template, netCDF,
            // indoor positioning, classifier definition and spectral library types, and leaves out
            // "Report Template".
            _whitelistedItemsForBrowseDialog = new HashSet<string>(new string[] {
                "Map Service", "Feature Service", "Stream Service", "Feature Collection", "Knowledge Graph", "Vector Tile Service",
                "Image Service", "Scene Service", "3DTiles Service", "Video Service", "KML", "WCS", "WMS", "WFS", "WMTS", "OGCFeatureServer", "Geoprocessing Service", "Geocoding Service",
                "Web Map", "Web Scene", "Web Link Chart", "Group Layer", "Pro Map", "Layer", "Layout", "Pro Report", "Notebook", "Style", "Desktop Style", "Task File",
                "Raster Function Template", "Map Package", "Scene Package", "Mobile Map Package", "Mobile Scene Package", "Layer Package", "Vector Tile Package",
                "Tile Package", "Compact Tile Package", "3DTiles Package", "Geoprocessing Package", "Rule Package", "Deep Learning Package", "Oriented Imagery Catalog",
                "CAD Drawing", "Code Sample", "Geoprocessing Sample", "Project Package", "Project Template", "Pro Project", "netCDF", "Indoor Positioning Service", "Pro Presentation",
                "classifier definition", "spectral library", "Big Data"

            });

            CreateInternalTypeToServerTypeDictionary();
        }

        /// <summary>
        /// Keys are the same internal type IDs that appear in a browse filter's AllowSet, because
        /// GetFilterQueryString looks up each allowed entry directly. A key holds one value, and a
        /// later assignment would overwrite an earlier one.
        /// </summary>
        private static void CreateInternalTypeToServerTypeDictionary()
        {
            #region map search dictionaries

            _searchItemTypeKeywordsDict["portal_url_featureservice_hosted"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_featureservice_hosted_table"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_featureservice_hosted_spatiotemporal"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_featureservice_hosted_spatiotemporal_table"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_featureservice_hosted_view"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_mapservice_hosted"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_vectortileservice_hosted"] = "Hosted Service";

            _searchItemTypeKeywordsDict["portal_url_elevationservice"] = "Elevation 3D Layer";

            _searchItemTypeKeywordsDict["portal_url_imageservice_hosted"] = "Hosted Service";
            _searchItemTypeKeywordsDict["portal_url_tilesonlyimageservice_hosted"] = "Hosted Service";

            _searchItemTypeKeywordsDict["portal_kmz"] = "kmz";
            _searchItemTypeKeywordsDict["portal_feed"] = "Feed";
            _searchItemTypeKeywordsDict["portal_ipynb"] = "Notebook";

            _searchItemTypeKeywordsDict["portal_knowledge_graph"] = "Knowledge Graph"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_investigation"] = "Knowledge Graph Investigation"; //value to sync with server

            _searchItemTypeKeywordsDict["portal_knowledge_graph_folder"] = "Knowledge Graph Folder"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_collections_folder"] = "Knowledge Graph Folder";   //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_meta_folder"] = "Knowledge Graph Folder"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_queryDefinitions_folder"] = "Knowledge Graph Queries Folder";  //value to sync with server

            _searchItemTypeKeywordsDict["portal_knowledge_graph_entity_type"] = "Knowledge Graph Entity"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_relationship_type"] = "Knowledge Graph Relationship"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_meta_provenance_type"] = "Meta Type"; //value to sync with server

            _searchItemTypeKeywordsDict["portal_knowledge_graph_service"] = "Knowledge Graph";   //value to sync with server
            _searchItemTypeKeywordsDict["portal_knowledge_graph_service_hosted"] = "Knowledge Graph";  //value to sync with server

            _searchItemTypeKeywordsDict["portal_knowledge_graph_layer"] = "Knowledge Graph Layer"; //value to sync with server

            _searchItemTypeKeywordsDict["portal_url_sceneservice_Line"] = "Line";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_MultiPatch"] = "3DObject";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_Point"] = "Point";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_Polygon"] = "Polygon";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_IntegratedMesh"] = "IntegratedMesh";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_PointCloud"] = "PointCloud";
            _searchItemTypeKeywordsDict["portal_url_sceneservice_Building"] = "Building"; 
            _searchItemTypeKeywordsDict["portal_url_sceneservice_Voxel"] = "Voxel"; 

            _searchItemTypeKeywordsDict["portal_pro_project"] = "Pro Project"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_ortho_mapping_project"] = "Ortho Mapping Project"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_reality_mapping_project"] = "Reality Mapping Project"; //value to sync with server

            _searchItemTypeKeywordsDict["portal_url_indoorpositioningservice"] = "Indoor Positioning Data Service";
            _searchItemTypeKeywordsDict["portal_url_videoservice"] = "Video Service";
            _searchItemTypeKeywordsDict["portal_url_videoservice_Live"] = "Video Service";

            _searchItemTypeKeywordsDict["portal_url_3dtilesservice_3dobject"] = "3DTiles Service";
            _searchItemTypeKeywordsDict["portal_url_3dtilesservice_integratedmesh"] = "3DTiles Service";
            _searchItemTypeKeywordsDict["portal_url_3dtilesservice_gaussianSplat"] = "3DTiles Service";
            _searchItemTypeKeywordsDict["portal_3dtilepackage"] = "3DTiles Package";

            _searchItemTypeKeywordsDict["portal_url_grouplayer_2d"] = "Group Layer"; //value to sync with server
            _searchItemTypeKeywordsDict["portal_url_grouplayer_3d"] = "Group Layer"; //value to sync with server

            // The product check runs only once, inside the static constructor, so the mission
            // entries exist only if the application runs as that product type when this class is
            // first used.
            if (FrameworkApplication.IsRunningAsProProductType(ProProductType.ArcGISRealityForCivilEngineering))
            {
                _searchItemTypeKeywordsDict["portal_mission"] = "Mission";
                _searchItemTypeKeywordsDict["portal_mission_service"] = "Mission";
            }

            //Utility Network
            _searchSubLayerItemTypeDict["portal_sublayer_utilitynetwork"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_utilitynetwork_hosted"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_utilitynetwork"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_utilitynetwork_hosted"] = "Feature Service";

            //Parcel Dataset
            _searchSubLayerItemTypeDict["portal_sublayer_parceldataset"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_parceldataset_hosted"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_parceldataset"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_parceldataset_hosted"] = "Feature Service";
            //Parcel Topology
            _searchSubLayerItemTypeDict["portal_sublayer_topology"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_topology_hosted"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_topology"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group_topology_hosted"] = "Feature Service";

            _searchSubLayerItemTypeDict["portal_sublayer_map"] = "Map Service";
            _searchSubLayerItemTypeDict["portal_sublayer_map_hosted"] = "Map Service";
            _searchSubLayerItemTypeDict["portal_sublayer_mapimage"] = "Map Service";

            _searchSubLayerItemTypeDict["portal_sublayer_feature"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_anno"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_dimension"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_catalog_dataset"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_point"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_line"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_polygon"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_multipatch"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_anno"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_dimension"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_catalog_dataset"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_point"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_line"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_polygon"] = "Feature Service";
            _searchSubLayerItemTypeDict["portal_sublayer_feature_hosted_multipatch"] = "Feature Service";

            _searchSubLayerItemTypeDict["portal_sublayer_scene"] = "Scene Service";

            _searchSubLayerItemTypeDict["portal_sublayer_image"] = "Image Service";
            _searchSubLayerItemTypeDict["portal_sublayer_group"] = "Image Service";

            #endregion map search dictionaries
        }

        /// <summary>
        /// Resolves the internal type ID by passing the item's name, type and typeKeywords to the
        /// item info service.
        /// </summary>
        internal static string GetInternalTypeId(ItemInfoValue iiv)
        {
            return GeoDatabaseModule.ItemInfoService.GetPortalItemTypeID(iiv.name, iiv.type, iiv.typeKeywords);
        }

        /// <summary>
        /// Logic to override IsBrowseDialog to return true. This is done when handling Open In VM, when we know for sure that the
        /// dialog is in browseDialog mode.
        /// </summary>
        internal static bool OverrideIsBrowseDialogToTrue { get; set; } = false;
        /// <summary>
        /// Evaluated on each read, so the choice of whitelist follows the catalog window that is
        /// active at call time.
        /// </summary>
        private static bool IsBrowseDialog => OverrideIsBrowseDialogToTrue || Project.GetActiveCatalogWindow() is BrowseDialogVM;

        /// <summary>
        /// Ensures that the whitelist only contains the items which we know are valid.
        /// All else is removed.
        /// </summary>
        /// <param name="queryText"></param>
        /// <returns></returns>
        internal static string EnsureWhitelistTypesOnly(string queryText)
        {
            // Rejected values are rewritten before the whitelist is appended, and the regex cannot
            // match the appended list. Null queryText is not accepted, because Regex.Replace
            // throws ArgumentNullException on null input.
            queryText = ReplaceNonWhitelistedTypeValues(queryText);

            // An empty query gets no leading AND, so "" becomes just the whitelist clause, while
            // "owner:u1" becomes "owner:u1 AND type:(...)".
            if (!string.IsNullOrEmpty(queryText))
                queryText += " AND ";

            queryText += IsBrowseDialog ? GetWhiteListForBrowseDialogQueryString() : GetWhiteListQueryString();

            return queryText;
        }

        /// <summary>
        /// Replace any non-whitelisted types in the provided query text with type:UnsupportedType,
        /// preserving other clauses.
        /// </summary>
        /// <param name="queryText"></param>
        /// <returns></returns>
        internal static string ReplaceNonWhitelistedTypeValues(string queryText)
        {
            // The set is picked once per call and captured by the replacement callback, so every
            // clause in one query is checked against the same list.
            var whitelist = IsBrowseDialog ? _whitelistedItemsForBrowseDialog : _whitelistedItems;

            // Example: in title:roads type:"Web Map" type:Shapefile, the Web Map clause is kept
            // exactly, Shapefile becomes type:UnsupportedType, and title:roads is untouched.
            return _typeClauseRegEx.Replace(queryText, m =>
            {
                // Exactly one group succeeds per match, so the quoted form supplies group 1 and
                // the bare form supplies group 2.
                var value = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                // A kept match is returned as written, including any spaces around the colon; only
                // rejected clauses are rewritten in the normal type:value form.
                if (whitelist.Contains(value))
                    return m.Value;
                // pick quote style based on actual quote presence
                if (m.Groups[1].Success)
                    return "type:\"UnsupportedType\"";
                else
                    return "type:UnsupportedType";
            });
        }

        /// <summary>
        /// Builds the general whitelist clause on first call. With the entries "Map Service" and
        /// "Feature Service" it would produce type:("Map Service" OR "Feature Service" ), each
        /// value quoted and followed by a space.
        /// </summary>
        internal static string GetWhiteListQueryString()
        {
            if (_whitelistQuery == null)
            {
                if (0 < _whitelistedItems.Count)
                {
                    StringBuilder bldr = new StringBuilder();
                    bldr.Append("type:(");
                    foreach (var item in _whitelistedItems)
                    {
                        bldr.AppendFormat(@"""{0}"" ", item);
                        // Entries in a set are distinct, so only the final enumerated entry equals
                        // LastOrDefault; every other entry is followed by "OR " and the last one
                        // closes the parenthesis. LastOrDefault walks the whole set on each
                        // iteration.
                        if (item != _whitelistedItems.LastOrDefault())
                            bldr.Append("OR ");
                        else
                            bldr.Append(")");
                    }
                    _whitelistQuery = bldr.ToString();
                }
                else
                    _whitelistQuery = string.Empty;
            }
            return _whitelistQuery;
        }

        /// <summary>
        /// Same construction as GetWhiteListQueryString, but from the browse-dialog set and cached
        /// in its own field, so the two strings never mix.
        /// </summary>
        internal static string GetWhiteListForBrowseDialogQueryString()
        {
            if (_whitelistForBrowseDialogQuery == null)
            {
                if (0 < _whitelistedItemsForBrowseDialog.Count)
                {
                    StringBuilder bldr = new StringBuilder();
                    bldr.Append("type:(");
                    foreach (var item in _whitelistedItemsForBrowseDialog)
                    {
                        bldr.AppendFormat(@"""{0}"" ", item);
                        if (item != _whitelistedItemsForBrowseDialog.LastOrDefault())
                            bldr.Append("OR ");
                        else
                            bldr.Append(")");
                    }
                    _whitelistForBrowseDialogQuery = bldr.ToString();
                }
                else
                    _whitelistForBrowseDialogQuery = string.Empty;
            }
            return _whitelistForBrowseDialogQuery;
        }

        /// <summary>
        /// Turns each allowed internal type into one clause and joins them with OR. For example, if
        /// portal_sublayer_feature, portal_sublayer_feature_point and
        /// portal_url_featureservice_hosted are all known, the first two both give type:"Feature
        /// Service", so the second is dropped. The third gives (type:"S" AND typekeywords:"Hosted
        /// Service"), where S is what GetPortalItemType returns.
        /// </summary>
        internal static string GetFilterQueryString(BrowseProjectFilter filter)
        {
            // A null filter contributes nothing, so callers can append the result without
            // checking.
            if (filter == null)
                return string.Empty;

            HashSet<string> uniqueTags = new HashSet<string>();
            StringBuilder bldrType = new StringBuilder();

            #region filter

            var allowSet = ((IInternalBrowseFilter)filter).AllowSet;
            if (allowSet != null && allowSet.Count > 0)
            {
                foreach (string ftr in allowSet)
                {
                    // Allowed entries that the item info service does not know are skipped and add
                    // no clause.
                    if (GeoDatabaseModule.ItemInfoService.IsKnownPortalItemType(ftr))
                    {
                        //use internalType to get the serverType and typeKeyword
                        var serverType = GeoDatabaseModule.ItemInfoService.GetPortalItemType(ftr); //server "type"
                        var serverTypeKeyword = string.Empty;

                        // The sublayer dictionary takes precedence over the typekeywords
                        // dictionary, and both take precedence over the plain server type.
                        if (_searchSubLayerItemTypeDict.ContainsKey(ftr))
                        {
                            serverTypeKeyword = _searchSubLayerItemTypeDict[ftr];
                        }

                        var serverItemTypeKeyword = string.Empty;
                        if (_searchItemTypeKeywordsDict.ContainsKey(ftr))
                        {
                            serverItemTypeKeyword = _searchItemTypeKeywordsDict[ftr];
                        }

                        var uniqueTag = string.Empty;
                        if (!string.IsNullOrEmpty(serverTypeKeyword)) //HS, FS, IS for sublayers filter
                        {
                            // Duplicate detection compares the whole formatted text, padding
                            // spaces included, so every branch must format the same value in the
                            // same way for matches to be found.
                            uniqueTag = string.Format(@" type:""{0}"" ", serverTypeKeyword);
                            if (!uniqueTags.Contains(uniqueTag))
                            {
                                uniqueTags.Add(uniqueTag);

                                if (bldrType.Length > 0)
                                    bldrType.Append(" OR ");

                                bldrType.Append(uniqueTag);
                            }
                        }
                        else if (!string.IsNullOrEmpty(serverItemTypeKeyword)) //HFS
                        {
                            // Hosted and other keyword-distinguished types need both conditions,
                            // because the server type alone would also match items that lack the
                            // keyword.
                            uniqueTag = string.Format(@" (type:""{0}"" AND typekeywords:""{1}"") ", serverType, serverItemTypeKeyword);
                            if (!uniqueTags.Contains(uniqueTag))
                            {
                                uniqueTags.Add(uniqueTag);

                                if (bldrType.Length > 0)
                                    bldrType.Append(" OR ");

                                bldrType.Append(uniqueTag);
                            }
                        }
                        else
                        {
                            uniqueTag = string.Format(@" type:""{0}"" ", serverType);
                            if (!uniqueTags.Contains(uniqueTag))
                            {
                                uniqueTags.Add(uniqueTag);

                                if (bldrType.Length > 0)
                                    bldrType.Append(" OR ");

                                bldrType.Append(uniqueTag);
                            }
                        }
                    }
                }
            }

            // Wraps the joined clauses so the result reads AND ( ( clause OR clause ) ), which the
            // caller appends after its own terms.
            if (bldrType.Length > 0)
            {
                string append = string.Empty;
                {
                    if (bldrType.Length > 0)
                    {
                        append += string.Format(" ( {0} ) ", bldrType);
                    }

                    if (append.Length > 0)
                    {
                        return @"AND (" + append + ")";
                    }
                }
            }

            #endregion filter

            // No known allowed types means no clauses, so the method returns string.Empty.
            return string.Empty;
        }
    }

    internal static class Extensions
    {
        /// <summary>
        /// Copies an ArrayList into a typed list with the same count and order. Each element is
        /// cast to T by the foreach, so an element of another type throws InvalidCastException.
        /// </summary>
        public static List<T> ToList<T>(this ArrayList arrayList)
        {
            List<T> list = new List<T>(arrayList.Count);
            foreach (T item in arrayList)
            {
                list.Add(item);
            }
            return list;
        }
    }
}
