using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Microsoft.Xaml.Behaviors.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using static ArcGIS.Desktop.Mapping.Map;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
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
        private void RefreshFeatures()
        {
            // The key is connection string, table name and definition query. Two layers on the
            // same table with different definition queries are each searched. An exact duplicate
            // layer is skipped before any lookup key is added twice.
            var s57DataSources = new HashSet<Tuple<string, string, string>>();   //DataDownload layers can appear more than once, but only process once
            Dictionary<MapMember, List<long>> selectedS57Features = new();

            // If the selection method is SelectedOnly, store off our selection for later reference
            if (m_mapSelection != null)
            {
                // Copies each OID list so that removing OIDs found in the extent leaves
                // m_mapSelection untouched. Only feature layers are kept, so standalone-table
                // selections are ignored here.
                selectedS57Features = new Dictionary<MapMember, List<long>>(m_mapSelection.Where(pair => pair.Key is FeatureLayer).ToDictionary(pair => pair.Key, pair => new List<long>(pair.Value)));
            }

            // Holds one entry per connection, so the "no relationship support" dialog appears at
            // most once per workspace, however many layers it has.
            var workspaceIdsProcessed = new HashSet<string>();  //Used to track workspaces that are processed to determine if the dialog warning of no relationship support should be displayed.

            // Collects every GlobalID read in this pass, from features and collection rows. It
            // drives the SRC_UID/DEST_UID filter on the FREL tables, and when it stays empty that
            // whole pass is skipped.
            var wSFetched = new HashSet<Guid>();  //only processed once

            //iterate through all feature layers and get workspace connection strings and process the feature layers based off that
            foreach (var flInfo in MapView.Active.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(fl => fl.IsVisible && !(fl.Parent is ITopologyLayerContainer)).ToList())
            {
                // Null layers, tables or datastores fall through as a null datastore, so they fail
                // the Geodatabase check and are skipped.
                using (var datastore = flInfo?.GetTable()?.GetDatastore())
                {
                    var fgdb = datastore as Geodatabase;
                    if (fgdb is null)
                    {
                        continue;
                    }

                    var sql = fgdb.GetSQLSyntax();
                    var connectionString = MaritimeUtilities.TrimConnectionString(fgdb.GetConnectionString());

                    //use feature class for parentid check - this can be S100 feature dataset in S100 geodatabase
                    FeatureClass featureClass = flInfo.GetFeatureClass();
                    if (featureClass is null)
                    {
                        continue;
                    }
                    var tableName = featureClass.GetName();

                    // A null definition query is keyed as "" so that it matches a layer with an
                    // empty query.
                    var s57GdbRelKey = Tuple.Create<string, string, string>(connectionString, tableName, flInfo.DefinitionQuery != null ? flInfo.DefinitionQuery : "");
                    if (!s57DataSources.Add(s57GdbRelKey))
                    {
                        continue;  // already added
                    }

                    var featureDataset = featureClass.GetFeatureDataset();
                    if (featureDataset is null)
                    {
                        continue;
                    }
                    string datasetName = featureDataset.GetName();  // e.g., Production_1
                    var (_, _, ownerName) = sql.ParseTableName(datasetName);
                    // The owner part of the dataset name has to be NAUTICAL, compared without
                    // case. Anything else is treated as S-100 and skipped before it is counted or
                    // subscribed.
                    if (ownerName.ToUpper() != "NAUTICAL")
                    {
                        continue;  //we don't manage S-100 features.
                    }
                    // This counter decides whether the "no S-57 layers" dialog is shown after the
                    // loop. It is incremented before any of the checks below, so a layer that is
                    // skipped later still counts.
                    iS57LayerProcessedCount++;

                    // The database and schema parts of the feature table name qualify the
                    // PLTS_FREL and PLTS_COLLECTIONS tables. Those tables are therefore looked for
                    // next to this table.
                    var (s57DatabaseName, s57DatasetName, _) = sql.ParseTableName(tableName);

                    // The relationship object is created on first sight of a connection and is
                    // expanded by default. Later layers on the same connection add to it.
                    if (!s57GdbRelationships.TryGetValue(connectionString, out var s57GdbRels))
                    {
                        s57GdbRels = new S57GdbRelationships { ConnectionString = connectionString, IsExpanded = true};
                        s57GdbRelationships[connectionString] = s57GdbRels;
                    }

                    // The FREL table is opened once per connection and cached. A failed open
                    // leaves it null and the layer is skipped. Because nothing is cached on
                    // failure, the next layer on that connection tries to open it again.
                    if (!m_mapFRELTables.TryGetValue(connectionString, out var tableFREL))
                    {
                        try
                        {
                            // Any exception is swallowed, so a missing table is handled as null
                            // instead of stopping the refresh.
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

                    // The collections table follows the same open-once rule as PLTS_FREL. A
                    // connection without it skips the layer even when its FREL table was cached
                    // just above.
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

                    // A feature cache is created before any feature is read. The lookups by
                    // connectionString below rely on this entry already being there.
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

                    var subtypes = tableDef.GetSubtypes();
                    // The subtype list is later used to resolve the Subtype name from FCSubtype. A
                    // table without subtypes cannot produce those names, so it is skipped.
                    if (subtypes.Count == 0)  // e.g., subtypes don't exist for merge layers in S-57 datastore
                    {
                        continue;
                    }

                    //set up callbacks for attribute changes (e.g. updating master quality of location)
                    var (_, _, ownedTableName) = sql.ParseTableName(table.GetName());
                    var ownedFeatureTableName = ownedTableName;

                    // Schemas without C_AGGR or C_ASSO bindings turn that relationship type off
                    // for the whole connection. Any layer lacking a binding disables it for all
                    // layers on that connection.
                    var config = ArcGIS.Desktop.Internal.Maritime.S100.GdbDataSource.GetS57ConfigInstance(table);
                    if (!config.S57FeatureToAttributesBinding.ContainsKey("C_AGGR"))
                    {
                        s57GdbRels.DisableAggregations();
                    }
                    if (!config.S57FeatureToAttributesBinding.ContainsKey("C_ASSO"))
                    {
                        s57GdbRels.DisableAssociations();
                    }
                    // Edit-event subscriptions are stored per layer, so a refresh replaces the
                    // token for that layer.
                    m_mapRowDeletesSubs[flInfo] = RowDeletedEvent.Subscribe(OnRowDeleted, table, false);
                    m_mapRowChangedSubs[flInfo] = RowChangedEvent.Subscribe(OnRowChanged, table, false);

                    //get master/slave configuration
                    var masterSlaveConfiguration = MasterSlaveConfiguration.GetInstance(table);
                    // An empty master/slave configuration turns master/slave off. If aggregations
                    // and associations are also unbound, nothing is left to manage: the
                    // connection's relationship object is dropped and the layer is skipped.
                    if (masterSlaveConfiguration.IsEmpty())
                    {
                        s57GdbRels.DisableMasterSlave();

                        if (!config.S57FeatureToAttributesBinding.ContainsKey("C_AGGR") && !config.S57FeatureToAttributesBinding.ContainsKey("C_ASSO"))
                        {
                            // Removing the entry means the later collection and FREL passes skip
                            // this connection. A later layer on the same connection would recreate
                            // it through TryGetValue above.
                            s57GdbRelationships.Remove(connectionString);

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

                    // The layer's definition query is reused so the search returns only the
                    // features the layer draws.
                    if (flInfo.DefinitionQuery?.Length > 0)
                    {
                        spatialQueryFilter.WhereClause = flInfo.DefinitionQuery;
                    }

                    // Features are limited to those that intersect currentExtent.
                    spatialQueryFilter.FilterGeometry = currentExtent;
                    spatialQueryFilter.SpatialRelationship = SpatialRelationship.Intersects;
                    using (var rowCursor = flInfo.Search(spatialQueryFilter))
                    {
                        while (rowCursor != null && rowCursor.MoveNext())
                        {
                            using var feature = (ArcGIS.Core.Data.Feature) rowCursor.Current;

                            var guid = feature.GetGlobalID();
                            wSFetched.Add(guid);
                            var objectId = feature.GetObjectID();

                            // Each OID found in the extent is taken off the selection copy. What
                            // remains afterwards is the selected features outside the extent,
                            // which are fetched in the second query below.
                            if (selectedS57Features.ContainsKey(flInfo))
                            {
                                selectedS57Features[flInfo].Remove(objectId);
                            }

                            // In SelectedSet mode, a feature that is not selected is still cached
                            // as a possible slave or candidate. It is just not displayed or added
                            // as a master.
                            bool isMatchingSelectionMethod = true;
                            if (SelectionMethod == SelectionMethodEnum.SelectedSet)
                            {
                                if (m_mapSelection == null || !m_mapSelection.TryGetValue(flInfo, out List<long> values) || !values.Contains(objectId))
                                {
                                    isMatchingSelectionMethod = false;
                                };
                            }

                            if (isMatchingSelectionMethod)
                            {
                                m_mapConnectionToFeatureCache[connectionString].m_mapFeaturesToDisplay[guid] = Tuple.Create(flInfo, feature.GetObjectID());
                            }

                            //if feature hasn't been added to cache yet, add it.
                            if (!m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.ContainsKey(guid))
                            {
                                // The configuration classifies the feature from its table and
                                // subtype. Anything that is not Master is stored as a child, with
                                // AllowedSlave true only for RIND.Slave.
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
                                    if (isMatchingSelectionMethod)
                                    {
                                        // Only masters that match the selection method go into the
                                        // visible tree. All masters are still cached for the FREL
                                        // pass.
                                        s57GdbRels.AddMaster(m);
                                    }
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
                                    // Master-slave or slave features enter only the lookup. They
                                    // reach the tree through FREL rows or the candidate scan.
                                    m_mapConnectionToFeatureCache[connectionString].m_relationshipObjectLookup.Add(guid, s);
                                }
                            }
                        }

                        //remove layer as a key if no ids remain
                        if (selectedS57Features.ContainsKey(flInfo) && selectedS57Features[flInfo].Count == 0)
                        {
                            selectedS57Features.Remove(flInfo);
                        }
                    }

                    // If the selection method is Selected only, we may have some features that need to be refreshed that weren't in the extent - fetch them from the layer
                    if (SelectionMethod == SelectionMethodEnum.SelectedSet && selectedS57Features.ContainsKey(flInfo) && selectedS57Features[flInfo].Count > 0)
                    {
                        var oidList = selectedS57Features[flInfo];
                        var filter = new ArcGIS.Core.Data.QueryFilter();
                        string whereClause = tableDef.GetObjectIDField() + " IN (" + oidList[0];
                        for (int i = 1; i < oidList.Count; i++)
                            whereClause += ", " + oidList[i];
                        whereClause += ")";
                        filter.WhereClause = whereClause;

                        using (var rowCursor = flInfo.Search(filter))
                        {
                            while (rowCursor != null && rowCursor.MoveNext())
                            {
                                using (var feature = (ArcGIS.Core.Data.Feature)rowCursor.Current)
                                {
                                    var guid = feature.GetGlobalID();
                                    wSFetched.Add(guid);
                                    var objectId = feature.GetObjectID();

                                    // Every feature fetched here was in the selection, so it is
                                    // always displayed, and masters are always added to the tree.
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

                                        // Add throws on a GlobalID already present. These OIDs
                                        // were not returned by the extent search for this layer,
                                        // but another layer on the same table can have cached the
                                        // same feature.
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

            // No nautical layer was found, so there is nothing to build. The method returns before
            // the collection and FREL passes.
            if (iS57LayerProcessedCount == 0)
            {
                if (!bSuppressDialogs)
                {
                    MessageBox.Show(RelationshipManagerRes.NoS57LayersFound, RelationshipManagerRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

                return;
            }

            var mapMembers = new Dictionary<string, StandaloneTable>();
            // A collections table is only linked as a map member when it has no definition query,
            // so the member shows every collection row.
            foreach (var sal in MapView.Active.Map.StandaloneTables.Where(sal => sal.DefinitionQuery is null || sal.DefinitionQuery.Length == 0))
            {
                var tab = sal.GetTable();
                using var datastore = tab.GetDatastore();
                var sql = datastore.GetSQLSyntax();
                var (_, _, ownerName) = sql.ParseTableName(tab.GetName());
                // This checks the last part of the parsed name, which is the table name here. It
                // compares it to PLTS_COLLECTIONS, without case, to find the collections
                // standalone table for each connection.
                if (ownerName.ToUpper() == "PLTS_COLLECTIONS")
                {
                    mapMembers[MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString())] = sal;
                }
            }

            var queryFilterNoShape = new ArcGIS.Core.Data.QueryFilter();

            //fetch Collections, tag, and add to appropriate S57GdbRelationships object.
            foreach (var kvp in m_mapCollectionTables)
            {
                var table = kvp.Value;

                if (table is null)
                {
                    continue;
                }

                var datasetName = "";
                using (var datastore = table.GetDatastore())
                {
                    // The key is rebuilt from the datastore's own connection string. It must match
                    // the trimmed key used for s57GdbRelationships.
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

                    // Every collection row is loaded, with no spatial filter, because collections
                    // have no geometry. Their membership is resolved later from FREL rows.
                    using (var rowCursor = table.Search(queryFilterNoShape, true))
                    {
                        while (rowCursor != null && rowCursor.MoveNext())
                        {
                            using (ArcGIS.Core.Data.Row row = rowCursor.Current)
                            {
                                var guid = row.GetGlobalID();
                                wSFetched.Add(guid);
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

                                // The collection kind comes from the subtype name. Other names
                                // leave the type at its default.
                                if (slaveCollection.Subtype == "C_AGGR_Aggregation")
                                { 
                                    slaveCollection.S57CollectionType = S57Collection.CollectionType.eAggregation;
                                }
                                else if (slaveCollection.Subtype == "C_ASSO_Association")
                                {   
                                    slaveCollection.S57CollectionType = S57Collection.CollectionType.eAssociation;
                                }

                                // Collections only enter the lookup here. They become visible only
                                // when an FREL row links them to a displayed member.
                                m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.Add(row.GetGlobalID(), slaveCollection);
                            }
                        }
                    }
                }
            }


            //only process if there are actually relationships to process
            if (wSFetched.Count > 0)
            {
                var queryFilter = new ArcGIS.Core.Data.QueryFilter();

                var guidIN = wSFetched.ToList();
                // The filter matches every relationship row whose source or destination is a
                // fetched object. Relationships that touch the extent from either end are
                // therefore found.
                var whereClause = MaritimeUtilities.BuildInWhereClause(guidIN, "SRC_UID", false);
                whereClause += " OR " + MaritimeUtilities.BuildInWhereClause(guidIN, "DEST_UID", false);
                queryFilter.WhereClause = whereClause;

                //now fetch FREL objects, tag, and add to appropriate S57GdbRelationships object.
                foreach (var kvp in m_mapFRELTables)
                {
                    var datasetName = kvp.Key;

                    if (s57GdbRelationships.TryGetValue(datasetName, out var s57GdbRels))
                    {
                        using (var rowCursor = kvp.Value.Search(queryFilter, true))
                        {
                            while (rowCursor != null && rowCursor.MoveNext())
                            {
                                using (ArcGIS.Core.Data.Row row = rowCursor.Current)
                                {
                                    // Rows whose SRC_UID or DEST_UID does not parse as a GUID are
                                    // skipped.
                                    if (!Guid.TryParse((string)row["SRC_UID"], out var sourceGuid))
                                    {
                                        continue;
                                    }
                                    if (!Guid.TryParse((string)row["DEST_UID"], out var destGuid))
                                    {
                                        continue;
                                    }

                                    m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.TryGetValue(sourceGuid, out S57ObjectBase? source);
                                    m_mapConnectionToFeatureCache[kvp.Key].m_relationshipObjectLookup.TryGetValue(destGuid, out S57ObjectBase? destination);

                                    if (source is not null)
                                    {
                                        // A collection source puts the destination into its member
                                        // list, as a copy of the cached object.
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
                                                    m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[source.GUID] = Tuple.Create<FeatureLayer, long>(null, -1);
                                                    s57GdbRels.AddCollection(s);
                                                }
                                            }
                                            else   // create a place holder
                                            {
                                                // A destination outside the current fetch still
                                                // appears as a placeholder, built from the DEST_*
                                                // columns of the relationship row. It has no layer
                                                // or OID.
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
                                                // The link goes both ways: parent, relationship set
                                                // and FREL OID. The OID is used when the
                                                // relationship row is later updated.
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
                                                    m_mapConnectionToFeatureCache[kvp.Key].m_mapFeaturesToDisplay[source.GUID] = Tuple.Create<FeatureLayer, long>((FeatureLayer)sourceObject.FeatureMapMember, sourceObject.OID);
                                                }
                                            }
                                            else //create a place holder
                                            {
                                                // A slave that was not fetched becomes a
                                                // placeholder. It uses the master's compilation
                                                // scale and is marked displayed with a null layer.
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


            // Candidate slaves for each master are AllowedSlave children in the same relationship
            // set that have no parent yet. This runs after all FREL rows, so children that are
            // already linked are left out.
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


            // In this mode, masters with no slaves are collected first and removed afterwards, so
            // the groups are not changed while they are being iterated.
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
        }

        #endregion
    }
}
