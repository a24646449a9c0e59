/*
 * Turns row-per-feature object tables returned by FacilityNetworkAnalystService into typed
 * association, tracing and trace-configuration records, grouped so the UI can show them per layer.
 * Except for ProcessAssociationFeatures, which works synchronously on a table it is handed, the
 * methods run their service call and conversion inside QueuedTask.Run, read the active map view
 * when that work runs, and pass the current project ID and, for most calls, the map URI. Each row
 * is read column by column with direct casts, so the column layout of the service output and the
 * reading code must agree exactly. Features are then bucketed by layer ID or by layer name, and
 * layer IDs are matched back to map members through IInternalMapMember.ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;


namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    public partial class NetworkAnalysisFacilityModule : Module, ServiceContracts.IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
    {
        /// <summary>
        /// Builds one AssociatedMapFeature from each 41-column row, groups the records by layerID,
        /// and pairs each group with the first layer or standalone table whose internal ID matches.
        /// A cell whose boxed type differs from its cast throws InvalidCastException, and a
        /// malformed GUID string throws FormatException, so one bad row fails the whole call. A
        /// group is still returned with a null MapMember when nothing in the map has that ID.
        /// </summary>
        private List<System.Tuple<MapMember, List<AssociatedMapFeature>>> ProcessAssociationFeatures(object[,] features, MapViewInternal mapView)
        {
            var result = new List<System.Tuple<MapMember, List<AssociatedMapFeature>>>();
            // A null table is treated as no features, giving an empty list rather than an
            // exception.
            if (features == null) return result;
            // Length of a two-dimensional array counts every cell, so dividing by the row width
            // gives the row count: 3 rows of 41 cells have Length 123, and 123 / 41 = 3. The width
            // has to match the highest column read below, index 40.
            int numFeatures = features.Length / 41;
            if (numFeatures == 0) return result;

            var mapFeatures = new List<AssociatedMapFeature>();

            for (int i = 0; i < numFeatures; i++)
            {
                AssociatedMapFeature mapFeature = new AssociatedMapFeature();

                mapFeature.layerID = (int)features[i, 0];
                mapFeature.OID = (long)features[i, 1];
                // Guid.Parse throws on a null or badly formed string, so every GUID column of
                // every row must be filled.
                mapFeature.globalID = Guid.Parse((string)features[i, 2]);
                mapFeature.subtype = (int)features[i, 3];
                mapFeature.networkSourceID = (int)features[i, 4];
                mapFeature.isVisible = (bool)features[i, 5];
                mapFeature.displayName = (string)features[i, 6];
                mapFeature.terminalID = (int)features[i, 7];
                mapFeature.tableName = (string)features[i, 8];
                mapFeature.isContent = (bool)features[i, 9];
                mapFeature.assetType = (int)features[i, 10];
                // The association record, to-side and from-side GUIDs follow the same rule as
                // globalID: each must parse.
                mapFeature.associationRecordID = Guid.Parse((string)features[i, 11]);
                mapFeature.viewScale = (double)features[i, 12];
                mapFeature.isContainerType = (bool)features[i, 13];
                mapFeature.associationType = (int)features[i, 14];
                mapFeature.toGlobalID = Guid.Parse((string)features[i, 15]);
                mapFeature.fromGlobalID = Guid.Parse((string)features[i, 16]);
                mapFeature.percentAlong = (double)features[i, 17];
                mapFeature.fromTerminalID = (int)features[i, 18];
                mapFeature.toTerminalID = (int)features[i, 19];
                mapFeature.isJunction = (bool)features[i, 20];
                mapFeature.isDirty = (bool)features[i, 21];
                mapFeature.errorCode = (long)features[i, 22];
                mapFeature.errorMessage = (string)features[i, 23];
                mapFeature.fromNetworkSourceID = (int)features[i, 24];
                mapFeature.toNetworkSourceID = (int)features[i, 25];

                // The unit columns are cast straight to int, so they must arrive boxed as int, not
                // as short or long.
                mapFeature.firstUnit = (int)features[i, 26];
                mapFeature.lastUnit = (int)features[i, 27];
                mapFeature.fromFirstUnit = (int)features[i, 28];
                mapFeature.fromLastUnit = (int)features[i, 29];
                mapFeature.toFirstUnit = (int)features[i, 30];
                mapFeature.toLastUnit = (int)features[i, 31];
                mapFeature.nextUnit = (int)features[i, 32];
                mapFeature.isTelco = (bool)features[i, 33];
                mapFeature.isJO = (bool)features[i, 34];
                mapFeature.isEO = (bool)features[i, 35];
                mapFeature.isJunctionUnitContainer = (bool)features[i, 36];
                mapFeature.isEdgeUnitContainer = (bool)features[i, 37];

                // The last three columns, 38 to 40, finish the 41-column row the divisor above
                // assumes.
                mapFeature.recordType = (int)features[i, 38];
                mapFeature.isConnectorJunction = (bool)features[i, 39];
                mapFeature.isUnitIdentifiable = (bool)features[i, 40];

                mapFeatures.Add(mapFeature);
            }

            if (mapFeatures.Count == 0) throw new AssociationRuleException(ModifyAssociationsRes.NoRules);

            // Groups by layerID so each layer is looked up only once; rows with layerIDs 5, 7 and
            // 5 give two groups, 5 with two features and 7 with one.
            var dict = new Dictionary<int, List<AssociatedMapFeature>>();
            foreach (var mapFeature in mapFeatures)
            {
                if (!dict.ContainsKey(mapFeature.layerID))
                {
                    dict[mapFeature.layerID] = new List<AssociatedMapFeature>();
                }
                // Each time an association is added, add to the dictionary, tracking the layerID as the key
                // This way, a single layer can have multiple associations added to the dict item
                dict[mapFeature.layerID].Add(mapFeature);
            }

            // At this point, every layer's associated MapFeatures have been added to the dictionary
            // Now we need to take id and find the MapMember, and add it to the result collection in a kv pair
            foreach (var item in dict)
            {
                // Looks in the flattened layer list first, which reaches layers nested in group
                // layers; the as-cast yields null for any match that is not a MapMember.
                var mapMember = mapView.Map.GetLayersAsFlattenedList().FirstOrDefault(layer => ((IInternalMapMember)layer).ID == item.Key) as MapMember;
                if (mapMember == null)
                {
                    // Only when no layer matched, the top-level standalone tables are checked
                    // next.
                    mapMember = mapView.Map.StandaloneTables.FirstOrDefault(table => ((IInternalMapMember)table).ID == item.Key) as MapMember;
                    if (mapMember == null)
                    {
                        // As a last step the flattened table list is searched, which also reaches
                        // tables inside groups.
                        mapMember = mapView.Map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(table => ((IInternalMapMember)table).ID == item.Key) as MapMember;
                    }
                }
                // The pair is added whether or not a member was found, so callers must handle a
                // null MapMember.
                result.Add(new System.Tuple<MapMember, List<AssociatedMapFeature>>(mapMember, item.Value));
            }

            return result;
        }

        /// <summary>
        /// Resolve map features to identify, which layer and display name to show in the popup. 
        /// Call to this function is expected if Dirty Area or Connectivity associations are reported and other complex logic is not able to resolve by tableName.
        /// Returns a tuple of MapMember and Layer or Table display name
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="featureID"></param>
        /// <param name="subtype"></param>
        /// <returns>A task that contains a tuple with the MapMember and the display name</returns>
        internal Task<System.Tuple<MapMember, string>> ResolveLayerAsync(string tableName, Guid featureID, int subtype)
        {            
            // Captured by the queued lambda and passed by ref, so the service writes the resolved
            // layer ID and display name into them; -1 marks that no layer was resolved.
            string displayName = null;
            int layerID = -1;                  
            // QueuedTask.Run queues the work onto the ArcGIS Pro main CIM thread, where the map
            // and service calls are made.
            return QueuedTask.Run<System.Tuple<MapMember, string>>(() =>
            {
                // Any exception, including one from the service, is swallowed and ends in the
                // empty fallback result below.
                try
                {
                    MapViewInternal mapView = MappingInternal.ActiveMapView;
                    if (mapView != null && mapView.Map != null)
                    {
                        FacilityNetworkAnalystService.ResolveLayerAndDisplayNameForFeature(Project.Current.GetID(),
                        mapView.Map.URI, tableName, featureID, subtype, ref layerID, ref displayName);
                        // A resolved layer ID is matched against flattened layers and then
                        // top-level standalone tables only; tables nested in groups are not
                        // searched here.
                        if (layerID != -1)
                        {
                            MapMember mapMember = mapView.Map.GetLayersAsFlattenedList().FirstOrDefault(item => ((IInternalMapMember)item).ID == layerID) as MapMember;
                            if (mapMember == null)
                            {
                                mapMember = mapView.Map.StandaloneTables.FirstOrDefault(table => ((IInternalMapMember)table).ID == layerID) as MapMember;
                            }
                            // The display name from the service is returned even when no map
                            // member matched the ID, so the member can be null while the name is
                            // set.
                            return new System.Tuple<MapMember, string>(mapMember, displayName);
                        }
                    }
                }
                catch
                {
                }
                // Reached when there is no active map, the ID stays -1, or an exception occurred;
                // callers see a null member and an empty name.
                return new System.Tuple<MapMember, string>(null, "");
            });
        }
        /// <summary>
        /// Resolve map features to identify, which layer and display name to show in the popup. 
        /// Call to this function is expected if Dirty Area or Connectivity associations are reported and other complex logic is not able to resolve by tableName.
        /// This API serves same purpose like ResolveLayers but additionally it extract all layers which have associations and hence make only 1 call back to frx for resolving all at once.
        /// </summary>
        /// <param name="datasetName"></param>
        /// <param name="associatedFeatures"></param>
        /// <returns>A task that contains a list of tuples for with the FeatureLayer and a list of AssociatedMapFeatures</returns>
        internal Task<List<Tuple<FeatureLayer, List<AssociatedMapFeature>>>> ResolveLayersAsync(string datasetName, List<AssociatedMapFeature> associatedFeatures)
        {
            // Sends every association in one service call, then copies the resolved layer ID and
            // display name back onto the matching input entries and groups them by feature layer.
            return QueuedTask.Run(() =>
            {
                try
                {
                    MapViewInternal mapView = MappingInternal.ActiveMapView;
                    if (mapView != null && mapView.Map != null)
                    {
                        // The association table is passed by ref, so the rows read below are the
                        // ones the service left in the array after resolving.
                        object[,] features = GetAssociationArray(associatedFeatures);
                        FacilityNetworkAnalystService.ResolveLayerAndDisplayNames(Project.Current.GetID(),
                        mapView.Map.URI, datasetName, ref features);
                        var result = new List<System.Tuple<FeatureLayer, List<AssociatedMapFeature>>>();
                        // The returned table is read as 14 columns per row, of which only layer
                        // ID, global ID and display name, at indexes 0, 2 and 6, are used.
                        int numFeatures = features.Length / 14;
                        if (numFeatures == 0) return result;

                        var modifiedAssociatedFeatures = new List<AssociatedMapFeature>();

                        for (int i = 0; i < numFeatures; i++)
                        {
                            // Rows are matched to the caller's features by global ID, so that
                            // column must hold a GUID string that parses.
                            var featureGlobalID = Guid.Parse((string)features[i, 2]);

                            // Rows whose GUID is not in the input list are skipped; for a match,
                            // Find returns the first entry with that GUID.
                            if (associatedFeatures.Exists(item => item.globalID == featureGlobalID))
                            {
                                AssociatedMapFeature mapFeature = associatedFeatures.Find(item => item.globalID == featureGlobalID
                                );

                                mapFeature.layerID = (int)features[i, 0];
                                mapFeature.globalID = featureGlobalID;
                                // Only the layer ID and display name are taken from the service
                                // row; all other fields keep the values the caller supplied.
                                mapFeature.displayName = (string)features[i, 6];

                                modifiedAssociatedFeatures.Add(mapFeature);
                            }
                        }

                        // Grouping by the newly resolved layerID lets each layer be looked up once
                        // in the map.
                        var dict = new Dictionary<int, List<AssociatedMapFeature>>();
                        foreach (var mapFeature in modifiedAssociatedFeatures)
                        {
                            if (!dict.ContainsKey(mapFeature.layerID))
                            {
                                dict[mapFeature.layerID] = new List<AssociatedMapFeature>();
                            }
                            // Each time an association is added, add to the dictionary, tracking the layerID as the key
                            // This way, a single layer can have multiple associations added to the dict item
                            dict[mapFeature.layerID].Add(mapFeature);
                        }

                        // At this point, every layer's associated MapFeatures have been added to the dictionary
                        // Now we need to take id and find the MapMember, and add it to the result collection in a kv pair
                        foreach (var layer in dict)
                        {
                            // Only feature layers reached by the flattened layer list are kept;
                            // groups whose ID matches a table, another layer kind or nothing are
                            // dropped, unlike ProcessAssociationFeatures, which keeps a null
                            // member.
                            if (mapView.Map.GetLayersAsFlattenedList().FirstOrDefault(item => ((IInternalMapMember)item).ID == layer.Key) is FeatureLayer trueLayer)
                            {
                                result.Add(new System.Tuple<FeatureLayer, List<AssociatedMapFeature>>(trueLayer, layer.Value));
                            }
                        }
                        // The list holds one tuple per resolved feature layer, each with the
                        // association features that resolved to it.
                        return result;
                    }
                }
                catch
                {
                }
                // Returned when there is no active map or when any exception was swallowed, so
                // callers cannot tell failure from no associations.
                return new List<Tuple<FeatureLayer, List<AssociatedMapFeature>>>();
            });
        }

        /// <summary>
        /// Asks the service which tracing features lie at the clicked point in the active view and
        /// returns them grouped by layer name.
        /// </summary>
        internal Task<List<Tuple<string, List<TracingMapFeature>>>> GetTracingMapFeaturesFromClickAsync(System.Windows.Point clickedPoint)
        {
            return QueuedTask.Run<List<Tuple<string, List<TracingMapFeature>>>>(() =>
            {
                try
                {
                    MapViewInternal mapView = MappingInternal.ActiveMapView;
                    // The base network layer path names which network the service should hit-test
                    // against.
                    string path = NetworkAnalysisFacilityModule.Singleton.GetBaseNetworkLayerPath(mapView.Map);
                    double x = Double.NaN, y = Double.NaN;
                    x = clickedPoint.X; y = clickedPoint.Y;

                    // The viewer ID and query session ID let the service run the hit test against
                    // this particular view's drawn content.
                    object[,] features = FacilityNetworkAnalystService.GetTracingMapFeaturesFromClick(Project.Current.GetID(),
                        mapView.Map.URI, path, mapView.ViewerID, mapView.QuerySessionID, x, y);

                    var result = new List<Tuple<string, List<TracingMapFeature>>>();
                    // A null table means nothing was found at the point and becomes an empty list.
                    if (features == null) return result;

                    // Rows are counted as total cells divided by the tracing column count; this
                    // constant is shared with the other tracing readers, and the existing-features
                    // reader uses column 20, so it must cover at least 21 columns.
                    int numFeatures = features.Length / Constants.NumberOfColumnsInTracingPoint;
                    if (numFeatures == 0) return result;

                    var mapFeatures = new List<TracingMapFeature>();

                    for (int i = 0; i < numFeatures; i++)
                    {
                        TracingMapFeature mapFeature = new TracingMapFeature();

                        mapFeature.objectID = (long)features[i, 0];
                        mapFeature.layerID = (int)features[i, 1];
                        mapFeature.layerName = (string)features[i, 2];
                        mapFeature.featureOID = (long)features[i, 3];
                        mapFeature.globalID = Guid.Parse((string)features[i, 4]);
                        mapFeature.subtype = (int)features[i, 5];
                        mapFeature.assetType = (int)features[i, 6];
                        mapFeature.sourceID = (int)features[i, 7];
                        mapFeature.isVisible = (bool)features[i, 8];
                        mapFeature.displayName = (string)features[i, 9];
                        mapFeature.terminalID = (int)features[i, 10];
                        mapFeature.percentAlong = (double)features[i, 11];
                        mapFeature.displayX = (double)features[i, 12];
                        mapFeature.displayY = (double)features[i, 13];
                        mapFeature.displayZ = (double)features[i, 14];
                        mapFeature.isFilterBarrier = (bool)features[i, 15];
                        // Unboxing needs the exact boxed type, so these unit and color scheme
                        // columns must come back as short; an int there throws
                        // InvalidCastException.
                        mapFeature.firstUnit = (short)features[i, 16];
                        mapFeature.lastUnit = (short)features[i, 17];
                        mapFeature.isGroupedFeature = (bool)features[i, 18];
                        mapFeature.colorScheme = (short)features[i, 19];

                        mapFeatures.Add(mapFeature);
                    }
                    // Features are grouped by layer name, not layer ID, so two layers with the
                    // same name end up in one group; a null name would make the dictionary throw
                    // ArgumentNullException.
                    var dict = new Dictionary<string, List<TracingMapFeature>>();
                    foreach (var mapFeature in mapFeatures)
                    {
                        if (!dict.ContainsKey(mapFeature.layerName))
                        {
                            dict[mapFeature.layerName] = new List<TracingMapFeature>();
                        }
                        dict[mapFeature.layerName].Add(mapFeature);
                    }

                    foreach (var item in dict)
                    {
                        // Each group becomes a tuple of layer name and its features, in the order
                        // the dictionary enumerates them.
                        result.Add(new System.Tuple<string, List<TracingMapFeature>>(item.Key, item.Value));
                    }
                    return result;
                }
                catch (COMException exc)
                {
                    // COM failures from the service are mapped by Translate into the module's own
                    // exception and surface through the returned task.
                    throw NetworkAnalysisFacilityModule.Translate(exc);
                }
                catch (Exception exc)
                {
                    // Any other exception also propagates to the caller through the task, so
                    // callers need to await it with error handling.
                    throw exc;
                }
            });
        }

        /// <summary>
        /// Same conversion as the click query, but the service takes its features from the current
        /// map selection, so no point, viewer ID or query session is passed.
        /// </summary>
        internal Task<List<Tuple<string, List<TracingMapFeature>>>> GetTracingMapFeaturesFromSelectionAsync()
        {
            return QueuedTask.Run<List<Tuple<string, List<TracingMapFeature>>>>(() =>
            {
                try
                {
                    MapViewInternal mapView = MappingInternal.ActiveMapView;
                    string path = NetworkAnalysisFacilityModule.Singleton.GetBaseNetworkLayerPath(mapView.Map);

                    // Only project, map and network layer path are sent; which features count as
                    // selected is decided by the service.
                    object[,] features = FacilityNetworkAnalystService.GetTracingMapFeaturesFromSelection(Project.Current.GetID(),
                        mapView.Map.URI, path);

                    var result = new List<Tuple<string, List<TracingMapFeature>>>();
                    if (features == null) return result;

                    // The row count uses the same shared column constant, and only columns 0 to 19
                    // are read here.
                    int numFeatures = features.Length / Constants.NumberOfColumnsInTracingPoint;
                    if (numFeatures == 0) return result;

                    var mapFeatures = new List<TracingMapFeature>();

                    for (int i = 0; i < numFeatures; i++)
                    {
                        TracingMapFeature mapFeature = new TracingMapFeature();

                        mapFeature.objectID = (long)features[i, 0];
                        mapFeature.layerID = (int)features[i, 1];
                        mapFeature.layerName = (string)features[i, 2];
                        mapFeature.featureOID = (long)features[i, 3];
                        mapFeature.globalID = Guid.Parse((string)features[i, 4]);
                        mapFeature.subtype = (int)features[i, 5];
                        mapFeature.assetType = (int)features[i, 6];
                        mapFeature.sourceID = (int)features[i, 7];
                        mapFeature.isVisible = (bool)features[i, 8];
                        mapFeature.displayName = (string)features[i, 9];
                        mapFeature.terminalID = (int)features[i, 10];
                        mapFeature.percentAlong = (double)features[i, 11];
                        mapFeature.displayX = (double)features[i, 12];
                        mapFeature.displayY = (double)features[i, 13];
                        mapFeature.displayZ = (double)features[i, 14];
                        mapFeature.isFilterBarrier = (bool)features[i, 15];
                        mapFeature.firstUnit = (short)features[i, 16];
                        mapFeature.lastUnit = (short)features[i, 17];
                        mapFeature.isGroupedFeature = (bool)features[i, 18];
                        mapFeature.colorScheme = (short)features[i, 19];

                        mapFeatures.Add(mapFeature);
                    }
                    // Grouping by layer name follows the click query: equal names share one group,
                    // and groups follow dictionary enumeration order.
                    var dict = new Dictionary<string, List<TracingMapFeature>>();
                    foreach (var mapFeature in mapFeatures)
                    {
                        if (!dict.ContainsKey(mapFeature.layerName))
                        {
                            dict[mapFeature.layerName] = new List<TracingMapFeature>();
                        }
                        dict[mapFeature.layerName].Add(mapFeature);
                    }

                    foreach (var item in dict)
                    {
                        result.Add(new System.Tuple<string, List<TracingMapFeature>>(item.Key, item.Value));
                    }
                    return result;
                }
                catch (COMException exc)
                {
                    // COM errors are translated and other exceptions are rethrown, matching the
                    // click query's error handling.
                    throw NetworkAnalysisFacilityModule.Translate(exc);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            });
        }

        /// <summary>
        /// Fetches the tracing features already placed for the given flag type on the base network
        /// layer of the active map and groups them by layer name.
        /// </summary>
        internal Task<List<Tuple<string, List<TracingMapFeature>>>> GetExistingTracingMapFeaturesAsync(esriTracingFlagType type)
        {
            return QueuedTask.Run<List<Tuple<string, List<TracingMapFeature>>>>(() =>
            {
                try
                {
                    var result = new List<Tuple<string, List<TracingMapFeature>>>();
                    MapViewInternal mapView = MappingInternal.ActiveMapView;
                    // Without an active map view there is nothing to query, so an empty list is
                    // returned before any service call.
                    if (mapView == null) return result;

                    // The network layer type is read once and used both to build the path and in
                    // the service call, so both refer to the same kind of network layer.
                    var type2 = NetworkAnalysisFacilityModule.Singleton.GetBaseNetworkLayerType(mapView.Map);
                    string path = NetworkAnalysisFacilityModule.Singleton.GetBaseNetworkLayerPath(mapView.Map, type2);

                    object[,] features = FacilityNetworkAnalystService.GetExistingTracingMapFeatures(Project.Current.GetID(),
                      mapView.Map.URI, path, type2, type);

                    // A null table from the service counts as no existing flags.
                    if (features == null) return result;

                    int numFeatures = features.Length / Constants.NumberOfColumnsInTracingPoint;
                    if (numFeatures == 0) return result;

                    var mapFeatures = new List<TracingMapFeature>();

                    for (int i = 0; i < numFeatures; i++)
                    {
                        TracingMapFeature mapFeature = new TracingMapFeature();

                        mapFeature.objectID = (long)features[i, 0];
                        mapFeature.layerID = (int)features[i, 1];
                        mapFeature.layerName = (string)features[i, 2];
                        mapFeature.featureOID = (long)features[i, 3];
                        mapFeature.globalID = Guid.Parse((string)features[i, 4]);
                        mapFeature.subtype = (int)features[i, 5];
                        mapFeature.assetType = (int)features[i, 6];
                        mapFeature.sourceID = (int)features[i, 7];
                        mapFeature.isVisible = (bool)features[i, 8];
                        mapFeature.displayName = (string)features[i, 9];
                        mapFeature.terminalID = (int)features[i, 10];
                        mapFeature.percentAlong = (double)features[i, 11];
                        mapFeature.displayX = (double)features[i, 12];
                        mapFeature.displayY = (double)features[i, 13];
                        mapFeature.displayZ = (double)features[i, 14];
                        mapFeature.isFilterBarrier = (bool)features[i, 15];
                        mapFeature.firstUnit = (short)features[i, 16];
                        mapFeature.lastUnit = (short)features[i, 17];
                        mapFeature.isGroupedFeature = (bool)features[i, 18];
                        mapFeature.colorScheme = (short)features[i, 19];
                        // This reader alone takes column 20, the circuit location category flag,
                        // which is why the shared column constant must cover it.
                        mapFeature.isCircuitLocationCategory = (bool)features[i, 20];

                        mapFeatures.Add(mapFeature);
                    }
                    var dict = new Dictionary<string, List<TracingMapFeature>>();
                    foreach (var mapFeature in mapFeatures)
                    {
                        if (!dict.ContainsKey(mapFeature.layerName))
                        {
                            dict[mapFeature.layerName] = new List<TracingMapFeature>();
                        }
                        // Existing flags are bucketed by layer name just like newly picked ones,
                        // so results from either path can be handled the same way.
                        dict[mapFeature.layerName].Add(mapFeature);
                    }

                    foreach (var item in dict)
                    {
                        result.Add(new System.Tuple<string, List<TracingMapFeature>>(item.Key, item.Value));
                    }

                    return result;
                }
                catch (COMException exc)
                {
                    // Only COM exceptions are caught and translated here; any other exception,
                    // such as a failed cast, reaches the caller unchanged through the task.
                    throw NetworkAnalysisFacilityModule.Translate(exc);
                }
            });
        }

        /// <summary>
        /// Returns the named trace configurations for the active map's base network layer along
        /// with the circuit flag that the service reports.
        /// </summary>
        internal Task<(List<TraceConfigurationInfo>, bool)> GetExistingNamedConfigurationsAsync()
        {
            return QueuedTask.Run<(List<TraceConfigurationInfo>, bool)>(() =>
            {
                MapViewInternal mapView = MappingInternal.ActiveMapView;
                (var type, var path) = GetBaseNetworkLayerTypeAndPath(mapView.Map);

                var namedTraceConfigurations = new List<TraceConfigurationInfo>();
                var isCircuitBlade = false;
                // An unknown layer type or empty path means no usable network, so an empty list
                // and false come back without calling the service.
                if (type == esriBaseNetworkLayerType.esriBNLTUnknown || path == string.Empty)
                {
                    return (namedTraceConfigurations, isCircuitBlade);
                }
                try
                {
                    // Starts with a zero-row array of the expected width; the service replaces or
                    // fills it through the ref parameter and sets isCircuitBlade through out.
                    object[,] namedConfigurationsArray = new object[0, Constants.NumberOfColumnsInNamedConfigurationsTracePane];
                    FacilityNetworkAnalystService.GetNamedTraceConfigurations(Project.Current.GetID(),
                      path, type, ref namedConfigurationsArray, out isCircuitBlade);

                    // A null array still returns the circuit flag the service set, together with
                    // an empty list.
                    if (namedConfigurationsArray == null) return (namedTraceConfigurations, isCircuitBlade);

                    // The row count is total cells divided by the configuration column count, so
                    // two configurations of that width give exactly 2.
                    int numConfigurations = namedConfigurationsArray.Length / Constants.NumberOfColumnsInNamedConfigurationsTracePane;
                    if (numConfigurations == 0) return (namedTraceConfigurations, isCircuitBlade);

                    for (int i = 0; i < numConfigurations; i++)
                    {
                        // Column 2 is unboxed straight to the trace type enum, which works only if
                        // the boxed value's type is the enum's underlying type; the GUID column
                        // must parse.
                        namedTraceConfigurations.Add(new TraceConfigurationInfo()
                        {
                            globalID = Guid.Parse((string)namedConfigurationsArray[i, 0]),
                            name = (string)namedConfigurationsArray[i, 1],
                            traceType = (esriUtilityNetworkTraceType)namedConfigurationsArray[i, 2],
                            includeAggregatedGeometry = (bool)namedConfigurationsArray[i, 3],
                            description = (string)namedConfigurationsArray[i, 4],
                            hasFunctions = (bool)namedConfigurationsArray[i, 5]
                        });
                    }

                    return (namedTraceConfigurations, isCircuitBlade);
                }
                catch (COMException exc)
                {
                    // COM failures are translated as in the other queries; the flag value is lost
                    // because the task faults instead of returning it.
                    throw NetworkAnalysisFacilityModule.Translate(exc);
                }
            });
        }

    }
}
