using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
    public static class KnowledgeGraphMappingExtensions
    {
        /// <summary>
        /// Gets the link chart layout for the link chart in a MapView.
        /// </summary>
        /// <returns>Returns the link chart layout algorithm that is set in this link chart.</returns>
        public static ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm GetLinkChartLayout(this MapView mapView)
        {
            var map = mapView?.Map;
            // Both a null view and a view without a map give the same ArgumentNullException.
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }

            var cimAlgorithm = ArcGIS.Desktop.Internal.KnowledgeGraph.KGInternal.Instance.LinkChartMap.GetLinkChartLayoutInternal(map);
            return cimAlgorithm;
        }

        /// <summary>
        /// Sets the link chart layout algorithm in the link chart in a MapView.
        /// </summary>
        /// <param name="mapView">The MapView</param>
        /// <param name="algorithm">The CIM representation of the link chart layout algorithm to use for laying out the link chart diagram.</param>
        /// <returns> A Task</returns>
        public static Task SetLinkChartLayoutAsync(this MapView mapView, ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm algorithm)
        {
            // default to doing incremental layout (i.e. don't force a full layout).
            return SetLinkChartLayoutAsync(mapView, algorithm, false);
        }

        /// <summary>
        /// Sets the link chart layout algorithm in the link chart in the MapView
        /// </summary>
        /// <param name="mapView">The MapView</param>
        /// <param name="algorithm">The CIM representation of the link chart layout algorithm to use for laying out the link chart diagram.</param>
        /// <returns> A Task</returns>
        public static Task SetLinkChartLayoutAsync(this MapView mapView, ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm algorithm,
            bool forceLayoutUpdate)
        {
            var map = mapView?.Map;
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }

            // forceLayoutUpdate set to false asks for an incremental layout; true forces a full
            // relayout of the chart.
            return ArcGIS.Desktop.Internal.KnowledgeGraph.KGInternal.Instance.LinkChartMap.SetLinkChartLayoutInternalAsync(map, algorithm, forceLayoutUpdate);
        }

        /// <summary>
        /// Returns whether Non-Spatial Data is Displayed in the link chart
        /// 
        /// <para>
        /// This should only be called on a MapView that is a link chart.
        /// </para>
        /// </summary>
        /// <param name="mapView">The MapView</param>
        /// <returns>True if non-spatial data is displayed in the link chart.</returns>
        public static bool GetShowNonSpatialData(this MapView mapView)
        {
            var map = mapView?.Map;

            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }
            var linkChart = Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            if (linkChart == null) { throw  new ArgumentException("Link chart cannot be found"); }
            // Only Visible counts as shown; any other display mode reads as false.
            return linkChart.NonspatialDataDisplay.Mode == ArcGIS.Core.CIM.KnowledgeNonspatialDataDisplayMode.Visible;
        }

        /// <summary>
        /// Sets whether to Show Non-Spatial data in the Link Chart
        /// 
        /// <para>
        /// This should only be called on a MapView that is a link chart.
        /// </para>
        /// </summary>
        /// <param name="mapView">The MapView</param>
        /// <param name="showNonSpatialData">If true,  display non-spatial data in the Link Chart.</param>
        public static void SetShowNonSpatialData(this MapView mapView, bool showNonSpatialData)
        {
            var map = mapView?.Map;

            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }
            
            // The thread check comes after the argument checks, so bad arguments throw their own
            // exceptions before any wrong-thread error.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            var linkChart = Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            if (linkChart == null) { throw new ArgumentException("Link chart cannot be found"); }
            // The final false is passed as the refreshTOC argument, so the table of contents is
            // not refreshed by this call.
            ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.SetShowNonspatial(linkChart, showNonSpatialData, false); // refreshTOC
        }

        /// <summary>
        /// Select only non-spatial entities in the link chart.
        /// </summary>
        /// <param name="mapView"></param>
        /// <returns></returns>
        public static SelectionSet SelectNonSpatialData(this MapView mapView)
        {
            return SelectLinkChartData(mapView, ArcGIS.Desktop.Internal.KnowledgeGraph.LinkChartData.NonspatialData);
        }

        /// <summary>
        /// Select only spatial map members in the link chart.
        /// </summary>
        /// <param name="mapView"></param>
        public static SelectionSet SelectSpatialData(this MapView mapView)
        {
            return SelectLinkChartData(mapView, ArcGIS.Desktop.Internal.KnowledgeGraph.LinkChartData.SpatialData);
        }

        internal static SelectionSet SelectLinkChartData(MapView mapView, ArcGIS.Desktop.Internal.KnowledgeGraph.LinkChartData whichData)
        {
            var map = mapView?.Map;

            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var linkChart = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            if (linkChart == null) { throw new ArgumentException("Link chart cannot be found"); }
            ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.SelectLinkChartData(linkChart, whichData);

            // The return value is the whole selection of the map after the module has changed it,
            // not just the data that was selected.
            return map.GetSelection();
        }

        /// <summary>
        /// Gets whether the root nodes in the Knowledge graph are displayed in this link chart.
        /// </summary>
        /// <param name="mapView"></param>
        /// <returns> True if displaying the root nodes</returns>
        public static bool GetShowRootNodes(this MapView mapView)
        {
            var map = mapView?.Map;

            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }
            var linkChart = Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            if (linkChart == null) { throw new ArgumentException("Link chart cannot be found"); }
            return linkChart.DisplayRootNodes;
        }

        /// <summary>
        /// Sets whether the root nodes in the Knowledge graph are displayed in this link chart.
        /// </summary>
        /// <param name="mapView"></param>
        /// <param name="showRootNodes"></param>
        public static void SetShowRootNodes(this MapView mapView, bool showRootNodes)
        {
            var map = mapView?.Map;

            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var linkChart = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            if (linkChart == null) { throw new ArgumentException("Link chart cannot be found"); }
            // The internal map view is passed along as well, presumably because changing root node
            // visibility affects what this view draws.
            ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.SetShowRootNodes(mapView.MapViewInternal, linkChart, showRootNodes);
        }

        /// <summary>
        /// Gets the root nodes in the Knowledge graph displayed in this link chart.
        /// </summary>
        /// <param name="mapView"></param>
        public static MapMemberIDSet GetRootNodes(this MapView mapView)
        {
            var map = mapView?.Map;
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var linkChart = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
            // Returns null when the link chart is not registered, whereas the getters above throw
            // in that case. Callers such as SelectAllRootNodes pass this result on as it stands.
            if (linkChart == null) { return null; }
            long[] rets = linkChart.RootNodeOIDs;
            var linkChartRef = linkChart.ToLinkChartStruct();
            var conv = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.KnowledgeLinkChartService;
            // Link chart OIDs are translated into per-map-member IDs so that the result can be
            // used in ordinary map selections.
            var mapIDs = conv.LinkChartSelectionArrayToMapSelectionArray(ref linkChartRef, rets);
            return new ArcGIS.Desktop.Internal.Mapping.MapMemberIDSetBuilder(ArcGIS.Desktop.Internal.Mapping.SelectionSetInternal.FromBuffer(map, mapIDs, null)).ToPublicMapMemberIDSet();
        }

        /// <summary>
        /// Clears all the root nodes in the link chart.
        ///
        /// <para>
        /// CAUTION: This should only be called on a MapView that represents a link chart layout. This can be checked
        /// through the Map.IsLinkChart property.
        /// </para>
        /// </summary>
        /// <param name="mapView"></param>
        public static void ClearRootNodes(this MapView mapView)
        {
            // Clearing reuses SetRootNodes with an empty set instead of going through a separate
            // code path.
            MapMemberIDSet empty = MapMemberIDSet.FromDictionary(new Dictionary<MapMember, List<long>>());
            SetRootNodes(mapView, empty);
        }

        /// <summary>
        /// Sets the specified entities as the root nodes in the link chart layout.
        ///
        /// <para>
        /// CAUTION: This should only be called on a MapView that represents a link chart layout. This can be checked
        /// through the Map.IsLinkChart property.
        /// </para>
        /// </summary>
        /// <param name="mapView"></param>
        /// <param name="rootNodes">map member id set specifying the root nodes for the link chart.</param>
        public static void SetRootNodes(this MapView mapView, MapMemberIDSet rootNodes)
        {
            var map = mapView?.Map;
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            if (rootNodes == null) { throw new ArgumentNullException("RootNodes cannot be null"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // This is a Link chart. 
            // Set the root nodes appropriately

            KnowledgeGraphLayer layer = map.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
            // If the map has no KnowledgeGraphLayer, or no link chart is registered for the map's
            // URI, the call returns without error and the root nodes are left unchanged.
            if (layer != null)
            {
                var lc = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.GetLinkChartByMapPath(map.URI);
                if (lc != null)
                {
                    var oids = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.MapMemberIDSetToLinkChartMemberIDArray(rootNodes,
                        (long)(ArcGIS.Desktop.Internal.KnowledgeGraph.LinkChartIndividualsMask.NODES | ArcGIS.Desktop.Internal.KnowledgeGraph.LinkChartIndividualsMask.AGGRNODES));
                    // Only vertices and measured paths are converted, so any other members in
                    // rootNodes are dropped rather than rejected.
                    lc.SetRootNodes(oids);

                    // Recalculate the root nodes overlay and show them if appropriate to do so. This is necessary to move
                    // the billboard to the right root node.

                    ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.MakeRootNodesOverlay(map, lc);
                }
            }
        }

        /// <summary>
        /// Selects all the root nodes in the link chart layout.
        ///
        /// <para>
        /// CAUTION: This should only be called on a MapView that represents a link chart layout. This can be checked
        /// through the Map.IsLinkChart property.
        /// </para>
        /// </summary>
        /// <param name="mapView"></param>
        public static SelectionSet SelectAllRootNodes(this MapView mapView)
        {
            var map = mapView?.Map;
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            var rootNodes = GetRootNodes(mapView);
            SelectionSet rootSet = SelectionSet.FromMapMemberIDSet(rootNodes);
            // New replaces the existing selection rather than adding to it.
            map.SetSelection(rootSet, SelectionCombinationMethod.New);
            return map.GetSelection();
        }

        /// <summary>
        /// Sets the specified root nodes and selects them in the link chart layout.
        ///
        /// <para>
        /// CAUTION: This should only be called on a MapView that represents a link chart layout. This can be checked
        /// through the Map.IsLinkChart property.
        /// </para>
        /// </summary>
        /// <param name="rootNodes">The entities to be set as root nodes</param>
        /// <param name="mapView"></param>
        /// <returns> Returns selected set. </returns>
        public static SelectionSet SelectRootNodes(this MapView mapView, MapMemberIDSet rootNodes)
        {
            var map = mapView?.Map;
            if (map == null) { throw new ArgumentNullException("Map cannot be null"); }
            if (map.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart"); }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            // Root nodes are set before the selection. An empty set also clears them, and the
            // selection is then cleared instead of being replaced.
            SetRootNodes(mapView, rootNodes);

            // rootNodes is not checked for null here; SetRootNodes has already thrown
            // ArgumentNullException for a null set.
            if (rootNodes.IsEmpty)
            {
                map.ClearSelection();
            }
            else
            {
                SelectionSet rootSet = SelectionSet.FromMapMemberIDSet(rootNodes);
                map.SetSelection(rootSet, SelectionCombinationMethod.New);
            }
            return map.GetSelection();
        }
        
        /// <summary>
        /// Evaluates whether a set of entities from the Knowledge Graph can be added to a link chart.
        /// </summary>
        /// Note: This extension method should not be used on the same thread where an edit operator may be executed
        /// on that same Knowledge Graph.
        /// <param name="linkChart">The link chart to test.</param>
        /// <param name="idSet">The entities to add.</param>
        /// <returns>True if the set of entities can be added to the link chart.</returns>
        public static bool CanAppendToLinkChart(this Map linkChart, KnowledgeGraphLayerIDSet idSet)
        {
            return linkChart.CanSetLinkChartContent(idSet, IDSetCombinationMethod.Add);
        }

        /// <summary>
        /// Adds a set of entities from the Knowledge Graph to a link chart.
        /// </summary>
        /// <param name="linkChart">The link chart to which to add.</param>
        /// <param name="idSet">The entities to add.</param>
        /// <exception cref="System.Exception">Thrown if the argument is missing.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map is not a link chart.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map does not support the set of entities.</exception>
        public static void AppendToLinkChart(this Map linkChart, KnowledgeGraphLayerIDSet idSet)
        {
            // linkChart is dereferenced before any null check, so a null map throws
            // NullReferenceException rather than an argument exception.
            if (linkChart.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart.");  }

            if (idSet == null) { throw new ArgumentNullException("idSet");  }

            // Unlike CanAppendToLinkChart, the named-type validation is skipped here, so a set
            // with unknown types is not rejected at this point.
            if (!linkChart.CanSetLinkChartContent(idSet, IDSetCombinationMethod.Add, false))
            {
                throw new ArgumentException("Cannot append to link chart.");
            }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            KnowledgeGraphLayer layer = linkChart.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
            if (layer != null)
            {
                var oidDict = idSet.ToOIDDictionary();

                ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.AppendToLinkChart(layer, oidDict);
            }
        }

        /// <summary>
        /// Evaluates whether the content of a link chart map can be cleared.
        /// </summary>
        /// Note: This extension method should not be used on the same thread where an edit operator may be executed
        /// on that same Knowledge Graph.
        /// <param name="linkChart">The link chart to test.</param>
        /// <returns>True if the content can be cleared.</returns>
        public static bool CanClearLinkChartContent(this Map linkChart)
        {
            // Asks about a clear, which is New with a null set. The result is true for any link
            // chart that contains a KnowledgeGraphLayer.
            return linkChart.CanSetLinkChartContent(null, IDSetCombinationMethod.New);
        }

        /// <summary>
        /// Clears all of the content from a link chart map.
        /// </summary>
        /// <param name="linkChart">The link chart to clear.</param>
        /// <exception cref="System.Exception">Thrown if the argument is missing.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map is not a link chart.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map does not support clearing its content.</exception>
        public static void ClearLinkChartContent(this Map linkChart)
        {
            // Null combined with New is the clear case accepted by CanSetLinkChartContent; the
            // empty-set message is thrown when the map has no KnowledgeGraphLayer.
            SetLinkChartContent(linkChart, null, IDSetCombinationMethod.New);
        }

        /// <summary>
        /// Evaluates whether a set of entities from the Knowledge Graph can be combined with a link chart
        /// content using a certain combination method.
        ///
        /// <para>
        /// Note: This extension method should not be used on the same thread where an edit operator may be executed
        /// on that same Knowledge Graph
        /// </para>
        /// </summary>
        /// <param name="linkChart">The link chart in which to set the content.</param>
        /// <param name="idSet">The entities to combine.</param>
        /// <param name="combinationMethod">The method used to combine the current content of the link chart with the specified set of entities.</param>
        /// <returns>True if the set of entities can be combined with the link chart using the specified combination method.</returns>
        public static bool CanSetLinkChartContent(this Map linkChart, KnowledgeGraphLayerIDSet idSet, IDSetCombinationMethod combinationMethod)
        {
            return CanSetLinkChartContent(linkChart, idSet, combinationMethod, true);
        }

        /// <summary>
        /// Sets the content of the link chart by combining the specified set of entities with its content using the specified combination method.
        /// </summary>
        /// <param name="linkChart">The link chart to set.</param>
        /// <param name="idSet">The entities to combine.</param>
        /// <param name="combinationMethod">The combination operator to use.</param>
        /// <exception cref="System.Exception">Thrown if the argument is missing.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the combination method has a value of Subtract or Add and the idSet is null or empty.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map is not a link chart.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the map does not support a content change using the specified combination method and (possibly null) set of entities.</exception>
        public static void SetLinkChartContent(this Map linkChart, KnowledgeGraphLayerIDSet idSet, IDSetCombinationMethod combinationMethod)
        {
            if (linkChart.IsLinkChart == false) { throw new ArgumentException("Map is not a link chart."); }

            // Named types are not validated here (false is passed), so a set that names types
            // missing from the graph passes this check and is handed on to SetLinkChartContent.
            if (!linkChart.CanSetLinkChartContent(idSet, combinationMethod, false))
            {
                // A failed New with a null or empty set gets the more specific "clear" message.
                // Every other failure falls through to the generic one.
                if (combinationMethod == IDSetCombinationMethod.New)
                {
                    if (idSet == null || idSet.IsEmpty)
                    {
                        throw new ArgumentException("Cannot clear link chart content.");
                    }
                }

                throw new ArgumentException("Cannot set link chart content.");
            }

            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // Only the first KnowledgeGraphLayer in the flattened list is used. If the chart holds
            // none, the call returns without doing anything or throwing, even though the check
            // above succeeded.
            KnowledgeGraphLayer layer = linkChart.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
            if (layer != null)
            {
                ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.Current.SetLinkChartContent(layer, idSet, combinationMethod);
            }
        }

        /// <summary>
        /// This is the shared validity rule behind all content changes. Add and Subtract need a
        /// non-empty idSet; New with a null or empty idSet means clear, and it succeeds whenever
        /// the map is a link chart that holds a KnowledgeGraphLayer. Passing doNamedTypeCheck=false
        /// skips named-type validation, and the public Set/Append paths use that to avoid the extra
        /// data connection lookup.
        /// </summary>
        internal static bool CanSetLinkChartContent(this Map linkChart, KnowledgeGraphLayerIDSet idSet, IDSetCombinationMethod combinationMethod, bool doNamedTypeCheck)
        {
            // you can only add or subtract if the id set is present and not empty
            var idSetEmptyOrNull = idSet == null || idSet.IsEmpty;
            // This check comes before the link chart check, so Add or Subtract with an empty set
            // is refused even on a valid chart. For example, Add with an empty idSet returns false
            // at this point.
            if ((combinationMethod == IDSetCombinationMethod.Add || combinationMethod == IDSetCombinationMethod.Subtract) && idSetEmptyOrNull)
            {
                return false;
            }

            // A null map returns false here instead of throwing, which makes the Can* methods safe
            // to call with a null linkChart.
            if (linkChart != null && linkChart.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
            {
                KnowledgeGraphLayer layer = linkChart.GetLayersAsFlattenedList().OfType<KnowledgeGraphLayer>().FirstOrDefault();
                if (layer != null)
                {
                    // if we're clearing the chart, we don't need to do anything else. Just return true
                    if (idSetEmptyOrNull && combinationMethod == IDSetCombinationMethod.New)
                    {
                        return true;
                    }
                    // otherwise, go on and do a more detailed check
                    if (doNamedTypeCheck)
                    {
                        var dc = layer.GetDataConnection() as ArcGIS.Core.CIM.CIMKnowledgeGraphDataConnection;
                        // Only the list of invalid types is used. A single named type that the
                        // graph's data connection does not know makes the whole set invalid.
                        var (_, invalidKnamedTypes) = ArcGIS.Desktop.Internal.KnowledgeGraph.KGHelper.ValidateNamedObjectTypes(idSet, dc);
                        if (invalidKnamedTypes.Count == 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public static class KnowledgeGraphExtensions
    {
        /// <summary>
        /// Applies the schema edits collected in a SchemaBuilder to the knowledge graph.
        /// </summary>
        /// <param name="kg">The knowledge graph to edit.</param>
        /// <param name="schemaBuilder">The schema builder holding the edits.</param>
        /// <returns>True if every schema operation was applied.</returns>
        public static bool ApplySchemaEdits(this ArcGIS.Core.Data.Knowledge.KnowledgeGraph kg, ArcGIS.Core.Data.DDL.SchemaBuilder schemaBuilder)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (schemaBuilder == null) { throw new ArgumentNullException("schemaBuilder", "SchemaBuilder cannot be null"); }

            var callBack = new ArcGIS.Core.Internal.Data.DDL.SchemaBuilderCallBack(schemaBuilder);
            bool allApplied = true;
            try
            {
                var editingService = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule.KnowledgeGraphService as ArcGIS.Desktop.Internal.KnowledgeGraph.IKnowledgeGraphEditingService;
                var operations = callBack.Operations;
                // Every operation is attempted even after one fails; a failure only clears
                // allApplied, so later operations still run.
                for (int index = 0; index < operations.Count; index++)
                {
                    var operation = operations[index];
                    // The graph is identified by the current project's ID together with the native
                    // handle of kg; kg is cast without a null check.
                    if (!editingService.ApplySchemaEdits(ArcGIS.Desktop.Core.Project.Current.ID, ((ArcGIS.Core.CoreObjectsBase)kg).Handle, callBack, ref operation))
                    {
                        allApplied = false;
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                // COM failures are translated through the callback so that callers get its mapped
                // exception instead of a raw COMException.
                throw callBack.TranslateException(comException);
            }

            // Errors recorded by the callback during the loop are raised only after every
            // operation has run, and they take precedence over returning false.
            var callBackException = callBack.GetException();
            if (callBackException != null) { throw callBackException; }

            return allApplied;
        }
    }
}

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// MsgType holds the message severity that goes with the error and defaults to Error.
    /// </summary>
    public class KnowledgeGraphServiceException : Exception
    {
        internal KnowledgeGraphServiceException()
        {
        }

        internal KnowledgeGraphServiceException(string msg, Internal.Framework.Controls.MessageType msgType = Internal.Framework.Controls.MessageType.Error) : base(msg)
        {
            this.MsgType = msgType;
        }

        internal KnowledgeGraphServiceException(string msg, Exception e, Internal.Framework.Controls.MessageType msgType = Internal.Framework.Controls.MessageType.Error) : base(msg, e)
        {
            this.MsgType = msgType;
        }

        internal ArcGIS.Desktop.Internal.Framework.Controls.MessageType MsgType { get; set; }
    }
    
    public sealed class KnowledgeGraphTypeNotInDataModelException : Exception
    {
        internal KnowledgeGraphTypeNotInDataModelException()
        {
        }
    }
    public sealed class KnowledgeGraphOpenCypherQueryException : Exception
    {
        internal KnowledgeGraphOpenCypherQueryException()
        {
        }
    }
    [Serializable]
    public class KnowledgeGraphException : Exception
    {
        internal KnowledgeGraphException(string message)
            : base(message)
        {
        }
    }
    [Serializable]
    public sealed class KnowledgeGraphLayerException : KnowledgeGraphException
    {
        internal KnowledgeGraphLayerException(string message, IReadOnlyList<string> invalidNamedTypes)
            : base(message)
        {
            this.InvalidNamedTypes = invalidNamedTypes;
        }

        /// <summary>
        /// This lists the named types that were rejected when the layer was validated; the list is
        /// whatever the creator supplied.
        /// </summary>
        public IReadOnlyList<string> InvalidNamedTypes { get; internal set; }
    }
}

namespace ArcGIS.Desktop.Core
{
    public static class KnowledgeGraphFrameworkExtender
    {
        /// <summary>
        /// Creates an Investigation pane that is bound to the specified investigation.
        /// </summary>
        /// <param name="paneCollection"> The framework's collection of panes</param>
        /// <param name="investigation"> The investigation to which the pane is bound.</param>
        /// <param name="idSet">An optional collection of entities to add to the new investigation.</param>
        /// <returns>The new investigation pane.</returns>
        public static async Task<ArcGIS.Desktop.KnowledgeGraph.IKnowledgeGraphInvestigationPane> CreateInvestigationPaneAsync(this ArcGIS.Desktop.Framework.PaneCollection paneCollection
            , ArcGIS.Desktop.KnowledgeGraph.KnowledgeGraphInvestigation investigation 
            , ArcGIS.Desktop.Mapping.KnowledgeGraphLayerIDSet idSet = null)
        {
            // A null pane collection returns null rather than throwing, whereas a null
            // investigation throws. Callers therefore have to check the result for null.
            if (paneCollection == null)
                return null;

            if (investigation == null)
                throw new ArgumentNullException("investigation");

            bool runDefaultQuery = false;
            // Nothing is passed in, original behaviour.
            if (idSet == null)
            {
                runDefaultQuery = true;
            }
            else
            {
                // If idSet is not null, check it if it is empty
                // if it is empty then run original behaviour, if it is not empty then
                // we don't want to run a query and we want to display the graph specified by
                // the passed in id set
                if (idSet.IsEmpty)
                {
                    runDefaultQuery = true;
                }
            }
            // Only an absent or empty idSet lets the pane run its own initial query; a non-empty
            // idSet suppresses it, so the pane starts with no query results and shows exactly the
            // entities passed in once it has loaded.
            var runQuery = runDefaultQuery ? Internal.KnowledgeGraph.RunTOCQueryOnInitialization.OnInitializeRunTOCQuery : Internal.KnowledgeGraph.RunTOCQueryOnInitialization.OnInitializeDoNotRunTOCQuery;
            // The pane view model is created on the UI thread because it builds WPF content, while
            // this method itself may be running on another thread.
            var paneVM = ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
            {
                return Internal.KnowledgeGraph.KnowledgeGraphViewVM.CreatePane(investigation, runQuery);
            });
            // Wait until it is done initializing internally.
            await paneVM.WaitUntilInternallyLoaded();

            // This has to come after WaitUntilInternallyLoaded; GraphContent is only reliable once
            // the pane has finished loading, and the null-conditional call turns a missing
            // GraphContent into a silent no-op rather than a crash.
            if (!runDefaultQuery)
            {
                // We now know that the pane is initialized and the ParentLayerEditInterface is loaded so GraphContent should be valid and accessible.
                paneVM.GraphContent?.ShowEntitiesAndRelationships(idSet);
            }
            return paneVM;
        }

        /// <summary>
        /// Creates a Data Model pane that is bound to the specified investigation.
        /// </summary>
        /// <param name="paneCollection"> The framework's collection of panes</param>
        /// <param name="investigation"> The investigation to which the pane is bound.</param>
        /// <returns>The new data model pane.</returns>
        /// If data model pane already exists for the provided investigation, returns the existing one instead of creating a new one.
        public static async Task<ArcGIS.Desktop.KnowledgeGraph.IKnowledgeGraphDataModelPane> CreateDataModelPaneAsync(this ArcGIS.Desktop.Framework.PaneCollection paneCollection
            , ArcGIS.Desktop.KnowledgeGraph.KnowledgeGraphInvestigation investigation)
        {
            // As with the investigation pane, a null collection gives a null result, while a null
            // investigation throws.
            if (paneCollection == null)
                return null;

            if (investigation == null)
                throw new ArgumentNullException("investigation");

            // Data model panes are reused per service URI, so a second call for the same
            // investigation returns the existing pane, and its data model will not have been
            // reloaded. The cast assumes that every open IKnowledgeGraphDataModelPane is a
            // DataModelDesignerViewModel; any other implementation would throw a
            // NullReferenceException inside this predicate.
            var paneExists = FrameworkApplication.Panes.OfType<ArcGIS.Desktop.KnowledgeGraph.IKnowledgeGraphDataModelPane>()
                .FirstOrDefault(p => (p as Internal.KnowledgeGraph.DataModelDesigner.DataModelDesignerViewModel).ServiceURI == investigation.ServiceUri);
            if (paneExists != null)
                return paneExists;

            var paneVM = Internal.Mapping.Utilities.RunOnUIThread(() =>
            {
                return ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner.DataModelDesignerViewModel.CreatePane(investigation.GraphName, investigation.DataConnection);
            });
            // Allow reactive UI initialization to complete on sta thread
            await Task.Delay(10); // 10ms provides time for reactive UI to initialize and respond
            // Return the pane's VM. VM does not need to be internally loaded for UI that interacts with the data model.
            return paneVM;
        }
        
    }

}

namespace ArcGIS.Desktop.KnowledgeGraph
{
    public class KnowledgeGraphBaseProjectItem : ArcGIS.Desktop.Internal.Catalog.ProjectItemInfoCrawl
    {
        private bool _isLoading;
        internal KnowledgeGraphBaseProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv) : base(iiv)
        { }

        internal ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphItemType Dataset { get; set; }
        internal string InvestigationCimPath { get; set; }
        internal string InvestigationName { get; set; }
        internal string KnowledgeGraphName { get; set; }
        internal ArcGIS.Core.CIM.CIMWorkspaceConnection DataConnection { get; set; }

        /// <summary>
        /// SetProperty raises change notification, so bound UI picks up changes to the loading
        /// state.
        /// </summary>
        internal bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
    }
}
