using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Public interface for KnowledgeGraph Module functionality
    /// </summary>
    internal class KGLinkChartInternal : IKGLinkChartInternal
    {
        /// <summary>
        /// Default background color for KG link chart maps
        /// </summary>
        public CIMRGBColor DefaultBackground { get; } = (CIMRGBColor)CIMColor.CreateRGBColor(255, 255, 255, 100);

        private static readonly KGLinkChartInternal _lc_helper = null; // singleton

        private KGLinkChartInternal()
        {
        }

        static KGLinkChartInternal()
        {
            // Instantiate this once.
            if (_lc_helper == null)
            {
                _lc_helper = new KGLinkChartInternal();
            }
        }

        /// <summary>
        /// Gets the implementation of KG Link Chart functionality.
        /// </summary>
        public static IKGLinkChartInternal Instance => _lc_helper;

        /// <summary>
        /// Get link chart maps associated with the specified service URI.  
        /// </summary>
        /// <param name="serviceUri">The service URI to query by.</param>
        /// <param name="itemState">Specify item state of Link Chart Maps to return.</param>
        /// <returns></returns>
        public List<Map> GetLinkChartMaps(string serviceUri, ItemState itemState)
        {
            ThreadHelper.EnsureWorkerThread();
            var retList = new List<Map>();
            // Only this one service URI is matched; the false flag and itemState are passed
            // straight through to the module.
            var link_charts = KnowledgeGraphModule.GetAssociatedLinkCharts(new HashSet<string>() { serviceUri }, false, itemState);
            var mappItems = ArcGIS.Desktop.Core.Project.Current.GetItems<MapProjectItem>().ToArray();
            Dictionary<string, MapProjectItem> dict = [];
            // Paths are expected to be unique; a duplicate map item path would make Add throw
            // ArgumentException.
            foreach (var mItem in mappItems.Safe())
            {
                dict.Add(mItem.Path, mItem);
            }

            foreach (var lChart in link_charts)
            {
                MapProjectItem mapItem;
                // Charts whose map path has no project item are skipped silently, as are maps that
                // are no longer link charts.
                if (dict.TryGetValue(lChart.MapPath, out mapItem))
                {
                    var map = mapItem.GetMap();
                    if (map.IsLinkChart)
                        retList.Add(map);
                }
            }
            return retList;
        }

        /// <summary>
        /// Change a KG Link Chart's background color when updated by external source.
        /// </summary>
        /// <param name="linkChart">The KG Link Chart to change background color on.</param>
        /// <param name="background">The new background color to use.  If not supplied, 
        /// the KG Link Chart module default will be used.</param>
        public void ChangeLinkChartMapBackground(Map linkChart, CIMRGBColor background)
        {
            // A null map or one that is not a link chart is ignored without error.
            if (linkChart != null && linkChart.MapType == MapType.LinkChart)
            {
                if (background == null)
                {
                    background = DefaultBackground;
                }
                var mapDef = linkChart.GetDefinition();
                mapDef.BackgroundColor = background;
                // This change is not recorded in the undo stack.
                KnowledgeGraphModule.SetMapDefinitionInternal_NotUndoable(linkChart, mapDef);
            }
        }

        /// <summary>
        /// Perform part one of an add of a KG Layer to an exisitng link chart, preparing the KG Link Chart Layer to 
        /// accept data.
        /// </summary>
        /// <param name="linkChart">The link chart being modified.</param>
        /// <param name="serviceUri">The service URI.</param> 
        /// <returns></returns>
        public bool BeforeAddKGlayerToLinkChart(Map linkChart, string serviceUri)
        {
            ThreadHelper.EnsureWorkerThread();
            // Failure is reported through the return value and the event log; exceptions never
            // escape this method.
            bool r = true;
            try
            {
                // Register LC with the Knowledge Graph Module.
                var lckO = KnowledgeGraphModule.Current.MakeDefaultLinkChartObject(
                    ArcGIS.Desktop.Core.Project.Current.GetID(),
                    linkChart.URI, linkChart.Name, string.Empty, serviceUri);
                var lckRef = lckO.ToLinkChartStruct();
                KnowledgeGraphModule.KnowledgeLinkChartService.Create(ref lckRef);
            }
            catch (Exception ex)
            {
                EventLog.Write(EventLog.EventType.Error, $"BeforeAddKGlayerToLinkChart '{ex.ToString()}'");
                r = false;
            }
            return r;
        }

        /// <summary>
        /// Call to add a new Knowledge Graph Layer to a link chart.  After this method call
        /// BeforeAddKGlayerToLinkChart and AfterAddKGLayerToLinkChart should be called as well.
        /// </summary>
        /// <param name="linkChart">The link chart to operate on.</param>
        /// <param name="serviceUri">The Service URI of the Knowledge Graph service.</param>
        /// <returns>The new Knowledge Graph Layer created, or null if unsuccessful.</returns>
        public KnowledgeGraphLayer AddKGLayerToLinkChart(Map linkChart, string serviceUri)
        {
            try
            {
                // New-member handling is blocked only while the layer is created; the finally
                // block clears it even when creation throws.
                linkChart.BlockNewMemberOperation = true;
                var layerParams = new KnowledgeGraphLayerCreationParams(
                    GetUriForServiceUri(serviceUri))
                { Name = linkChart.Name, MapMemberPosition = MapMemberPosition.Index,
                  MapMemberIndex = -1 };
                return ((IKGLayerParamCreateInternal)layerParams).CreateOnLinkChart(linkChart);
            }
            finally
            {
                linkChart.BlockNewMemberOperation = false;
            }
        }

        /// <summary>
        /// After a KG layer has been added to the specified link chart, and a feature class selection made, 
        /// add data to the link chart.
        /// </summary> 
        /// <param name="linkChart">The link chart being modified.</param>
        /// <param name="kgLayer">The Knowledge Graph Layer in the link chart. </param>
        /// <param name="idSet">The LayerIDSet of object ids for the given feature classes to render onto the link chart.  
        /// If not specified, all objects in the feature classes will be rendered.
        /// </param>
        /// <returns></returns>
        public bool AfterAddKGLayerToLinkChart(Map linkChart, KnowledgeGraphLayer kgLayer, KnowledgeGraphLayerIDSet idSet)
        {
            bool r = true;

            // Guard here about this existing for older projects.
            if (kgLayer == null)
            {
                return false;
            }

            ThreadHelper.EnsureWorkerThread();

            // Double check we actually have a Knowledge Graph Layer
            var dc = kgLayer.GetDataConnection() as CIMKnowledgeGraphDataConnection;

            // Grab URI out of the cim required for COM level call.
            var ws_dc = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dc);
            var serviceUri = DataConnectionHelper.GetServiceURIFromDataConnection(dc);

            // Now we have the URI, register the LinkChart
            var lckO = KnowledgeGraphModule.Current.MakeDefaultLinkChartObject(
                ArcGIS.Desktop.Core.Project.Current.GetID(),
                linkChart.URI, linkChart.Name, kgLayer.URI, serviceUri);
            // Marked as not needing an update before registration, since the data is appended
            // right below in this same call; if that append fails, it is set to true below.
            lckO.UpdateNeeded = false;
            KnowledgeGraphModule.Current.AddLinkChart(kgLayer, lckO);

            AppendKGDataResults appendRes = null;
            try
            {
                appendRes = AppendDataToLinkChart(lckO, ws_dc, idSet);
                // This must go before the changed map extent below.
                if (appendRes.TopologyChanged)
                {
                    // Topology must be announced before the default extent is rewritten, so
                    // listeners see the new nodes before the extent change.
                    lckO.NotifyTopologyUpdate();
                }

                // We need to redo the map extent here, can't do during layer add
                if (!appendRes.LayoutExtents.fullExtent.IsEmpty())
                {
                    var mapDef = linkChart.GetDefinition();
                    mapDef.DefaultExtent = appendRes.LayoutExtents.fullExtent.getEnvelope();

                    KnowledgeGraphModule.SetMapDefinitionInternal_NotUndoable(linkChart, mapDef, MapUpdateHint.DefaultExtent);
                }
            }
            finally
            {
                // No matter what, remove any froced locks by opening up the LC one final time and saving the data.  
                // NOTE: it's critical to preserve the existing 'updateNeeded' setting in spite of this pseudo add-and-save,
                // since this link chart may have been added incompletely, and we relay on updateNeeded to fix this dangling state in subsequent session loads.
                if (appendRes == null)
                    lckO.UpdateNeeded = true;
                var mkRef = lckO.ToLinkChartStruct();
                // Saving with the struct built from lckO writes back UpdateNeeded as set above,
                // true only when the append threw, rather than whatever the append left behind.
                // This runs even when the append throws, so forced locks are released on every path.
                KnowledgeGraphModule.KnowledgeLinkChartService?.SaveLinkChartDataToCIM(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
                    linkChart.URI, mkRef, false);

                // appendRes stays null when AppendDataToLinkChart throws; zoom is then skipped
                // while the save above still runs.
                if (appendRes != null) // Batch session zoom handling
                    KnowledgeGraphModule.Current.HandleZoom(linkChart, appendRes.LayoutExtents, false);
            }
            return r;
        }

        /// <summary>
        /// For experimental use only - create a Link Chart from a Link Chart template, existing
        /// in the Knowledge Graph module.
        /// </summary>
        /// <param name="name">The name of the new link chart to be created.</param>
        /// <param name="linkChartMapPathForStyle">The map path of the link chart to template from.</param>
        /// <returns></returns>
        public ArcGIS.Desktop.Mapping.Map CreateLinkChartFromTemplate(string name, string linkChartMapPathForStyle)
        {
            ThreadHelper.EnsureWorkerThread();

            // Copy registration info from the template
            var tmplLco = KnowledgeGraphModule.Current.GetLinkChartByMapPath(linkChartMapPathForStyle) ?? throw new ArgumentException("Source Link Chart not found");
            var tmplLcs = tmplLco.ToLinkChartStruct();
            KnowledgeGraphModule.KnowledgeLinkChartService.CreateLinkChartMapFromExisting(tmplLcs, out var mapURI);
            
            // Go find newly created map
            var map = KnowledgeGraphModule.MappingInternal.FindMap(mapURI);
            // The second lookup is only tried when a non-blank URI came back.
            if (map == null && !string.IsNullOrWhiteSpace(mapURI))
            {
                // if not found in the framework, try as a hail mary, create one that we know exists
                map = KnowledgeGraphModule.MappingInternal.GetMap(mapURI);
            }
            if (map == null)
            {
                return null; // shouldn't happen, but legacy project could be touching unknown areas
            }
            var newlyCreatedLayer = map.Layers.FirstOrDefault(ly => ly is KnowledgeGraphLayer) as KnowledgeGraphLayer;
            if (newlyCreatedLayer == null)
            {
                return null; // shouldn't happen, but in the interest of robustness check.
            }

            // Now rename the map and choose a good name
            var mapName = map.Name;
            // A null or empty name keeps the name the service gave the new map.
            if (!String.IsNullOrEmpty(name))
            {
                mapName = name;
                MappingModule.Current.MapAuthoringService.UpdateMapProperty(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
                    map.URI, MapProperty.Name, new object[] { mapName });
            }

            // Now create a new link chart internal based off the registered info, but for this new layer.
            var newLco = KnowledgeGraphModule.Current.MakeLinkChartObjectFromExisting(tmplLcs,
                map.URI, mapName, newlyCreatedLayer.URI);
            // True so that a later session load repairs this chart if the follow-up data append in
            // AfterCreateLinkChartFromTemplate never completes.
            newLco.UpdateNeeded = true;
            KnowledgeGraphModule.Current.AddLinkChart(newlyCreatedLayer, newLco);

            // Force update of existing layers on link chart.
            KnowledgeGraphModule.UpdateLinkChartKGLSublayers(newlyCreatedLayer);
             
            return map;
        }

        /// <summary>
        /// After a Link Chart has been created from the template, perform step 2, adding tables
        /// and feature classes from the service.
        /// </summary>
        /// <param name="linkChart">The link chart being modified.  Must be a link chart
        /// created via CreateLinkChartFromTemplate</param>
        /// <param name="idSet">The LayerIDSet of object ids for ther given feature classes to render onto the link chart.  
        /// If not specified, all objects in the feature classes will be rendered.
        /// </param>
        /// <returns></returns>
        public bool AfterCreateLinkChartFromTemplate(Map linkChart, KnowledgeGraphLayerIDSet idSet)
        {
            bool r = true;
            // A null linkChart passes a null path, so lookup fails and false is returned before
            // linkChart is dereferenced.
            var lco = KnowledgeGraphModule.Current.GetLinkChartByMapPath(linkChart?.URI);
            if (lco == null)
            {
                return false;
            }

            // KG Layer will be in the link_chart, holding the URI of the link chart service.
            var kgl = linkChart.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
            if (kgl == null)
            {
                return false;
            }
            var ws_dc = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(kgl.GetDataConnection() as CIMKnowledgeGraphDataConnection);

            AppendKGDataResults appendRes = null;
            try
            {
                appendRes = AppendDataToLinkChart(lco, ws_dc, idSet);
                // This must go before the changed map extent below.
                if (appendRes.TopologyChanged)
                {
                    // Same order as after a layer add: topology notification first, then the
                    // extent update.
                    lco.NotifyTopologyUpdate();
                }

                // We need to redo the map extent here, can't do during layer add
                if (!appendRes.LayoutExtents.fullExtent.IsEmpty())
                {
                    var mapDef = linkChart.GetDefinition();
                    mapDef.DefaultExtent = appendRes.LayoutExtents.fullExtent.getEnvelope();

                    KnowledgeGraphModule.SetMapDefinitionInternal_NotUndoable(linkChart, mapDef, MapUpdateHint.DefaultExtent);
                }
            }
            finally
            {
                // No matter what, remove any froced locks by opening up the LC one final time and saving the data.
                // NOTE: it's critical to preserve the existing 'updateNeeded' setting (to true, in this case) in spite of this pseudo add-and-save,
                // since this link chart may have been added incompletely, and we relay on updateNeeded to fix this dangling state in subsequent session loads.
                var mkRef = lco.ToLinkChartStruct();
                // Same save-on-every-path rule as after a layer add; UpdateNeeded keeps the value
                // it already has on lco, true for a chart made from a template.
                KnowledgeGraphModule.KnowledgeLinkChartService?.SaveLinkChartDataToCIM(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
                    linkChart.URI, mkRef, false);

                if (appendRes != null) // Batch session zoom handling
                    KnowledgeGraphModule.Current.HandleZoom(linkChart, appendRes.LayoutExtents, false);
            }

            return r;
        }

        /// <summary>
        /// Find out if the link chart has geographic layout.
        /// </summary>
        /// <param name="map">The link chart to query.</param>
        /// <returns>Returns true if the layout is geographic, false otherwise.</returns>
        public bool IsLinkChartLayoutGeographic(Map map)
        {
            return KnowledgeGraphModule.GetIsLinkChartGeographicLayout(GetLinkChartLayoutInternal(map));
        }

        /// <summary>
        /// Get link chart layout that is set on the link chart map.
        /// </summary>
        /// <param name="map">The link chart to query.</param>
        /// <exception cref="ArgumentNullException">thrown if map is null.</exception>
        /// <exception cref="ArgumentException">thrown if map is not a link chart.</exception>
        public KnowledgeLinkChartLayoutAlgorithm GetLinkChartLayoutInternal(Map map)
        {
            // When no layout is stored or the stored XML is empty, Geographic_Organic_Standard is
            // reported.
            return GetCIMLinkChartLayout(map)?.Algorithm ?? KnowledgeLinkChartLayoutAlgorithm.Geographic_Organic_Standard;
        }

        /// <summary>
        /// Set link chart table layout type to the link chart map.
        /// </summary>
        /// <param name="map">The link chart to set layout on.</param>
        /// <param name="algorithm">The layout algorithm to use.</param>
        /// <param name="forceLayoutUpdate">setting this to true will cause the link chart nodes be laid out
        /// according to the algorithm's layout engine - even if the target layout and the existing link chart
        /// layout are the same.</param>
        public Task SetLinkChartLayoutInternalAsync(Map map, KnowledgeLinkChartLayoutAlgorithm algorithm, bool forceLayoutUpdate = false)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }
            if (!map.IsLinkChart)
            {
                throw new ArgumentException("Map is not a link chart");
            }
            var kgLayer = map.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
            if (kgLayer == null)
            {
                // A link chart with no KnowledgeGraphLayer has nothing to lay out, so this
                // completes without doing anything.
                return Task.CompletedTask;
            }

            CIMKnowledgeLinkChartLayout linkChartLayout = GetCIMLinkChartLayout(map);

            // A missing stored layout always leads to a layout apply, even without
            // forceLayoutUpdate.
            if (linkChartLayout != null && linkChartLayout.Algorithm == algorithm && !forceLayoutUpdate)
            {
                // nothing to do
                return Task.CompletedTask;
            }

            // The current algorithm is passed as the starting layout; with none stored, the target
            // serves as both start and end.
            return KnowledgeGraphModule.Current.ApplyLayoutToLinkChartInternal(kgLayer, linkChartLayout?.Algorithm ?? algorithm, algorithm);
        }

        private CIMKnowledgeLinkChartLayout GetCIMLinkChartLayout(Map map)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }
            if (!map.IsLinkChart)
            {
                throw new ArgumentException("Map is not a link chart");
            }
            string alString = "";
            try
            {
                // Any failure reading the layout reference leaves alString empty, so the method
                // returns null rather than throwing.
                alString = KnowledgeGraphModule.Current.MkLCRef(map).activeLayout;
            }
            catch { }
            CIMKnowledgeLinkChartLayout retLayout = null;
            if (!String.IsNullOrEmpty(alString))
                retLayout = XmlUtil.FromXml<CIMKnowledgeLinkChartLayout>(alString);
            return retLayout;
        }

        /// <summary>
        /// Using an IDictionary containing collection of Typenames and OIDs,
        /// get the equivalent KnowledgeGraphLayerIDSet object.  Calls
        /// KnowledgeGraphService.GetAllNamesOIDsFromKGLayer under the covers.
        /// </summary>
        /// <param name="layer">The KnowledgeGraphLayer to query.</param>
        /// <returns></returns>
        public KnowledgeGraphLayerIDSet GetIDSetFromQuery(KnowledgeGraphLayer layer)
        {
            string[] namednodes = null;
            string[] namededges = null;
            long[] oidsnodes = null;
            long[] oidsedges = null;

            ThreadHelper.EnsureWorkerThread();
            try
            {
                KnowledgeGraphModule.KnowledgeGraphService.GetAllNamesOIDsFromKGLayer(ArcGIS.Desktop.Core.Project.Current.ID,
                                                                                      layer.URI,
                                                                                      XmlUtil.ToXml<CIMDataConnection>(layer.GetDataConnection()), // auth modes supported, but probably never used.
                                                                                      false,
                                                                                      ref namednodes, ref namededges, ref oidsnodes, ref oidsedges); // this appends
            }
            catch (COMException comEx)
            {
                throw KnowledgeGraphModule.TranslateCOMException(comEx);
            }

            // An ID set is built only when the service filled all four arrays; otherwise null
            // comes back.
            if (namednodes != null && namededges != null && oidsnodes != null && oidsedges != null)
            {
                // Node names and OIDs come first and edge entries follow, in the same order in
                // both lists, so the builder can pair them by position.
                List<string> names = new List<string>(namednodes);
                names.AddRange(namededges);
                List<long> oids = new List<long>(oidsnodes);
                oids.AddRange(oidsedges);

                try
                {
                    var idSet = new ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayerIDSetBuilder(names, oids);
                    return idSet.ToPublicKGIDSet();
                }
                catch (InvalidOperationException)
                {
                    // ignore
                }
            }
            return null;
        }

        /// <summary>
        /// Given a KnowledgeGraphLayer in a map, return the collection of node and 
        /// edge Feature Class names and OIDs used.   This might be null if the
        /// layer was synthesized in a prior version of this module.  If null, this
        /// method should never be called because KnowledgeGraphLayerIDSet.Unknown
        /// will be set as a property on the KG Layer.  In this method null signifies 
        /// all nodes and edges, or if null signifies the number of node and edge
        /// feature classes cannot be determined, in which case all classes will be
        /// rendered as if this was the case of everything being rendered.
        /// </summary>
        /// <param name="layer">The KnowledgeGraphLayer being queried.</param>
        /// <returns>The LayerIDSet for the layer, or null.</returns>
        public KnowledgeGraphLayerIDSet? GetIDSetFromCIM(KnowledgeGraphLayer layer)
        {
            ThreadHelper.EnsureWorkerThread();
            try
            {
                var kgsURI = layer.GetPathOrServiceUri();
                Uri serviceURI = GetUriForServiceUri(kgsURI);
                KnowledgeGraphLayerIDSet? retID = new ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayerIDSetBuilder(KnowledgeGraphModule.KnowledgeGraphService.GetLayerIDSetFromKGLayer(ArcGIS.Desktop.Core.Project.Current.ID,
                    layer.Map.URI, layer.URI))
                { KnowledgeGraphServiceUri = serviceURI }.ToPublicKGIDSet();
                // The missing-class check runs only for ordinary maps, not link charts.
                if (layer.Map.MapType == MapType.Map)
                {
                    // Check if certain feature classes were added but are missing in the layer ID set
                    List<string> missingFC = new List<string>();
                    foreach (var member in layer.GetMapMembersAsFlattenedList())
                    {
                        string fcName = "";
                        if (member is FeatureLayer fl)
                        {
                            using (var fc = fl.GetFeatureClass())
                            {
                                fcName = fc.GetName();
                            }
                        }
                        else if (member is StandaloneTable tb)
                        {
                            using (var table = tb.GetTable())
                            {
                                fcName = table.GetName();
                            }
                        }
                        if (!String.IsNullOrEmpty(fcName))
                        {
                            // With a null ID set every named class counts as missing.
                            if (!retID?.Contains(fcName) ?? true)
                            {
                                missingFC.Add(fcName);
                            }
                        }
                    }
                    if (missingFC.Count > 0)
                    {
                        // Append missing fcs with no oid
                        var idDict = retID?.ToOIDDictionary() ?? [];
                        foreach (var fcName in missingFC)
                        {
                            // A name that shows up under two members reaches Add twice, which
                            // throws on the second.
                            idDict.Add(fcName, []);
                        }
                        retID = KnowledgeGraphLayerIDSet.FromDictionary(serviceURI, idDict);
                    }
                }
                return retID;
            }
            catch (COMException comEx)
            {
                throw KnowledgeGraphModule.TranslateCOMException(comEx);
            }
        }

        private AppendKGDataResults AppendDataToLinkChart(LinkChart linkChartObject, CIMWorkspaceConnection ws_dc, KnowledgeGraphLayerIDSet? idSet)
        {
            var linkChartRef = linkChartObject.ToLinkChartStruct();
            var layoutExtentsResult = LayoutExtents.MkEmpty();
            bool topologyChanged = false;

            // A null idSet gives a null dictionary, which the decoder receives as is.
            var oidDict = idSet?.ToOIDDictionary();

            // decode query param str
            (bool useTypeNames, var validTypeNames, var oids, var invalidTypeNames) = KGHelper.DecodeKGNamedTypeSet(ws_dc, oidDict);

            // Any unknown type name aborts the whole append before the link chart is touched.
            if (invalidTypeNames.Count > 0)
            {
                throw new KnowledgeGraphLayerException("Invalid named types", invalidTypeNames);
            }

            // With no valid type names nothing is appended, and an empty extent with no topology
            // change is returned.
            if (validTypeNames.Count > 0)
            {
                // actual append
                if (useTypeNames)
                {
                    KnowledgeGraphModule.KnowledgeLinkChartService.AppendByType(ref linkChartRef, validTypeNames.ToArray(), out layoutExtentsResult, out topologyChanged);
                }
                else
                {
                    // The empty object and double arrays go with NewNodesPositionsChosenByUser.No,
                    // so no caller-supplied positions are passed.
                    KnowledgeGraphModule.KnowledgeLinkChartService.AppendFromOIDs(ref linkChartRef, validTypeNames.ToArray(), oids.ToArray(), Array.Empty<object>(), Array.Empty<double>(),
                        NewNodesPositionsChosenByUser.No, out layoutExtentsResult, out topologyChanged);
                }
            }
            return new AppendKGDataResults()
            {
                ValidTypeNames = validTypeNames,
                LayoutExtents = layoutExtentsResult,
                TopologyChanged = topologyChanged
            };
        }

        /// <summary>
        /// shortcut for hey-bad-uri-caught-by-the-compiler
        /// </summary>
        /// <param name="serviceUri"></param>
        /// <returns></returns>
        private Uri GetUriForServiceUri(string serviceUri)
        {
            // A value beginning with "http" or "https" in any case keeps its path and query byte
            // for byte, so canonicalization is switched off for it; anything else is treated as a
            // path or non-web URI and parsed with default canonicalization, since the option
            // would leave a local path unconverted (for example "file://C:\data").
            if (serviceUri.StartsWith("HTTP",StringComparison.OrdinalIgnoreCase))
            {
                // Without this option the Uri constructor could rewrite escapes or dot segments in
                // the service path, and the result would no longer match the string the
                // service registered.
                var creationoptions = new UriCreationOptions() { DangerousDisablePathAndQueryCanonicalization = true };
                return new Uri(serviceUri, creationoptions);
            }
            else
            {
                return new Uri(serviceUri);
            }
        }
    }
}
