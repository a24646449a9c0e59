/*
 * Keeps the dock pane's tree of nautical feature relationships up to date and runs the map and
 * edit commands that act on it. RefreshRelationshipsAsync reads visible nautical layers,
 * collection tables and feature relationship (FREL) tables on one worker task. It builds a fresh
 * dictionary of S57GdbRelationships nodes keyed by trimmed connection string. Then, under
 * _lockObj, it copies expand and select flags from the old tree and replaces the
 * S57GdbRelationships property. The remove and add methods queue deletes, modifies and creates on
 * one EditOperation and run it; only after it succeeds do they change the in-memory tree, under
 * the same lock. The zoom and pan commands find a node's geometry, project its center into the
 * map's spatial reference and move the active view, while m_mapFRELTables and
 * m_mapCollectionTables persist between refreshes and m_mapConnectionToFeatureCache is rebuilt on
 * each one.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.S100;
using Newtonsoft.Json;
using Microsoft.Xaml.Behaviors.Core;
using static ArcGIS.Desktop.Mapping.Map;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
#pragma warning disable CA1001
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
        /// <summary>
        /// The command is created on first read and cached in _zoomToCmd, so every binding shares
        /// one RelayCommand. The execute delegate does its geometry lookups, projection and zoom
        /// inside QueuedTask.Run rather than on the calling thread. The can-execute delegate
        /// decides which tree nodes offer the command. The two trailing true arguments are passed
        /// to RelayCommand as they stand.
        /// </summary>
        public ICommand ZoomToCommand
        {
            get
            {
                return _zoomToCmd ?? (
                    _zoomToCmd = new RelayCommand(async (param) =>
                    {
                        await QueuedTask.Run(() =>
                        {
                            Geometry geometry = null;
                            Envelope envelope;
                            MapPoint zoomMapPoint;
                            Envelope mapExtent;

                            // A collection node uses its cached Geometry when it has one;
                            // otherwise QueryS57CollectionExtent supplies it. A null result from
                            // that call leads to the not-found message below.
                            S57Collection collectionParam = param as S57Collection;
                            if (collectionParam != null)
                            {
                                if (null == collectionParam.Geometry)
                                {
                                    geometry = QueryS57CollectionExtent(collectionParam);
                                }
                                else
                                {
                                    geometry = collectionParam.Geometry;
                                }
                            }
                            else
                            {
                                // A single object calls QueryS57ObjectGeometry only when it has no
                                // Geometry, and reads Geometry afterwards only if that call
                                // returns true. Any parameter that is neither a collection nor an
                                // S57ObjectBase leaves geometry null.
                                S57ObjectBase s57ObjParam = param as S57ObjectBase;
                                if (s57ObjParam != null)
                                {
                                    if (null != s57ObjParam.Geometry)
                                    {
                                        geometry = s57ObjParam.Geometry;
                                    }
                                    else
                                    {
                                        if (QueryS57ObjectGeometry(s57ObjParam))
                                        {
                                            geometry = s57ObjParam.Geometry;
                                        }
                                    }
                                }
                            }

                            // Every unresolved geometry ends here without moving the map. Outside
                            // test mode a dialog reports that the feature was not found.
                            if (geometry == null)
                            {
                                if (!FrameworkApplication.TestMode)
                                {
                                    DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                                }

                                return;
                            }

                            // The center of the geometry's extent is the minimum plus half the
                            // span on each axis. For example, XMin 10, XMax 30, YMin 4, YMax 8
                            // gives the point (20, 6), still in the geometry's own spatial
                            // reference.
                            envelope = geometry.Extent;
                            zoomMapPoint = MapPointBuilder.CreateMapPoint(envelope.XMin + ((envelope.XMax - envelope.XMin) / 2),
                                                                          envelope.YMin + ((envelope.YMax - envelope.YMin) / 2),
                                                                          geometry.SpatialReference);

                            // The current view extent gives the target spatial reference for
                            // projection and, for point features, the starting size of the new
                            // extent.
                            mapExtent = MapView.Active.Extent;
                            try
                            {
                                // Projection happens only when the two spatial references differ.
                                // Both the center and the envelope are projected, so the size and
                                // the center used below are in the map's units. Any projection
                                // error is handled by the catch below.
                                if (!zoomMapPoint.SpatialReference.IsEqual(mapExtent.SpatialReference, false))
                                {
                                    zoomMapPoint = (MapPoint)GeometryEngine.Instance.Project(zoomMapPoint,
                                                                                             mapExtent.SpatialReference);

                                    envelope = (Envelope)GeometryEngine.Instance.Project(envelope,
                                                                                         mapExtent.SpatialReference);
                                }

                                Envelope zoomEnv = null;
                                // A point has an extent of zero size, so zooming to it would give
                                // no area. Instead, the current view is shrunk to 20 percent of
                                // its size, so a view 1000 units wide becomes 200 wide. Any other
                                // shape gets its own extent enlarged by ten percent, so a feature
                                // 100 units wide is shown in a view 110 units wide, which leaves a
                                // margin around it.
                                if (geometry.GeometryType == GeometryType.Point)
                                {
                                    zoomEnv = mapExtent.Expand(.2, .2, true);
                                }
                                else
                                {
                                    zoomEnv = envelope.Expand(1.1, 1.1, true);
                                }

                                // Recentering keeps the size chosen above. For a point, the shrunk
                                // view extent is still centered where the map was, so this step is
                                // what moves it onto the feature.
                                zoomEnv = zoomEnv.CenterAt(zoomMapPoint.X,
                                                           zoomMapPoint.Y);

                                // The view moves over 500 milliseconds; the final argument is
                                // passed to ZoomTo as false.
                                MapView.Active.ZoomTo(zoomEnv,
                                                      TimeSpan.FromMilliseconds(500),
                                                      false);
                            }
                            catch
                            {
                                // Any exception from projection, Expand, CenterAt or ZoomTo is
                                // swallowed. Outside test mode a generic zoom-failure message is
                                // shown.
                                if (!FrameworkApplication.TestMode)
                                {
                                    DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToZoomTo,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                                }
                                return;
                            }
                        });
                    }, (param) =>
                    {
                        // A collection is enabled only if at least one member is an S57ObjectBase
                        // whose FeatureMapMember is a visible layer of the active map. Members
                        // without a FeatureMapMember never count. Any single S57ObjectBase is
                        // enabled whatever its visibility, and every other parameter, null
                        // included, disables the command.
                        S57Collection collectionParam = param as S57Collection;
                        if (collectionParam != null)
                        {
                            foreach (S57RelationshipChild rcMember in (collectionParam as S57Collection).Members)
                            {
                                S57ObjectBase s57Obj = rcMember as S57ObjectBase;
                                if ((s57Obj != null) && (s57Obj.FeatureMapMember != null))
                                {
                                    // The layer is found by reference equality in the flattened
                                    // layer list, so a member whose layer is no longer in the map,
                                    // or is hidden, does not enable the command. The scan runs for
                                    // each member every time the check runs, which costs members
                                    // times layers comparisons.
                                    Layer mapLayer = MapView.Active.Map.GetLayersAsFlattenedList().
                                                                         Where((layer) =>
                                                                         {
                                                                             return (layer == s57Obj.FeatureMapMember);
                                                                         }).FirstOrDefault();

                                    if ((mapLayer != null) && mapLayer.IsVisible)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else if (param is S57ObjectBase)
                        {
                            return true;
                        }

                        return false;
                    }, true, true));
            }
        }

        /// <summary>
        /// Created lazily and cached in _panToCmd, like ZoomToCommand. The map scale is kept: only
        /// the center of the current view moves to the node's geometry.
        /// </summary>
        public ICommand PanToCommand
        {
            get
            {
                return _panToCmd ?? (
                    _panToCmd = new RelayCommand(async (param) =>
                    {
                        await QueuedTask.Run(() =>
                        {
                            Geometry geometry = null;
                            Envelope envelope;
                            MapPoint zoomMapPoint;
                            Envelope mapExtent;

                            // Geometry is found the same way as in ZoomToCommand: cached Geometry
                            // first, then the collection extent query or the per-object geometry
                            // query.
                            S57Collection collectionParam = param as S57Collection;
                            if (collectionParam != null)
                            {
                                if (null == collectionParam.Geometry)
                                {
                                    geometry = QueryS57CollectionExtent(collectionParam);
                                }
                                else
                                {
                                    geometry = collectionParam.Geometry;
                                }
                            }
                            else
                            {
                                S57ObjectBase s57ObjParam = param as S57ObjectBase;
                                if (s57ObjParam != null)
                                {
                                    if (null != s57ObjParam.Geometry)
                                    {
                                        geometry = s57ObjParam.Geometry;
                                    }
                                    else
                                    {
                                        if (QueryS57ObjectGeometry(s57ObjParam))
                                        {
                                            geometry = s57ObjParam.Geometry;
                                        }
                                    }
                                }
                            }

                            // Without a geometry there is nothing to pan to, so the command
                            // returns; the message is skipped in test mode.
                            if (geometry == null)
                            {
                                if (!FrameworkApplication.TestMode)
                                {
                                    DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                                }
                                return;
                            }
                            
                            // The center is the middle of the geometry's extent. For example, X
                            // from 0 to 50 and Y from 10 to 30 gives (25, 20).
                            envelope = geometry.Extent;
                            zoomMapPoint = MapPointBuilder.CreateMapPoint(envelope.XMin + ((envelope.XMax - envelope.XMin) / 2),
                                                                          envelope.YMin + ((envelope.YMax - envelope.YMin) / 2),
                                                                          geometry.SpatialReference);

                            mapExtent = MapView.Active.Extent;

                            try
                            {
                                // Only the center point is projected, because the view's own
                                // extent is reused unchanged and supplies the size.
                                if (!zoomMapPoint.SpatialReference.IsEqual(mapExtent.SpatialReference, false))
                                {
                                    zoomMapPoint = (MapPoint)GeometryEngine.Instance.Project(zoomMapPoint,
                                                                                             mapExtent.SpatialReference);
                                }

                                // CenterAt on the current extent keeps its width and height. A
                                // view 2000 by 1000 stays 2000 by 1000 and only its middle moves
                                // onto the feature.
                                Envelope zoomEnv = mapExtent.CenterAt(zoomMapPoint.X, 
                                                                      zoomMapPoint.Y);

                                MapView.Active.ZoomTo(zoomEnv,
                                                      TimeSpan.FromMilliseconds(500),
                                                      false);
                            }
                            catch
                            {
                                // Any exception during projection or panning is swallowed and
                                // reported with the zoom-failure message outside test mode.
                                if (!FrameworkApplication.TestMode)
                                {
                                    DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToZoomTo,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                                }
                                return;
                            }
                        });
                    }, (param) =>
                    {
                        // This check is stricter than ZoomToCommand's. Besides belonging to a
                        // visible map layer, a collection member must already hold a non-null
                        // Geometry to enable the collection. Single objects are always enabled and
                        // other parameters never are.
                        S57Collection collectionParam = param as S57Collection;
                        if (collectionParam != null)
                        {
                            foreach (S57RelationshipChild rcMember in (collectionParam as S57Collection).Members)
                            {
                                S57ObjectBase s57Obj = rcMember as S57ObjectBase;
                                if ((s57Obj != null) && 
                                    (s57Obj.FeatureMapMember != null) && 
                                    (s57Obj.Geometry != null))
                                {
                                    Layer mapLayer = MapView.Active.Map.GetLayersAsFlattenedList().
                                                                         Where((layer) =>
                                                                         {
                                                                             return (layer == s57Obj.FeatureMapMember);
                                                                         }).FirstOrDefault();

                                    if ((mapLayer != null) && mapLayer.IsVisible)
                                    { 
                                        return true;
                                    }
                                }
                            }
                        }
                        else if (param is S57ObjectBase)
                        {
                            return true;
                        }

                        return false;
                    }, true, true));
            }
        }

        /// <summary>
        /// Rebuilds the whole relationship tree. One QueuedTask fills the local s57GdbRelationships
        /// dictionary and the per-connection caches; only after it finishes is the result published
        /// under _lockObj. bSuppressDialogs controls the informational dialogs about unsupported
        /// workspaces, missing nautical layers and table verification. Exceptions are shown by the
        /// outer catch in every case. The undo and redo handlers of the remove methods call this
        /// with true.
        /// </summary>
        private async Task RefreshRelationshipsAsync(bool bSuppressDialogs = true)
        {
            // A hidden pane does no work and keeps its current tree. Test mode bypasses the check
            // so refreshes can run without a visible pane.
            if ((!this.IsVisible) && (!FrameworkApplication.TestMode))
            {
                return;
            }

            // The busy and refreshing flags are raised before the try, so the finally block always
            // lowers them. This includes the early return when no map view is active.
            this.SetBusy(true);
            this.IsRefreshing = true;

            try
            {
                // Built fresh on every refresh. The bound S57GdbRelationships property is not
                // assigned until the end, so it keeps the previous tree while this one is filled.
                Dictionary<string, S57GdbRelationships> s57GdbRelationships = new Dictionary<string, S57GdbRelationships>();
                // The per-connection feature caches are cleared. The opened tables in
                // m_mapFRELTables and m_mapCollectionTables are kept and reused across refreshes
                // for the same connection.
                m_mapConnectionToFeatureCache.Clear();

                // The view is captured once; the preference phase uses this view's map. The first
                // layer scan and the collection-table scan read MapView.Active again.
                m_activeMapView = MapView.Active;
                if (m_activeMapView == null)
                { 
                    return; 
                }

                // Counts the nautical layers that pass the dataset owner check. Zero at the end of
                // the first scan ends the refresh with the no-layers message. The preference phase
                // keeps incrementing the same counter for progress reporting.
                int iS57LayerProcessedCount = 0;
                var currentExtent = m_activeMapView.Extent;
                // In test mode a missing view extent is replaced by a whole-world envelope, -180
                // to 180 by -90 to 90, in the map's spatial reference, so the spatial filter below
                // still has a geometry.
                if ((currentExtent == null) && FrameworkApplication.TestMode)
                {
                    currentExtent = EnvelopeBuilder.CreateEnvelope(-180, -90, 180, 90, m_activeMapView.Map?.SpatialReference);
                }

                // All geodatabase reads happen inside this one task. A return inside it ends only
                // the task, not the method, so whatever has been added to s57GdbRelationships up
                // to that point is still published below.
                await QueuedTask.Run(() =>
                {
                #region private implementation details

                /// <summary>
                /// Rebuilds the relationship view for the current extent in five passes. First it collects
                /// visible nautical features into per-connection caches. Then it tags collection rows and
                /// wires relationship rows into master, collection and slave trees. Then it lists candidate
                /// slaves for each master. Last, it prunes masters that have no slaves when only existing
                /// relationships are shown. Caches and tables are keyed by the trimmed connection string,
                /// so layers from one geodatabase share one S57GdbRelationships object.
                /// </summary>
                    // The key is connection string, table name and definition query. Two layers on the
                    // same table with different definition queries are each searched. An exact duplicate
                    // layer is skipped before any lookup key is added twice.
                    var s57DataSources = new HashSet<Tuple<string, string, string>>();   //DataDownload layers can appear more than once, but only process once
                    // A working copy of the map selection for each feature layer. Object IDs are
                    // removed as the extent search reaches them. The IDs left afterwards belong to
                    // selected features outside the current extent, and the second search for each
                    // layer fetches them.
                    Dictionary<MapMember, List<long>> selectedS57Features = new();

                    // If the selection method is SelectedOnly, store off our selection for later reference
                    if (m_mapSelection != null)
                    {
                        // Each list is copied with new List<long>, so removing IDs never changes
                        // m_mapSelection itself. Entries whose key is not a FeatureLayer are
                        // dropped.
                        selectedS57Features = new Dictionary<MapMember, List<long>>(m_mapSelection.Where(pair => pair.Key is FeatureLayer).ToDictionary(pair => pair.Key, pair => new List<long>(pair.Value)));
                    }

                    var workspaceIdsProcessed = new HashSet<string>();  //Used to track workspaces that are processed to determine if the dialog warning of no relationship support should be displayed.

                    // Collects the global ID of every feature and collection row that is read. The
                    // FREL query below fetches only rows whose source or destination is in this
                    // set.
                    var wSFetched = new HashSet<Guid>();  //only processed once

                    //iterate through all feature layers and get workspace connection strings and process the feature layers based off that
                    foreach (var flInfo in MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(fl => fl.IsVisible && !(fl.Parent is ITopologyLayerContainer)).ToList())
                    {
                        // The datastore handle is disposed at the end of each layer's iteration. A
                        // layer without a table yields null here, fails the Geodatabase check and
                        // is skipped.
                        using (var datastore = flInfo?.GetTable()?.GetDatastore())
                        {
                            var fgdb = datastore as Geodatabase;
                            if (fgdb is null)
                            {
                                continue;
                            }

                            var sql = fgdb.GetSQLSyntax();
                            // The trimmed connection string is the key for every per-workspace
                            // dictionary in this class. Layers from the same geodatabase therefore
                            // share tables, caches and one S57GdbRelationships node.
                            var connectionString = MaritimeUtilities.TrimConnectionString(fgdb.GetConnectionString());

                            //use feature class for parentid check - this can be S100 feature dataset in S100 geodatabase
                            FeatureClass featureClass = flInfo.GetFeatureClass();
                            if (featureClass is null)
                            {
                                continue;
                            }
                            var tableName = featureClass.GetName();

                            // A null definition query is stored as an empty string. A layer with
                            // no query and one with an empty query on the same table produce the
                            // same key, so the second is skipped.
                            var s57GdbRelKey = Tuple.Create<string, string, string>(connectionString, tableName, flInfo.DefinitionQuery != null ? flInfo.DefinitionQuery : "");
                            if (!s57DataSources.Add(s57GdbRelKey))
                            {
                                continue;  // already added
                            }

                            // Only feature classes inside a feature dataset are processed, because
                            // the owner test below reads the dataset's name.
                            var featureDataset = featureClass.GetFeatureDataset();
                            if (featureDataset is null)
                            {
                                continue;
                            }
                            string datasetName = featureDataset.GetName();  // e.g., Production_1
                            // The third part that ParseTableName returns for the dataset name is
                            // upper-cased and compared with NAUTICAL. Datasets with any other
                            // owner are skipped before they are counted.
                            var (_, _, ownerName) = sql.ParseTableName(datasetName);
                            if (ownerName.ToUpper() != "NAUTICAL")
                            {
                                continue;  //we don't manage S-100 features.
                            }
                            // The count rises before the table checks below. A nautical layer
                            // later skipped for a missing FREL table, collection table or subtypes
                            // still prevents the no-layers message.
                            iS57LayerProcessedCount++;

                            // The database and dataset parts of the feature class name qualify the
                            // PLTS_FREL and PLTS_COLLECTIONS names, so those tables are looked up
                            // beside this feature class.
                            var (s57DatabaseName, s57DatasetName, _) = sql.ParseTableName(tableName);

                            // The node is created with IsExpanded true before the support tables
                            // are known to exist. A connection whose tables then fail to open
                            // keeps this node in the result.
                            if (!s57GdbRelationships.TryGetValue(connectionString, out var s57GdbRels))
                            {
                                s57GdbRels = new S57GdbRelationships { ConnectionString = connectionString, IsExpanded = true};
                                s57GdbRelationships[connectionString] = s57GdbRels;
                            }

                            // The FREL table is opened at most once per connection across
                            // refreshes. If the open fails, the exception is swallowed, tableFREL
                            // stays null and the layer is skipped without caching anything, so the
                            // open is tried again on the next layer or refresh.
                            if (!m_mapFRELTables.TryGetValue(connectionString, out var tableFREL))
                            {
                                try
                                {
                                    tableFREL = fgdb.OpenDataset<ArcGIS.Core.Data.Table>(sql.QualifyTableName(s57DatabaseName, s57DatasetName, "PLTS_FREL"));
                                }
                                catch
                                {
                                    //only supported on GDBs prepared using enterprise project dialog
                                }

                                if (tableFREL is null)  // e.g., not provided for the geodatabases that backup the ENCs for the ECDIS viewer
                                {
                                    continue;
                                }

                                m_mapFRELTables[connectionString] = tableFREL;
                            }

                            // The collections table is opened and cached once per connection in
                            // the same way. If it is missing, the layer is skipped, although its
                            // FREL table stays cached.
                            if (!m_mapCollectionTables.TryGetValue(connectionString, out var tableCollection))
                            {
                                try
                                {
                                    tableCollection = fgdb.OpenDataset<ArcGIS.Core.Data.Table>(sql.QualifyTableName(s57DatabaseName, s57DatasetName, "PLTS_COLLECTIONS"));
                                }
                                catch
                                {
                                    //only supported on GDBs prepared using enterprise project dialog.
                                }
                                if (tableCollection is null)  // e.g., not provided for the geodatabases that backup the ENCs for the ECDIS viewer
                                {
                                    continue;
                                }

                                m_mapCollectionTables[connectionString] = tableCollection;
                            }

                            // The per-connection cache is created only once both support tables
                            // are available. It holds the GUID lookup and the display map that the
                            // later passes fill.
                            if (!m_mapConnectionToFeatureCache.ContainsKey(connectionString))
                            {
                                m_mapConnectionToFeatureCache[connectionString] = new WorkspaceFeatureCache();
                            }

                            ArcGIS.Core.Data.Table table = flInfo.GetTable();

                            if (table is null)
                            {
                                continue;
                            }

                            var tableDef = table.GetDefinition();
                            if (tableDef is null)
                            {
                                continue;
                            }

                            // Each object's Subtype text is looked up in this list by its
                            // FCSubtype code, so a table without subtypes is skipped before any
                            // feature is read.
                            var subtypes = tableDef.GetSubtypes();
                            if (subtypes.Count == 0)  // e.g., subtypes don't exist for merge layers in S-57 datastore
                            {
                                continue;
                            }

                            //set up callbacks for attribute changes (e.g. updating master quality of location)
                            var (_, _, ownedTableName) = sql.ParseTableName(table.GetName());
                            // The owner part of the table name is used both for master/slave
                            // configuration lookups and for each object's TableName.
                            var ownedFeatureTableName = ownedTableName;

                            // Aggregation or association support is switched off for the whole
                            // connection node as soon as any one layer's configuration lacks the
                            // C_AGGR or C_ASSO binding.
                            var config = ArcGIS.Desktop.Internal.Maritime.S100.GdbDataSource.GetS57ConfigInstance(table);
                            if (!config.S57FeatureToAttributesBinding.ContainsKey("C_AGGR"))
                            {
                                s57GdbRels.DisableAggregations();
                            }
                            if (!config.S57FeatureToAttributesBinding.ContainsKey("C_ASSO"))
                            {
                                s57GdbRels.DisableAssociations();
                            }
                            // Delete and change subscriptions are stored per layer. Assigning
                            // through the indexer replaces any token held for the same layer from
                            // an earlier refresh.
                            m_mapRowDeletesSubs[flInfo] = RowDeletedEvent.Subscribe(OnRowDeleted, table, false);
                            m_mapRowChangedSubs[flInfo] = RowChangedEvent.Subscribe(OnRowChanged, table, false);

                            //get master/slave configuration
                            var masterSlaveConfiguration = MasterSlaveConfiguration.GetInstance(table);
                            // With no master/slave configuration, the node loses master/slave
                            // support. If the layer also has neither collection binding, the whole
                            // connection node is removed from this refresh and the layer is
                            // skipped; the subscriptions made above remain.
                            if (masterSlaveConfiguration.IsEmpty())
                            {
                                s57GdbRels.DisableMasterSlave();

                                if (!config.S57FeatureToAttributesBinding.ContainsKey("C_AGGR") && !config.S57FeatureToAttributesBinding.ContainsKey("C_ASSO"))
                                {
                                    s57GdbRelationships.Remove(connectionString);

                                    // workspaceIdsProcessed makes the unsupported-workspace dialog
                                    // appear at most once per connection per refresh, even when
                                    // many layers of that workspace reach this branch.
                                    if (workspaceIdsProcessed.Add(connectionString))
                                    {
                                        if (!bSuppressDialogs)
                                        {
                                            MessageBox.Show(RelationshipManagerRes.WorkspaceDoesntSupportRelationships, RelationshipManagerRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                        }
                                    }
                                    continue;
                                }
                            }

                            // build relationship objects for masters and slaves
                            var spatialQueryFilter = new ArcGIS.Core.Data.SpatialQueryFilter();

                            // The layer's definition query becomes the where clause, so the view
                            // sees the same subset of rows the layer draws. The spatial filter
                            // then keeps only features that intersect the current extent.
                            if (flInfo.DefinitionQuery?.Length > 0)
                            {
                                spatialQueryFilter.WhereClause = flInfo.DefinitionQuery;
                            }

                            spatialQueryFilter.FilterGeometry = currentExtent;
                            spatialQueryFilter.SpatialRelationship = SpatialRelationship.Intersects;
                            using (var rowCursor = flInfo.Search(spatialQueryFilter))
                            {
                                // Each feature is disposed at the end of its iteration, after its
                                // values have been copied into the relationship objects.
                                while (rowCursor != null && rowCursor.MoveNext())
                                {
                                    using var feature = (ArcGIS.Core.Data.Feature) rowCursor.Current;

                                    var guid = feature.GetGlobalID();
                                    // Every feature in the extent joins wSFetched, whether or not
                                    // it matches the selection method. Relationships between
                                    // displayed features and unselected neighbours are therefore
                                    // still found in the FREL pass.
                                    wSFetched.Add(guid);
                                    var objectId = feature.GetObjectID();

                                    // Removing the ID marks a selected feature as already fetched;
                                    // removing an ID that is not in the list does nothing.
                                    if (selectedS57Features.ContainsKey(flInfo))
                                    {
                                        selectedS57Features[flInfo].Remove(objectId);
                                    }

                                    // Under SelectedSet, a feature counts only if its layer has an
                                    // entry in m_mapSelection that contains the feature's object
                                    // ID. Any other selection method accepts every feature in the
                                    // extent.
                                    bool isMatchingSelectionMethod = true;
                                    if (SelectionMethod == SelectionMethodEnum.SelectedSet)
                                    {
                                        if (m_mapSelection == null || !m_mapSelection.TryGetValue(flInfo, out List<long> values) || !values.Contains(objectId))
                                        {
                                            isMatchingSelectionMethod = false;
                                        };
                                    }

                                    // Only matching features enter m_mapFeaturesToDisplay. That
                                    // map later decides which objects the tree shows and which
                                    // masters are added to it.
                                    if (isMatchingSelectionMethod)
                                    {
                                        m_mapConnectionToFeatureCache[connectionString].m_mapFeaturesToDisplay[guid] = Tuple.Create(flInfo, feature.GetObjectID());
                                    }

                                    //if feature hasn't been added to cache yet, add it.
                                    if (!m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.ContainsKey(guid))
                                    {
                                        // The first object created for a global ID is kept for the
                                        // rest of the refresh. The RIND value for the table and
                                        // subtype chooses master or child. Only RIND.Master yields
                                        // an S57Master, and only RIND.Slave sets AllowedSlave on a
                                        // child, so any other value gives a child that can never
                                        // become a candidate slave.
                                        MasterSlaveConfiguration.RIND type = masterSlaveConfiguration.GetRIND(ownedFeatureTableName, (int)feature["FCSubtype"]);
                                        if (type == MasterSlaveConfiguration.RIND.Master)
                                        {
                                            // IS_CONFLATE is read as a nullable int and compared
                                            // with 1, so null or any other value gives false.
                                            // PLTS_COMP_SCALE and NIS_PRODUCTS are converted with
                                            // Convert.ToUInt32.
                                            S57Master? m = new S57Master
                                            {
                                                TableName = ownedFeatureTableName,
                                                FCSubtype = (int)feature["FCSubtype"],
                                                FeatureMapMember = flInfo,
                                                GUID = guid,
                                                OID = objectId,
                                                CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                IsConflate = (int?)feature["IS_CONFLATE"] == 1,
                                                LNAM = (string)feature["LNAM"],
                                                Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
                                                NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                ParentS57GdbRelationships = s57GdbRels,
                                                Geometry = feature.GetShape()
                                            };

                                            // Every master goes into the GUID lookup so that FREL
                                            // rows can find it. Only a master that matches the
                                            // selection method is added to the tree here.
                                            m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.Add(guid, m);
                                            if (isMatchingSelectionMethod)
                                            {
                                                s57GdbRels.AddMaster(m);
                                            }
                                        }
                                        else   // could be a master-slave or a slave
                                        {
                                            // Children are only registered in the lookup. They
                                            // reach the tree later through FREL rows or as
                                            // candidate slaves.
                                            S57RelationshipChild? s = new S57RelationshipChild
                                            {
                                                AllowedSlave = type == MasterSlaveConfiguration.RIND.Slave,
                                                TableName = ownedFeatureTableName,
                                                FCSubtype = (int)feature["FCSubtype"],
                                                Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
                                                FeatureMapMember = flInfo,
                                                GUID = guid,
                                                OID = objectId,
                                                CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                IsConflate = (int?)feature["IS_CONFLATE"] == 1,
                                                LNAM = (string)feature["LNAM"],
                                                NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                ParentS57GdbRelationships = s57GdbRels,
                                                Geometry = feature.GetShape()
                                            };
                                            m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.Add(guid, s);
                                        }
                                    }
                                }

                                //remove layer as a key if no ids remain
                                if (selectedS57Features.ContainsKey(flInfo) && selectedS57Features[flInfo].Count == 0)
                                {
                                    // Dropping an emptied entry makes the ContainsKey test below
                                    // skip the second search for this layer.
                                    selectedS57Features.Remove(flInfo);
                                }
                            }

                            // If the selection method is Selected only, we may have some features that need to be refreshed that weren't in the extent - fetch them from the layer
                            if (SelectionMethod == SelectionMethodEnum.SelectedSet && selectedS57Features.ContainsKey(flInfo) && selectedS57Features[flInfo].Count > 0)
                            {
                                // Builds an IN list from the leftover object IDs. For example, an
                                // ObjectID field named OBJECTID and IDs 5, 9 and 12 give OBJECTID
                                // IN (5, 9, 12). The Count > 0 test above guarantees that
                                // oidList[0] exists.
                                var oidList = selectedS57Features[flInfo];
                                var filter = new ArcGIS.Core.Data.QueryFilter();
                                string whereClause = tableDef.GetObjectIDField() + " IN (" + oidList[0];
                                for (int i = 1; i < oidList.Count; i++)
                                    whereClause += ", " + oidList[i];
                                whereClause += ")";
                                filter.WhereClause = whereClause;

                                // This search has neither a spatial filter nor the layer's
                                // definition query, so selected features outside the extent are
                                // still read. These features skip the selection test and the
                                // lookup check. They are always entered in the display map and,
                                // when they are masters, added to the tree.
                                using (var rowCursor = flInfo.Search(filter))
                                {
                                    while (rowCursor != null && rowCursor.MoveNext())
                                    {
                                        using (var feature = (ArcGIS.Core.Data.Feature)rowCursor.Current)
                                        {
                                            var guid = feature.GetGlobalID();
                                            wSFetched.Add(guid);
                                            var objectId = feature.GetObjectID();

                                            m_mapConnectionToFeatureCache[connectionString].m_mapFeaturesToDisplay[guid] = Tuple.Create(flInfo, feature.GetObjectID());
                                            MasterSlaveConfiguration.RIND type = masterSlaveConfiguration.GetRIND(ownedFeatureTableName, (int)feature["FCSubtype"]);
                                            if (type == MasterSlaveConfiguration.RIND.Master)
                                            {
                                                S57Master? m = new S57Master
                                                {
                                                    TableName = ownedFeatureTableName,
                                                    FCSubtype = (int)feature["FCSubtype"],
                                                    FeatureMapMember = flInfo,
                                                    GUID = guid,
                                                    OID = objectId,
                                                    CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                    IsConflate = (int?)feature["IS_CONFLATE"] == 1,
                                                    LNAM = (string)feature["LNAM"],
                                                    Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
                                                    NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                    ParentS57GdbRelationships = s57GdbRels,
                                                    Geometry = feature.GetShape()
                                                };

                                                m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.Add(guid, m);
                                                s57GdbRels.AddMaster(m);
                                            }
                                            else   // could be a master-slave or a slave
                                            {
                                                S57RelationshipChild? s = new S57RelationshipChild
                                                {
                                                    AllowedSlave = type == MasterSlaveConfiguration.RIND.Slave,
                                                    TableName = ownedFeatureTableName,
                                                    FCSubtype = (int)feature["FCSubtype"],
                                                    Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)feature["FCSubtype"]).FirstOrDefault().GetName(),
                                                    FeatureMapMember = flInfo,
                                                    GUID = guid,
                                                    OID = objectId,
                                                    CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                    IsConflate = (int?)feature["IS_CONFLATE"] == 1,
                                                    LNAM = (string)feature["LNAM"],
                                                    NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                    ParentS57GdbRelationships = s57GdbRels,
                                                    Geometry = feature.GetShape()
                                                };
                                                m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.Add(guid, s);
                                            }
                                        }
                                    }
                                    //remove layer as a key if no ids remain
                                    if (selectedS57Features[flInfo].Count == 0)
                                    {
                                        selectedS57Features.Remove(flInfo);
                                    }
                                }
                            }
                        }
                    }

                    // No layer passed the owner test. The dialog appears only when dialogs are not
                    // suppressed. The return leaves the task before any collection, FREL or
                    // preference work, so an empty tree is published.
                    if (iS57LayerProcessedCount == 0)
                    {
                        if (!bSuppressDialogs)
                        {
                            MessageBox.Show(RelationshipManagerRes.NoS57LayersFound, RelationshipManagerRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }

                        return;
                    }

                    // Maps each connection to a standalone map table that has no definition query
                    // and whose parsed owner part is PLTS_COLLECTIONS. Collections read below get
                    // that table as their FeatureMapMember. A later table of the same connection
                    // overwrites an earlier one.
                    var mapMembers = new Dictionary<string, StandaloneTable>();
                    foreach (var sal in MapView.Active.Map.StandaloneTables.Where(sal => sal.DefinitionQuery is null || sal.DefinitionQuery.Length == 0))
                    {
                        var tab = sal.GetTable();
                        using var datastore = tab.GetDatastore();
                        var sql = datastore.GetSQLSyntax();
                        var (_, _, ownerName) = sql.ParseTableName(tab.GetName());
                        if (ownerName.ToUpper() == "PLTS_COLLECTIONS")
                        {
                            mapMembers[MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString())] = sal;
                        }
                    }

                    // An empty filter reads every collection row of each table.
                    var queryFilterNoShape = new ArcGIS.Core.Data.QueryFilter();

                    //fetch Collections, tag, and add to appropriate S57GdbRelationships object.
                    foreach (var kvp in m_mapCollectionTables)
                    {
                        // Iterates every cached collection table, including those cached by
                        // earlier refreshes. A connection without a node in this refresh is
                        // skipped by the TryGetValue below.
                        var table = kvp.Value;

                        if (table is null)
                        {
                            continue;
                        }

                        var datasetName = "";
                        using (var datastore = table.GetDatastore())
                        {
                            datasetName = MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString());

                            //It's possible to have FRELs in a GDB that has no relationships visible in the map.
                            if (!s57GdbRelationships.TryGetValue(datasetName, out var s57GdbRels))
                            {
                                continue;
                            }

                            var tableDef = table.GetDefinition();
                            if (tableDef == null)
                            {
                                continue;
                            }

                            var subtypes = tableDef.GetSubtypes();

                            var sql = datastore.GetSQLSyntax();
                            var (_, _, ownerName) = sql.ParseTableName(table.GetName());
                            var ownedTableName = ownerName;

                            // The recycling cursor reuses its row, so values are copied into the
                            // new S57Collection before the row is disposed. Each row's global ID
                            // also joins wSFetched, so the FREL query finds the rows for its
                            // members.
                            using (var rowCursor = table.Search(queryFilterNoShape, true))
                            {
                                while (rowCursor != null && rowCursor.MoveNext())
                                {
                                    using (ArcGIS.Core.Data.Row row = rowCursor.Current)
                                    {
                                        var guid = row.GetGlobalID();
                                        wSFetched.Add(guid);
                                        // Collections are only registered in the lookup here. A
                                        // collection joins the tree in the FREL pass once one of
                                        // its members is displayed. Members starts empty and is
                                        // filled from FREL rows.
                                        var slaveCollection = new S57Collection
                                        {
                                            TableName = ownedTableName,
                                            FCSubtype = (int)row["FCSubtype"],
                                            Subtype = subtypes.Where(subtype => subtype.GetCode() == (int)row["FCSubtype"]).FirstOrDefault().GetName(),
                                            GUID = guid,
                                            OID = row.GetObjectID(),
                                            CompilationScale = Convert.ToUInt32(row["PLTS_COMP_SCALE"]),
                                            IsConflate = (int?)row["IS_CONFLATE"] == 1,
                                            LNAM = (string)row["LNAM"],
                                            NISProductType = Convert.ToUInt32(row["NIS_PRODUCTS"]),
                                            ParentS57GdbRelationships = s57GdbRels,
                                            Members = new System.Collections.ObjectModel.ObservableCollection<S57RelationshipChild>()
                                        };

                                        if (mapMembers.ContainsKey(datasetName))
                                        {
                                            slaveCollection.FeatureMapMember = mapMembers[datasetName];
                                        }

                                        // The collection kind is set only for these two exact
                                        // subtype names; any other name leaves S57CollectionType
                                        // at its default.
                                        if (slaveCollection.Subtype == "C_AGGR_Aggregation")
                                        { 
                                            slaveCollection.S57CollectionType = S57Collection.CollectionType.eAggregation;
                                        }
                                        else if (slaveCollection.Subtype == "C_ASSO_Association")
                                        {   
                                            slaveCollection.S57CollectionType = S57Collection.CollectionType.eAssociation;
                                        }

                                        m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.Add(row.GetGlobalID(), slaveCollection);
                                    }
                                }
                            }
                        }
                    }


                    //only process if there are actually relationships to process
                    if (wSFetched.Count > 0)
                    {
                        // The filter matches rows whose SRC_UID or DEST_UID is one of the
                        // collected global IDs, so relationships are loaded only for objects read
                        // in this refresh. The same filter runs against every connection's FREL
                        // table.
                        var queryFilter = new ArcGIS.Core.Data.QueryFilter();

                        var guidIN = wSFetched.ToList();
                        var whereClause = MaritimeUtilities.BuildInWhereClause(guidIN, "SRC_UID", false);
                        whereClause += " OR " + MaritimeUtilities.BuildInWhereClause(guidIN, "DEST_UID", false);
                        queryFilter.WhereClause = whereClause;

                        //now fetch FREL objects, tag, and add to appropriate S57GdbRelationships object.
                        foreach (var kvp in m_mapFRELTables)
                        {
                            var datasetName = kvp.Key;

                            // A FREL table whose connection has no node in this refresh is
                            // skipped.
                            if (s57GdbRelationships.TryGetValue(datasetName, out var s57GdbRels))
                            {
                                using (var rowCursor = kvp.Value.Search(queryFilter, true))
                                {
                                    while (rowCursor != null && rowCursor.MoveNext())
                                    {
                                        using (ArcGIS.Core.Data.Row row = rowCursor.Current)
                                        {
                                            // Rows whose SRC_UID or DEST_UID does not parse as a
                                            // Guid are ignored, so they do not fail the refresh.
                                            if (!Guid.TryParse((string)row["SRC_UID"], out var sourceGuid))
                                            {
                                                continue;
                                            }
                                            if (!Guid.TryParse((string)row["DEST_UID"], out var destGuid))
                                            {
                                                continue;
                                            }

                                            // Either end can be absent from the lookup, for
                                            // example a feature outside the extent. A missing
                                            // destination gets a placeholder below, while a
                                            // missing source causes the row to be ignored.
                                            m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.TryGetValue(sourceGuid, out S57ObjectBase? source);
                                            m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.TryGetValue(destGuid, out S57ObjectBase? destination);

                                            if (source is not null)
                                            {
                                                // A collection source gets a new
                                                // S57RelationshipChild built from the destination in
                                                // its Members. The FREL row's object ID is recorded
                                                // on the child so that the member can be deleted
                                                // later.
                                                if (source is S57Collection)  // Collections object only exists for tables in the view
                                                {
                                                    var s = source as S57Collection;

                                                    if (destination is not null)
                                                    {
                                                        var d = new S57RelationshipChild(destination);

                                                        s?.Members.Add(d);
                                                        d.Parent = s;
                                                        d.ParentS57GdbRelationships = s.ParentS57GdbRelationships;
                                                        d.RelationshipRowOID = row.GetObjectID();

                                                        //We don't want to end up with 2 copies of non-s57 features in the view when picked up from both the s-101 data file, and the S-57 backup.  
                                                        //This would happen if we added a slave to a master that wasn't in the map.
                                                        if (m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay.ContainsKey(destination.GUID)
                                                            && !m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay.ContainsKey(source.GUID))
                                                        {
                                                            // The collection enters the tree only when a
                                                            // displayed feature is one of its members. Its
                                                            // (null, -1) display entry marks it as displayed,
                                                            // and it also stops AddCollection from running again
                                                            // for the collection's other members.
                                                            m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[source.GUID] = Tuple.Create<FeatureLayer, long>(null, -1);
                                                            s57GdbRels.AddCollection(s);
                                                        }
                                                    }
                                                    else   // create a place holder
                                                    {
                                                        // An unknown destination becomes a placeholder built
                                                        // from the FREL row's DEST_SUB, DEST_LNAM and
                                                        // DEST_FC columns. It has no map layer and a (null,
                                                        // -1) display entry. Adding it does not put the
                                                        // collection into the tree.
                                                        var destObj = new S57RelationshipChild
                                                        {
                                                            CompilationScale = Convert.ToUInt32(row["PLTS_COMP_SCALE"]),
                                                            Subtype = (string)row["DEST_SUB"],
                                                            GUID = destGuid,
                                                            LNAM = (string)row["DEST_LNAM"],
                                                            Parent = s,
                                                            ParentS57GdbRelationships = s.ParentS57GdbRelationships,
                                                            RelationshipRowOID = row.GetObjectID(), //cached so that we can upsert or update collection members
                                                            TableName = (string)row["DEST_FC"]
                                                        };

                                                        s?.Members.Add(destObj);
                                                        m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[destObj.GUID] = Tuple.Create<FeatureLayer, long>(null, -1);
                                                    }
                                                }
                                                else // master or feature without relationship
                                                {
                                                    // Collections were handled above; a source that is
                                                    // neither an S57Master nor an S57RelationshipChild
                                                    // makes the row be skipped.
                                                    S57Master? m = null;

                                                    //if source is not in the cache, put it in there.
                                                    if (source is S57Master)
                                                    {
                                                        m = source as S57Master;
                                                    }
                                                    else if (source is S57RelationshipChild)
                                                    {  
                                                        // in masters and slaves the source could have been non-s57 feature which would have been a slave before tagging.
                                                        var s = source as S57RelationshipChild;
                                                        // A child found as the source of a FREL row is
                                                        // promoted to an S57Master that replaces its lookup
                                                        // entry. Later rows with the same source then reuse
                                                        // this master, so its slaves collect on one object.
                                                        // The promoted master joins the tree only if it is
                                                        // displayed; an S57Master found directly in the
                                                        // lookup is not added here.
                                                        m = new S57Master
                                                        {
                                                            TableName = (string)s.TableName,
                                                            FCSubtype = s.FCSubtype,
                                                            FeatureMapMember = s.FeatureMapMember,
                                                            GUID = s.GUID,
                                                            OID = s.OID,
                                                            CompilationScale = s.CompilationScale,
                                                            IsConflate = s.IsConflate,
                                                            LNAM = s.LNAM,
                                                            Subtype = s.Subtype,
                                                            NISProductType = s.NISProductType,
                                                            ParentS57GdbRelationships = s57GdbRels,
                                                            Geometry = s.Geometry
                                                        };
                                                        m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup[sourceGuid] = m;

                                                        //only add source if it exists in the map here
                                                        if (m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay.ContainsKey(sourceGuid))
                                                        {
                                                            s57GdbRels.AddMaster(m);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        continue;
                                                    }

                                                    if (destination is not null)
                                                    {
                                                        S57RelationshipChild? slave = null;

                                                        //if destination is not in the cache, put it in there.
                                                        if (destination is S57RelationshipChild)
                                                        {
                                                            slave = destination as S57RelationshipChild;
                                                        }
                                                        else if (destination is S57Master)
                                                        {
                                                            var d = destination as S57Master;
                                                            // A master found as a destination is turned into a
                                                            // child with AllowedSlave false, which replaces its
                                                            // lookup entry, so it is never offered as a
                                                            // candidate slave. A destination that is neither
                                                            // kind, such as a collection, skips the row.
                                                            slave = new S57RelationshipChild
                                                            {
                                                                AllowedSlave = false,
                                                                TableName = d.TableName,
                                                                FCSubtype = d.FCSubtype,
                                                                Subtype = d.Subtype,
                                                                FeatureMapMember = d.FeatureMapMember,
                                                                GUID = d.GUID,
                                                                OID = d.OID,
                                                                CompilationScale = d.CompilationScale,
                                                                IsConflate = d.IsConflate,
                                                                LNAM = d.LNAM,
                                                                NISProductType = d.NISProductType,
                                                                ParentS57GdbRelationships = d.ParentS57GdbRelationships,
                                                                Geometry = d.Geometry
                                                            };
                                                            m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup[destGuid] = slave;
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                        // Linking sets Parent, which also keeps this slave
                                                        // out of the candidate list built below.
                                                        m.AddSlave(slave);
                                                        slave.Parent = m;
                                                        slave.ParentS57GdbRelationships = m.ParentS57GdbRelationships;
                                                        slave.RelationshipRowOID = row.GetObjectID();   //cached so that we can update the relationship feature

                                                        //We don't want to end up with 2 copies of non-s57 features in the view when picked up from both the s-101 data file, and the S-57 backup.  
                                                        //This would happen if we added a slave to a master that wasn't in the map.
                                                        if (m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay.ContainsKey(destination.GUID)
                                                            && !m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay.ContainsKey(source.GUID)
                                                            && m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.TryGetValue(source.GUID, out S57ObjectBase? sourceObject))
                                                        {
                                                            // The source entry uses the layer and object ID of
                                                            // the object now held in the lookup for that GUID.
                                                            // After a promotion that object is the new
                                                            // S57Master.
                                                            m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[source.GUID] = Tuple.Create<FeatureLayer, long>((FeatureLayer)sourceObject.FeatureMapMember, sourceObject.OID);
                                                        }
                                                    }
                                                    else //create a place holder
                                                    {
                                                        // The placeholder slave takes the master's
                                                        // compilation scale and is marked AllowedSlave. It
                                                        // enters the display map with no layer and object ID
                                                        // -1.
                                                        var destObj = new S57RelationshipChild
                                                        {
                                                            AllowedSlave = true,
                                                            CompilationScale = m.CompilationScale,
                                                            Subtype = (string)row["DEST_SUB"],
                                                            GUID = Guid.Parse((string)row["DEST_UID"]),
                                                            LNAM = (string)row["DEST_LNAM"],
                                                            Parent = m,
                                                            ParentS57GdbRelationships = m.ParentS57GdbRelationships,
                                                            RelationshipRowOID = row.GetObjectID(), //cached so that we can update the relationship feature
                                                            TableName = (string)row["DEST_FC"]
                                                        };
                                                        m.AddSlave(destObj);
                                                        m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[destObj.GUID] = Tuple.Create<FeatureLayer, long>(null, -1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // For each master in each node, the connection's lookup is scanned for
                    // children that may be slaves, belong to the same node, are not the master
                    // itself and have no Parent; each such child goes to AddCandidateSlave. The
                    // cost is masters times lookup entries, so 50 masters and 2000 cached objects
                    // mean 100000 checks.
                    foreach (S57GdbRelationships s57GdbRels in s57GdbRelationships.Values)
                    {
                        foreach (S57Master m in s57GdbRels.Masters)
                        {
                            foreach (KeyValuePair<Guid, S57ObjectBase> kp in m_mapConnectionToFeatureCache[s57GdbRels.ConnectionString].m_relationshipObjectLookup)
                            {
                                if (kp.Value is S57RelationshipChild            // candidate is a relationship child
                                    && (kp.Value as S57RelationshipChild).AllowedSlave  // candidate can participate in a relationship
                                    && kp.Value.ParentS57GdbRelationships is not null // candidate is used in a relationship
                                    && kp.Value.ParentS57GdbRelationships == s57GdbRels // candidate is used in the same S-57 dataset
                                    && m.GUID != kp.Key   // candidate is not self
                                    && (kp.Value as S57RelationshipChild).Parent == null)   // candidate is not already a child relationship
                                {
                                    m.AddCandidateSlave(kp.Value as S57RelationshipChild);
                                }
                            }
                        }
                    }


                    // When only existing relationships are shown, masters without slaves are
                    // dropped. They are gathered first and removed only after the enumeration of
                    // RelationshipGroups has finished.
                    if (ShowOnlyExistingRelationships)
                    {
                        foreach (S57GdbRelationships s57GdbRels in s57GdbRelationships.Values)
                        {
                            var emptyAttributeMasters = new List<S57Master>();
                            foreach (RelationshipGroup relgroup in s57GdbRels.RelationshipGroups)
                            {
                                if (relgroup.MemberType == RelationshipGroup.GroupType.eMastersGroup)
                                {
                                    foreach (S57ObjectBase m in relgroup.Relationships)
                                    {
                                        var master = m as S57Master;
                                        if (!master.Slaves.Any())
                                        {
                                            emptyAttributeMasters.Add(master);
                                        }
                                    }
                                }
                            }
                            foreach (S57Master master in emptyAttributeMasters)
                            {
                                s57GdbRels.RemoveMaster(master);
                            }
                        }
                    }
                #endregion

                    // After the geodatabase-based tree is built, the object relationship table and
                    // collection table from the user preferences are checked. A null or unverified
                    // table returns from the task, so the tree built so far is published.
                    // Verification receives bSuppressDialogs.
                    HashSet<Table> hashRelTables = new HashSet<Table>();
                    HashSet<Table> hashCollectionTables = new HashSet<Table>();
                    using (Table table = MaritimeModule.UserPreferences.GetObjectRelationshipTable())
                    {
                        if ((table == null) || (!MaritimeModule.UserPreferences.VerifyObjRelTable(table, bSuppressDialogs)))
                        {
                            return;
                        }

                        // Each set holds at most one table, so the loop over hashRelTables below
                        // runs at most once.
                        if (!hashRelTables.Contains(table))
                        {
                            hashRelTables.Add(table);
                        }
                    }

                    using (Table table = MaritimeModule.UserPreferences.GetObjectRelationshipCollectionTable())
                    {
                        if ((table == null) || (!MaritimeModule.UserPreferences.VerifyObjRelCollectionTable(table, bSuppressDialogs)))
                        {
                            return;
                        }

                        if (!hashCollectionTables.Contains(table))
                        {
                            hashCollectionTables.Add(table);
                        }
                    }

                    // Keeps the visible S-57 layers that draw in their parent maps, keyed by
                    // feature class. The predicate also moves the project window progressor to
                    // iS57LayerProcessedCount. It increments that count for every S-57 layer it
                    // tests, whether the layer is kept or not.
                    var s57Layers = m_activeMapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where((currFLayer) =>
                    {
                        bool bIsVisible;
                        bool bShouldDraw;
                        CIMFeatureTable featureTable = currFLayer.GetFeatureTable();

                        if (!S57Definitions.IsS57Layer(featureTable))
                        {
                            return false;
                        }

                        if (FrameworkApplication.ProjectWindow != null)
                        {
                            FrameworkApplication.ProjectWindow.SetProgressorPosition(_progressHandler, iS57LayerProcessedCount, true);
                        }

                        bIsVisible = currFLayer.IsVisible;

                        bShouldDraw = currFLayer.IsDrawingParentMaps();

                        iS57LayerProcessedCount++;

                        return (bIsVisible && bShouldDraw);
                    }).ToDictionary((layer) =>
                    {
                        return layer.GetFeatureClass();
                    });

                    // The progressor is hidden once the layer scan is done, before any
                    // relationship type is processed.
                    if (FrameworkApplication.ProjectWindow != null)
                    {
                        FrameworkApplication.ProjectWindow.HideProgressor();
                    }

                    foreach (Table frelRelTable in hashRelTables)
                    {
                        RowCursor frelCursor = null;
                        RowCursor collectionCursor = null;
                        try
                        {
                            // Each relationship type from the preferences iterator yields one new
                            // S57Master. A type whose connection has no node gets a new
                            // S57GdbRelationships built from the type's connection and dataset
                            // details.
                            var iter = MaritimeModule.AddObjectRelationshipPreferences.RelationshipTypeIterator;
                            while (iter.HasNext())
                            {
                                S57RelationshipTypeInfo relTypeInfo = iter.Next();

                                S57GdbRelationships gdbRelationship;
                                if (!s57GdbRelationships.TryGetValue(relTypeInfo.ConnectionString, out gdbRelationship))
                                {
                                    gdbRelationship = new S57GdbRelationships(relTypeInfo.ConnectionString,
                                                                              relTypeInfo.DatasetPath,
                                                                              relTypeInfo.DatasetName,
                                                                              relTypeInfo.FullConnectionPath);
                                    s57GdbRelationships.Add(relTypeInfo.ConnectionString, gdbRelationship);
                                }

                                // The master's map name is taken from the first layer on the
                                // type's workspace that matches. A match needs either the master
                                // class's table ID and name, or a name equal to the master subtype
                                // name. It stays empty when no layer matches.
                                string strMasterMapName = "";
                                foreach (FeatureLayer mapLayer in s57Layers.Values)
                                {
                                    if (MaritimeUtilities.HasSameConnectionPath(relTypeInfo.Workspace,
                                                                                MaritimeUtilities.GetLayerS57GdbVersion(mapLayer)))
                                    {
                                        if ((relTypeInfo.Master_ObjectClassID == mapLayer.GetTable().GetID()) &&
                                            MaritimeUtilities.CompareStringsIgnoreCase(relTypeInfo.Master_ObjectClassName, mapLayer.Name))
                                        {
                                            strMasterMapName = mapLayer.Name;
                                            break;
                                        }

                                        if ((!String.IsNullOrEmpty(relTypeInfo.Master_ObjectClassSubtypeName)) &&
                                            MaritimeUtilities.CompareStringsIgnoreCase(relTypeInfo.Master_ObjectClassSubtypeName, mapLayer.Name))
                                        {
                                            strMasterMapName = mapLayer.Name;
                                            break;
                                        }
                                    }
                                }

                                S57Master newMaster = new S57Master(relTypeInfo.RelationshipTypeName,
                                                                    relTypeInfo.Master_ObjectClassName,
                                                                    strMasterMapName,
                                                                    relTypeInfo.Master_ObjectClassSubtypeName,
                                                                    relTypeInfo.Master_ObjectClassSubtypeCode)
                                {
                                    ParentS57GdbRelationships = gdbRelationship
                                };

                                // qfFrel is the master-table filter used when MapSelectionCount is
                                // negative.
                                QueryFilter qfFrel = relTypeInfo.GetRestrictiveFRELQueryFilter();
                                QueryFilter qfCollection = relTypeInfo.GetRestrictiveCollectionQueryFilter();

                                // A MapSelectionCount of zero or more takes masters from the
                                // current selection of the S-57 layers; a negative count searches
                                // the master class table instead.
                                if (0 <= MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount)
                                {
                                    foreach (Feature feature in s57Layers.Values.SelectMany(x => x.GetSelection().Cast<Feature>()))
                                    {
                                        S57ObjectBase relationshipObj;
                                        featureID masterFeatureId = new featureID();

                                        // A selected feature qualifies only if all of these hold:
                                        // no relationship for it is present in the lookup, it has
                                        // an object ID, it sits in the type's workspace, its table
                                        // name matches the master class ignoring case, and it
                                        // meets the type's subtype requirement. The && chain stops
                                        // at the first failing test.
                                        if (!newMaster.IsRelationshipPresent(feature,
                                                                             m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].m_relationshipObjectLookup) &&
                                            feature.TryGetOID(out masterFeatureId.oid) &&
                                            MaritimeUtilities.HasSameConnectionPath(feature.GetTable().GetDatastore().GetConnectionPath(),
                                                                                    relTypeInfo.Workspace.GetConnectionPath()) &&
                                            MaritimeUtilities.CompareStringsIgnoreCase(relTypeInfo.Master_ObjectClassName, feature.GetTable().GetName()) &&
                                            relTypeInfo.VerifySubtypeValueRequirement(feature, masterFeatureId))
                                        {
                                            CIMFeature cimMasterFeature = (CIMFeature)feature.GetDefinition();
                                            masterFeatureId.s57GUID = cimMasterFeature.GetS57GUID();

                                            Geometry masterGeometry;
                                            if (!m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                    m_mapFeaturesToDisplay.TryGetValue(masterFeatureId.s57GUID,
                                                                                       out Tuple<FeatureLayer, long> mapFeatureLayer))
                                            {
                                                // The layer is taken from s57Layers by the feature
                                                // class that MasterObjectClass returns. A key that
                                                // is not in the dictionary throws
                                                // KeyNotFoundException, which the surrounding catch
                                                // writes to debug output.
                                                FeatureLayer featureLayer = s57Layers[MasterObjectClass(newMaster.ObjectClassName, relTypeInfo.Workspace)];
                                                m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                    m_mapFeaturesToDisplay[masterFeatureId.s57GUID] = Tuple.Create(featureLayer, (long)masterFeatureId.oid);
                                            }

                                            // Slaves are searched only when the master's shape
                                            // exists, is not empty and has an extent that meets
                                            // the current view extent. Otherwise the master can
                                            // still be added below without slaves when all
                                            // relationships are shown.
                                            masterGeometry = feature.GetShape();
                                            if ((masterGeometry != null) &&
                                                (!masterGeometry.IsEmpty) &&
                                                masterGeometry.Extent.Intersects(currentExtent))
                                            {
                                                featureID slaveFeatureId = new featureID();
                                                newMaster.AddSlavesFromSpatialFilter(masterFeatureId,
                                                                                     masterGeometry,
                                                                                     gdbRelationship,
                                                                                     distinctSlavePairs,
                                                                                     m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                                                         m_mapFeaturesToDisplay,
                                                                                     slaveFeatureId,
                                                                                     relTypeInfo);
                                            }

                                            // Masters are merged by Name. The first master for a
                                            // name is added; a later one moves its slaves into
                                            // that entry, and the loop continues with the existing
                                            // entry. The GUID lookup keeps any object already
                                            // registered for the master's GUID.
                                            if ((newMaster.Slaves.Count > 0) || (!this.ShowOnlyExistingRelationships))
                                            {
                                                if (!gdbRelationship.Masters.TryGetValue(newMaster.Name, out S57Master masterLayerEntry))
                                                {
                                                    gdbRelationship.Masters.Add(newMaster);
                                                }
                                                else
                                                {
                                                    masterLayerEntry.AddSlaves(newMaster.Slaves.ToHashSet());
                                                    newMaster = masterLayerEntry;
                                                }

                                                if (!m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                        m_relationshipObjectLookup.TryGetValue(masterFeatureId.s57GUID, out relationshipObj))
                                                {
                                                    m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                        m_relationshipObjectLookup[masterFeatureId.s57GUID] = newMaster;
                                                }

                                                // Without LimitReverseAssociations, the feature loop
                                                // stops once the master has at least
                                                // MapSelectionCount slaves. For example, a count of
                                                // 3 stops after the feature that brings the slave
                                                // total to 3 or more.
                                                if ((!MaritimeModule.AddObjectRelationshipPreferences.LimitReverseAssociations) && 
                                                    (-1 < MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount) &&
                                                    (newMaster.Slaves.Count >= MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount))
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The cursor is closed in finally whether the search ends
                                    // normally or with an exception. Exceptions are written to
                                    // debug output, and processing goes on with the next
                                    // relationship type.
                                    RowCursor masterCursor = null;
                                    try
                                    {
                                        // The master class table handle is disposed when the using
                                        // block ends, after the cursor loop.
                                        using (Table masterTable = relTypeInfo.Master_ObjectClassTable)
                                        {
                                            masterCursor = masterTable.Search(qfFrel, false);

                                            while (masterCursor.MoveNext())
                                            {
                                                S57ObjectBase relationshipObj;
                                                featureID masterFeatureId = new featureID();
                                                var masterFeature = masterCursor.Current as Feature;

                                                // Masters from the table search get the same tests
                                                // as the selection branch, except the class name
                                                // comparison.
                                                if (!newMaster.IsRelationshipPresent(masterFeature,
                                                                                     m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].m_relationshipObjectLookup) &&
                                                    masterFeature.TryGetOID(out masterFeatureId.oid) &&
                                                    MaritimeUtilities.HasSameConnectionPath(masterTable.GetDatastore().GetConnectionPath(),
                                                                                            relTypeInfo.Workspace.GetConnectionPath()) &&
                                                    relTypeInfo.VerifySubtypeValueRequirement(masterFeature, masterFeatureId))
                                                {
                                                    CIMFeature cimMasterFeature = (CIMFeature)masterFeature.GetDefinition();
                                                    masterFeatureId.s57GUID = cimMasterFeature.GetS57GUID();

                                                    Geometry masterGeometry;
                                                    if (!m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                            m_mapFeaturesToDisplay.TryGetValue(masterFeatureId.s57GUID,
                                                                                               out Tuple<FeatureLayer, long> mapFeatureLayer))
                                                    {
                                                        FeatureLayer featureLayer = s57Layers[MasterObjectClass(newMaster.ObjectClassName,
                                                                                                                relTypeInfo.Workspace)];
                                                        m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                            m_mapFeaturesToDisplay[masterFeatureId.s57GUID] = Tuple.Create(featureLayer, (long)masterFeatureId.oid);
                                                    }

                                                    masterGeometry = masterFeature.GetShape();
                                                    if ((masterGeometry != null) &&
                                                        (!masterGeometry.IsEmpty) &&
                                                        masterGeometry.Extent.Intersects(currentExtent))
                                                    {
                                                        featureID slaveFeatureId = new featureID();
                                                        newMaster.AddSlavesFromSpatialFilter(masterFeatureId,
                                                                                             masterGeometry,
                                                                                             gdbRelationship,
                                                                                             distinctSlavePairs,
                                                                                             m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                                                                 m_mapFeaturesToDisplay,
                                                                                             slaveFeatureId,
                                                                                             relTypeInfo);
                                                    }


                                                    if ((newMaster.Slaves.Count > 0) || (!this.ShowOnlyExistingRelationships))
                                                    {
                                                        if (!gdbRelationship.Masters.TryGetValue(newMaster.Name, out S57Master masterLayerEntry))
                                                        {
                                                            gdbRelationship.Masters.Add(newMaster);
                                                        }
                                                        else
                                                        {
                                                            masterLayerEntry.AddSlaves(newMaster.Slaves.ToHashSet());
                                                            newMaster = masterLayerEntry;
                                                        }

                                                        if (!m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                                m_relationshipObjectLookup.TryGetValue(masterFeatureId.s57GUID, out relationshipObj))
                                                        {
                                                            m_mapConnectionToFeatureCache[gdbRelationship.ConnectionString].
                                                                m_relationshipObjectLookup[masterFeatureId.s57GUID] = newMaster;
                                                        }

                                                        if ((!MaritimeModule.AddObjectRelationshipPreferences.LimitReverseAssociations) && 
                                                            (-1 < MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount) &&
                                                            (newMaster.Slaves.Count >= MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount))
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Debug.WriteLine(ex.Message);
                                    }
                                    finally
                                    {
                                        masterCursor?.Dispose();
                                        masterCursor = null;
                                    }
                                }

                                // With LimitReverseAssociations set, the whole relationship type
                                // loop ends once the current master holds at least
                                // MapSelectionCount slaves, so later types are not processed.
                                if ((MaritimeModule.AddObjectRelationshipPreferences.LimitReverseAssociations) &&
                                    (-1 < MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount) &&
                                    (newMaster.Slaves.Count >= MaritimeModule.AddObjectRelationshipPreferences.MapSelectionCount))
                                {
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here ends the type loop for this table and is only written
                            // to debug output. The tree built so far is still published.
                            System.Diagnostics.Debug.WriteLine(ex.Message);
                        }
                        finally
                        {
                            // Both cursors are disposed if they were set, then cleared.
                            frelCursor?.Dispose();
                            frelCursor = null;
                            collectionCursor?.Dispose();
                            collectionCursor = null;
                        }
                    }
                    return;
                }, TaskCreationOptions.None);

                // Publishing happens under _lockObj, the same lock the edit methods hold while
                // they change tree nodes. When a previous tree exists, its expand and select state
                // is copied over before the tree is replaced.
                lock (_lockObj)
                {
                    if (this.S57GdbRelationships != null)
                    {
                        foreach (KeyValuePair<string, S57GdbRelationships> keyValue in s57GdbRelationships)
                        {
                            foreach (S57GdbRelationships gdbRelationship in this.S57GdbRelationships)
                            {
                                // Node flags are copied from the old node with the same connection
                                // string. Group flags are copied position by position, and only
                                // when both nodes have the same number of groups, because the
                                // index is the only way groups are matched.
                                if (gdbRelationship.ConnectionString == keyValue.Value.ConnectionString)
                                {
                                    keyValue.Value.IsExpanded = gdbRelationship.IsExpanded;
                                    keyValue.Value.IsSelected = gdbRelationship.IsSelected;
                                    if (keyValue.Value.RelationshipGroups.Count != gdbRelationship.RelationshipGroups.Count)
                                    {
                                        break;
                                    }

                                    for (int re = 0; re < keyValue.Value.RelationshipGroups.Count; re++)
                                    {
                                        keyValue.Value.RelationshipGroups[re].IsExpanded = gdbRelationship.RelationshipGroups[re].IsExpanded;
                                        keyValue.Value.RelationshipGroups[re].IsSelected = gdbRelationship.RelationshipGroups[re].IsSelected;
                                    }
                                    break;
                                }
                            }
                        }

                        // For every displayed GUID that has a lookup object, the flags of the old
                        // master, aggregation or association with the same GUID are copied onto
                        // the new object. Objects that were not in the old tree keep their
                        // defaults. Every old node is scanned for each such GUID.
                        foreach (KeyValuePair<string, WorkspaceFeatureCache> mapWorkspaceFeatureCacheData in m_mapConnectionToFeatureCache)
                        {
                            foreach (KeyValuePair<System.Guid, Tuple<FeatureLayer, long>> mapFeatureCache in m_mapConnectionToFeatureCache[mapWorkspaceFeatureCacheData.Key].m_mapFeaturesToDisplay)
                            {
                                if (mapWorkspaceFeatureCacheData.Value.m_relationshipObjectLookup.TryGetValue(mapFeatureCache.Key, out S57ObjectBase relationshipObj))
                                {
                                    foreach (S57GdbRelationships gdbRelationshipObj in this.S57GdbRelationships)
                                    {
                                        if (relationshipObj is S57Master)
                                        {
                                            foreach (S57Master masterRelObj in gdbRelationshipObj.Masters)
                                            {
                                                if (relationshipObj.GUID == masterRelObj.GUID)
                                                {
                                                    relationshipObj.IsExpanded = masterRelObj.IsExpanded;
                                                    relationshipObj.IsSelected = masterRelObj.IsSelected;
                                                }
                                            }
                                        }
                                        else if (relationshipObj is S57Collection)
                                        {
                                            S57Collection collectionRelObj = relationshipObj as S57Collection;
                                            if (collectionRelObj.S57CollectionType == S57Collection.CollectionType.eAggregation)
                                            { 
                                                foreach (S57Collection colletionRelObj in gdbRelationshipObj.Aggregations)
                                                {
                                                    if (relationshipObj.GUID == colletionRelObj.GUID)
                                                    {
                                                        relationshipObj.IsExpanded = colletionRelObj.IsExpanded;
                                                        relationshipObj.IsSelected = colletionRelObj.IsSelected;
                                                    }
                                                }
                                            }
                                            else if (collectionRelObj.S57CollectionType == S57Collection.CollectionType.eAssociation)
                                            {
                                                foreach (S57Collection colletionRelObj in gdbRelationshipObj.Associations)
                                                {
                                                    if (relationshipObj.GUID == colletionRelObj.GUID)
                                                    {
                                                        relationshipObj.IsExpanded = colletionRelObj.IsExpanded;
                                                        relationshipObj.IsSelected = colletionRelObj.IsSelected;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The bound property receives a new ObservableCollection built from the
                    // dictionary's values, so the old collection object is not modified.
                    this.S57GdbRelationships = new ObservableCollection<S57GdbRelationships>(s57GdbRelationships.Values.ToList());
                }
            }
            catch (Exception e)
            {
                // Any exception from the scan, including one inside the task, is shown whatever
                // bSuppressDialogs says. In that case the old tree is kept, because the assignment
                // above is never reached.
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs on every exit, including early returns, so the pane does not stay busy
                // after a refresh.
                this.IsRefreshing = false;
                this.SetBusy(false);
            }
        }


        /// <summary>
        /// Deletes one relationship row for a child node, or the whole collection when too few
        /// members would remain, as one undoable edit, and then applies the change to the tree.
        /// Parameters that are not S57RelationshipChild are ignored. Undo and redo call
        /// RefreshRelationshipsAsync(true) rather than patching the tree.
        /// </summary>
        private async Task RemoveRelationshipAsync(object param)
        {
            S57RelationshipChild childNode = param as S57RelationshipChild;
            if (childNode != null)
            {
                bool bDeleteParentCollection = false;
                // A collection with two or fewer members would keep at most one after the removal,
                // so the user is asked whether to delete the whole collection. Removing one of two
                // members asks; removing one of three does not. In test mode the answer is Yes.
                S57Collection parentCollection = childNode.Parent as S57Collection;
                if ((parentCollection != null) &&
                    (2 >= parentCollection.Members.Count))
                {
                    var messageBoxResult = MessageBoxResult.Yes;
                    if (!FrameworkApplication.TestMode)
                    {
                        messageBoxResult = DialogManager.ShowMessageBox(RelationshipManagerRes.AutoDeleteCollection,
                                                                    RelationshipManagerRes.AutoDeleteCollectionCaption,
                                                                    MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question);
                    }

                    // A No answer cancels the whole removal, not just the collection delete.
                    if (messageBoxResult != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    bDeleteParentCollection = true;
                }

                // The FREL table for the node's connection must be cached, and the node must carry
                // a real relationship row object ID. -1 marks a node with no stored row, such as
                // one already removed below.
                if (!m_mapFRELTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table frelTable) ||
                    (childNode.RelationshipRowOID < 0))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                    }
                    return;
                }

                // The collection table is required even when the parent is a master.
                if (!m_mapCollectionTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection,
                                                             RelationshipManagerRes.Error,
                                                             MessageBoxButton.OK,
                                                             MessageBoxImage.Error);
                    }
                    return;
                }

                // Undo and redo rebuild the whole tree from the geodatabase rather than reversing
                // the node changes made below.
                EditOperation deleteFeatureOp = new EditOperation();
                deleteFeatureOp.SetOnUndone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                deleteFeatureOp.SetOnRedone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                // The deletes and the modify are only queued on the worker thread; nothing is
                // written until ExecuteAsync runs. An exception while queuing is shown, and the
                // operation still runs with whatever was queued.
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        if (bDeleteParentCollection)
                        {
                            deleteFeatureOp.Name = RelationshipManagerRes.DeleteCollection;
                            // Deleting a collection queues every member's FREL row first, then the
                            // collection row itself.
                            foreach (S57RelationshipChild member in parentCollection.Members)
                            {
                                deleteFeatureOp.Delete(frelTable, member.RelationshipRowOID);
                            }

                            deleteFeatureOp.Delete(collectionTable, parentCollection.OID);
                        }
                        else
                        {
                            deleteFeatureOp.Name = RelationshipManagerRes.DeleteFeatureRelationship;
                            deleteFeatureOp.Delete(frelTable, childNode.RelationshipRowOID);

                            // When a member is removed from a collection, the collection's
                            // verified field is set to 0 in the same operation.
                            if (parentCollection != null)
                            {
                                string strVerifiedField = MaritimeUtilities.GetVerifiedField(collectionTable);
                                Dictionary<string, object> hashFieldToUpdate = new Dictionary<string, object>() { { strVerifiedField, 0 } };
                                deleteFeatureOp.Modify(collectionTable, parentCollection.OID, hashFieldToUpdate);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });

                try
                {
                    this.SetBusy(true);

                    // A failed or cancelled operation leaves the tree unchanged. The error dialog
                    // is skipped for a cancel and in test mode.
                    if (!await deleteFeatureOp.ExecuteAsync())
                    {
                        if ((!deleteFeatureOp.IsCancelled) && (!FrameworkApplication.TestMode))
                        {
                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship,
                                                         RelationshipManagerRes.Error,
                                                         MessageBoxButton.OK,
                                                         MessageBoxImage.Error);
                        }
                        return;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    this.SetBusy(false);
                }

                // Tree changes happen only after a successful edit and under _lockObj, the same
                // lock the refresh uses when it replaces the tree.
                lock (_lockObj)
                {
                    if (bDeleteParentCollection)
                    {
                        parentCollection.Members.Clear();
                        parentCollection.ParentS57GdbRelationships.RemoveCollection(parentCollection);
                        return;
                    }

                    // The row object ID is reset to -1, so a second removal of this node is
                    // rejected by the check above; the parent node becomes selected.
                    childNode.RelationshipRowOID = -1;
                    childNode.Parent.IsSelected = true;

                    if (childNode.Parent is S57Collection)
                    {
                        (childNode.Parent as S57Collection).Members.Remove(childNode);
                    }
                    else
                    {
                        // A slave removed from a master becomes a candidate for every master of
                        // its node again. Expanded masters refilter their candidates in the
                        // background, and any fault is only written to debug output.
                        S57Master childMaster = childNode.Parent as S57Master;
                        childMaster.RemoveSlave(childNode);

                        foreach (S57Master master in childMaster.ParentS57GdbRelationships.Masters)
                        {
                            master.AddCandidateSlave(childNode);
                            if (master.IsExpanded)
                            {
                                master.FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears every relationship of a master, or deletes a collection together with all its
        /// member rows, as one undoable edit. An S57Master takes the first branch; any other
        /// parameter is treated as an S57Collection. Undo and redo refresh the tree from the
        /// geodatabase.
        /// </summary>
        private async Task RemoveAllRelationshipsAsync(object param)
        {
            EditOperation deleteFeatureOp = new EditOperation();
            if (param is S57Master)
            {
                S57Master master = param as S57Master;
                // The FREL table for the master's connection must be cached; otherwise an error is
                // shown and nothing is edited.
                if (!m_mapFRELTables.TryGetValue(master.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteAllEquipment,
                        RelationshipManagerRes.Error,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                    return;
                }

                deleteFeatureOp.Name = RelationshipManagerRes.RemoveAllEquipment;
                deleteFeatureOp.SetOnUndone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                deleteFeatureOp.SetOnRedone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // Queues one FREL row delete for each slave, by its RelationshipRowOID.
                        foreach (S57RelationshipChild slaveNode in master.Slaves)
                        {
                            deleteFeatureOp.Delete(frelTable, slaveNode.RelationshipRowOID);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });

                try
                {
                    this.SetBusy(true);

                    // The tree changes only after the edit succeeds; a failure or cancel returns
                    // with the tree unchanged.
                    if (!await deleteFeatureOp.ExecuteAsync())
                    {
                        if ((!deleteFeatureOp.IsCancelled) && (!FrameworkApplication.TestMode))
                        {
                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship,
                                                         RelationshipManagerRes.Error,
                                                         MessageBoxButton.OK,
                                                         MessageBoxImage.Error);
                        }
                        return;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    this.SetBusy(false);
                }

                // After clearing, a master without slaves is also taken out of the tree when only
                // existing relationships are shown, matching the pruning the refresh does.
                lock (_lockObj)
                {
                    master.ClearSlaves();
                    if (this.ShowOnlyExistingRelationships)
                    {
                        master.ParentS57GdbRelationships.RemoveMaster(master);
                    }
                }
            }
            else
            {
                S57Collection collection = param as S57Collection;
                // Deleting a collection needs both the FREL table and the collection table of its
                // connection.
                if (!m_mapFRELTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection,
                        RelationshipManagerRes.Error,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                    return;
                }
                if (!m_mapCollectionTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection,
                        RelationshipManagerRes.Error,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                    return;
                }

                deleteFeatureOp.Name = RelationshipManagerRes.DeleteCollection;
                deleteFeatureOp.SetOnUndone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                deleteFeatureOp.SetOnRedone(async () =>
                {
                    await this.RefreshRelationshipsAsync(true);
                });

                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // Member FREL rows are queued before the collection row, the same order
                        // RemoveRelationshipAsync uses.
                        foreach (S57RelationshipChild member in collection.Members)
                        {
                            deleteFeatureOp.Delete(frelTable, member.RelationshipRowOID);
                        }

                        deleteFeatureOp.Delete(collectionTable, collection.OID);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                });

                try
                {
                    this.SetBusy(true);

                    if (!await deleteFeatureOp.ExecuteAsync())
                    {
                        if ((!deleteFeatureOp.IsCancelled) && (!FrameworkApplication.TestMode))
                        {
                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection,
                                                         RelationshipManagerRes.Error,
                                                         MessageBoxButton.OK,
                                                         MessageBoxImage.Error);
                        }
                        return;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    this.SetBusy(false);
                }

                // The collection is emptied and removed from its node under _lockObj.
                lock (_lockObj)
                {
                    collection.Members.Clear();
                    collection.ParentS57GdbRelationships.RemoveCollection(collection);
                }
            }
        }

        /// <summary>
        /// Adds the features selected on the m_childrenSelectedList nodes as members of a
        /// collection. It creates FREL rows and, where needed, collection rows for each connection.
        /// It returns true only when the edit committed and at least one relationship row was
        /// created; a parameter that is not a collection returns false. With chainedOp, the inserts
        /// join that operation instead of standing alone.
        /// </summary>
        private async Task<bool> AddSelectedToCollectionAsync(object param, bool bNewCollection = false, EditOperation chainedOp = null)
        {
            S57Collection collection = param as S57Collection;
            if (collection != null)
            {
                int iRelationshipCreationCount = 0;
                // A chained operation is combined with chainedOp in the undo stack, so only a
                // standalone operation gets its own name and undo and redo handlers.
                EditOperation insertOp = (chainedOp != null) ? chainedOp.CreateChainedOperation() : new EditOperation();
                if (chainedOp == null)
                {
                    insertOp.Name = RelationshipManagerRes.AddCollectionMember;

                    // The handlers capture the variable iRelationshipCreationCount, not its
                    // current value, so they report the final count; undo reports it negated. For
                    // example, three rows created give -3 on undo and 3 on redo.
                    insertOp.SetOnUndone(() => 
                    {
                        this.AddRelationshipCompleted = true;
                        this.RelationshipCreationCount = -1 * iRelationshipCreationCount;
                    });
                    insertOp.SetOnRedone(() =>
                    {
                        this.AddRelationshipCompleted = true;
                        this.RelationshipCreationCount = iRelationshipCreationCount;
                    });
                }

                // Pairs each pending FREL row token with the child node it will become. Nodes are
                // added to the collection only after the edit commits.
                List<Tuple<RowToken, S57RelationshipChild>> newMemberList = new List<Tuple<RowToken, S57RelationshipChild>>();
                bool bEditCommitted = false;
                try
                {
                    await QueuedTask.Run(async () =>
                    {
                        // The verified field name comes from the collection's table; every new
                        // FREL row sets it to 1.
                        string strVerifiedField = MaritimeUtilities.GetVerifiedField(collection.GetCollectionTable());

                        // For an existing collection, a FREL table existence check starts for each
                        // connection in the current tree. Each connection that does not yet store
                        // the collection gets a collection row queued, after any tree copy of the
                        // collection with the same OID is removed from that connection's node.
                        if (!bNewCollection)
                        {
                            Dictionary<string, Task<bool>> hashFRELTasks = new Dictionary<string, Task<bool>>();

                            foreach (S57GdbRelationships childGDBRelationships in this.S57GdbRelationships)
                            {
                                hashFRELTasks[childGDBRelationships.ConnectionString] = TableExistsAsync(childGDBRelationships.DatasetPath,
                                                                                                         childGDBRelationships.DatasetName,
                                                                                                         RelationshipCollectionConstants.
                                                                                                             s_strFeatureRelationshipTableName);
                                if (!collection.ContainsConnectionString(childGDBRelationships.ConnectionString))
                                {
                                    S57Collection selectedCollection = childGDBRelationships.Aggregations.
                                                                                             Where((col) => { return (col.OID == collection.OID); }).FirstOrDefault();
                                    if (selectedCollection == null)
                                    {
                                        selectedCollection = childGDBRelationships.Associations.
                                                                                   Where((col) => { return (col.OID == collection.OID); }).FirstOrDefault();
                                    }

                                    if (selectedCollection != null)
                                    {
                                        selectedCollection.ParentS57GdbRelationships.RemoveCollection(selectedCollection);
                                    }
                                    insertOp.Create(collection.GetCollectionTable(), collection.GetRowDictionary());
                                }
                            }

                            // Calls TableExistBuildRowAsync on the started tasks repeatedly until
                            // it returns false.
                            bool bStillWaiting = true;
                            while (bStillWaiting)
                            {
                                bStillWaiting = TableExistBuildRowAsync(hashFRELTasks);
                            }
                        }

                        // A selected child whose connection lacks a cached collection table or
                        // FREL table is skipped.
                        foreach (S57RelationshipChild childNode in this.m_childrenSelectedList)
                        {
                            if (!m_mapCollectionTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table collectionTable))
                            {
                                continue;
                            }

                            if (!m_mapFRELTables.TryGetValue(childNode.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
                            {
                                continue;
                            }

                            // For a new collection, a child from a connection the collection does
                            // not yet contain queues a collection row there. It records the row's
                            // object ID, or -1 when the token has none yet, through
                            // AddRowToDictionary.
                            if (bNewCollection && !collection.ContainsConnectionString(childNode.ParentS57GdbRelationships?.ConnectionString))
                            {
                                RowToken rowToken = insertOp.Create(collection.GetCollectionTable(), collection.GetRowDictionary());
                                if (rowToken != null)
                                {
                                    if (rowToken.ObjectID.HasValue)
                                    {
                                        collection.AddRowToDictionary((long)rowToken.ObjectID.Value, 
                                                                      childNode.ParentS57GdbRelationships.ConnectionString);
                                    }
                                    else
                                    {
                                        collection.AddRowToDictionary(-1, 
                                                                      childNode.ParentS57GdbRelationships.ConnectionString);
                                    }
                                }
                            }

                            // One attribute dictionary is reused for all features of this child.
                            // The two GUID entries are overwritten for each feature, and the
                            // verified flag stays 1.
                            Dictionary<string, object> hashRelationshipAttributes = new Dictionary<string, object>() 
                                { 
                                    { RelationshipCollectionConstants.s_strOriginGUIDFieldName, null },
                                    { RelationshipCollectionConstants.s_strDestGUIDFieldName, null },
                                    { strVerifiedField, 1 }
                                };

                            string originClassName = "";
                            string destClassName = "";
                            // The class names depend on the parent. With a master parent, the
                            // origin class is related or part and the destination is master or
                            // assembly, depending on whether the collection is an association.
                            // With any other parent, the names and the direction are swapped.
                            bool bIsMasterOrigin = true;
                            if (childNode.Parent is S57Master) // relative to the collection, the master is the origin
                            {
                                originClassName = collection.IsAssociation() ?
                                                  RelationshipCollectionConstants.s_strRelatedClassName :
                                                  RelationshipCollectionConstants.s_strPartClassName;
                                destClassName = collection.IsAssociation() ?
                                                RelationshipCollectionConstants.s_strMasterClassName :
                                                RelationshipCollectionConstants.s_strAssemblyClassName;
                            }
                            else // relative to the collection, the slave is the origin
                            {
                                originClassName = collection.IsAssociation() ?
                                                  RelationshipCollectionConstants.s_strMasterClassName :
                                                  RelationshipCollectionConstants.s_strAssemblyClassName;
                                destClassName = collection.IsAssociation() ?
                                                RelationshipCollectionConstants.s_strRelatedClassName :
                                                RelationshipCollectionConstants.s_strPartClassName;
                                bIsMasterOrigin = false;
                            }

                            // Features without an S-57 GUID in their CIM definition are skipped.
                            foreach (Feature selectedFeature in childNode.SelectedFeatureData)
                            {
                                CIMFeature cimFeature = (CIMFeature)selectedFeature?.GetDefinition();
                                string strSelectedFeatureGuid = cimFeature?.GetS57GUID();
                                if (String.IsNullOrEmpty(strSelectedFeatureGuid))
                                {
                                    continue;
                                }

                                // With a master origin, the FREL row runs from the parent's GUID
                                // to the feature's GUID; otherwise it runs the other way.
                                hashRelationshipAttributes[RelationshipCollectionConstants.s_strOriginGUIDFieldName] = bIsMasterOrigin ?
                                                                                                                       childNode.Parent.GUID : 
                                                                                                                       strSelectedFeatureGuid;
                                hashRelationshipAttributes[RelationshipCollectionConstants.s_strDestGUIDFieldName] = bIsMasterOrigin ?
                                                                                                                     strSelectedFeatureGuid : 
                                                                                                                     childNode.Parent.GUID;

                                // An existing FREL row with the same origin, destination and
                                // verified values means no new row is needed. If the search
                                // throws, the exception is swallowed and the row is created
                                // anyway.
                                bool bIsRelationshipNeeded = true;
                                RowCursor cursor = null;
                                try
                                {
                                    cursor = frelTable.Search(RelationshipCollectionConstants.GetQueryFilter(hashRelationshipAttributes, 
                                                                                                             frelTable.GetDefinition()), 
                                                              false);
                                    bIsRelationshipNeeded = !cursor.MoveNext();
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    if (cursor != null)
                                    {
                                        cursor.Dispose();
                                    }
                                }

                                if (bIsRelationshipNeeded)
                                {
                                    // Only a non-null row token produces a new member node.
                                    RowToken fRelRowToken = insertOp.Create(frelTable, hashRelationshipAttributes);
                                    if (fRelRowToken != null)
                                    {
                                        // Display names can get prefixes. The master's origin
                                        // subtype name is added when the master has a related
                                        // subtype name. The feature's object name is added when it
                                        // differs from the destination class name, ignoring case.
                                        // Each prefix is also recorded with its GUID through
                                        // UpdateMasterGUIDs.
                                        string strOriginClassName = originClassName;
                                        if (childNode.Parent is S57Master)
                                        {
                                            S57Master parentAsMaster = ((S57Master)childNode.Parent);
                                            if (!String.IsNullOrEmpty(parentAsMaster.Related_SubtypeName))
                                            { 
                                                childNode.ParentS57GdbRelationships?.UpdateMasterGUIDs(strOriginClassName, parentAsMaster.Name, parentAsMaster.Origin_SubtypeName, parentAsMaster.GUID);
                                                strOriginClassName = parentAsMaster.Origin_SubtypeName + " " + strOriginClassName;
                                            }
                                        }

                                        string strDestClassName = destClassName;
                                        S57ObjectBase s57Obj = StandaloneTableConversions.AsObject(selectedFeature);
                                        if ((s57Obj != null) &&
                                            !String.IsNullOrEmpty(s57Obj.Name) &&
                                            !s57Obj.Name.Equals(destClassName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            childNode.ParentS57GdbRelationships?.UpdateMasterGUIDs(strDestClassName, s57Obj.Name, null, strSelectedFeatureGuid);
                                            strDestClassName = s57Obj.Name + " " + strDestClassName;
                                        }

                                        // The new node takes the token's object ID when it is
                                        // known, else -1; the ID is set again after execution
                                        // below.
                                        S57RelationshipChild newChild = new S57RelationshipChild(childNode.ParentS57GdbRelationships,
                                                                                                 strOriginClassName,
                                                                                                 strDestClassName,
                                                                                                 fRelRowToken.ObjectID.HasValue ? 
                                                                                                    fRelRowToken.ObjectID.Value : -1,
                                                                                                 selectedFeature)
                                        {
                                            Parent = collection
                                        };

                                        newMemberList.Add(Tuple.Create(fRelRowToken, newChild));
                                        iRelationshipCreationCount++;
                                    }
                                }
                            }
                        }

                        // The operation runs inside the worker task. A cancel or test mode
                        // suppresses the error dialog, and bEditCommitted stays false, so no nodes
                        // are added.
                        if (await insertOp.ExecuteAsync())
                        {
                            bEditCommitted = true;
                        }
                        else if ((!insertOp.IsCancelled) && (!FrameworkApplication.TestMode))
                        {
                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddingFeatureRelationships,
                                                         RelationshipManagerRes.Error,
                                                         MessageBoxButton.OK,
                                                         MessageBoxImage.Error);
                        }
                    });
                }
                catch (Exception e)
                {
                    // An exception from the worker task is shown. The method then returns false,
                    // because bEditCommitted was never set.
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Nodes are added under _lockObj, and the count and completion flag are set last.
                if (bEditCommitted && (iRelationshipCreationCount > 0))
                {
                    lock (_lockObj)
                    {
                        foreach (Tuple<RowToken, S57RelationshipChild> newMember in newMemberList)
                        {
                            // The token's ObjectID is read only after the operation has run, and
                            // it replaces the value the node was built with.
                            newMember.Item2.RelationshipRowOID = newMember.Item1.ObjectID.Value;
                            collection.Members.Add(newMember.Item2);
                        }

                        this.RelationshipCreationCount = iRelationshipCreationCount;
                        this.AddRelationshipCompleted = true;
                    }

                    return true;
                }
            }
            return false;
        }
    }
}
