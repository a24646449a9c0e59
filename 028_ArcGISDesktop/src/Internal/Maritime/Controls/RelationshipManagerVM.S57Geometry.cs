/*
 * Finds the map geometry for S‑57 objects, and the extent for collections, and locates the map
 * layer or standalone table that holds a given object. Every lookup matches an object's GUID
 * against a table's global ID field. The table is found by qualifying the object's table name with
 * the database and schema of the workspace's FREL table, taken from m_mapFRELTables by connection
 * string. Geometry, the map member and the OID are written back onto the S57ObjectBase and reused
 * on later calls. A collection's extent is the union of its members' extents, taken recursively
 * through the per-connection lookup in m_mapConnectionToFeatureCache, and is cached on the
 * collection. Exceptions are caught inside each method and shown in a message box, and the method
 * then returns null or false.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Maritime;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
        #region Geometry

        /// <summary>
        /// Fills s57Obj.Geometry and returns true when a geometry was found. The path depends on
        /// the object: a FeatureLayer already set as its map member is queried directly; otherwise
        /// a collection gets its members' combined extent; otherwise the feature class named by
        /// TableName is opened in the FREL workspace.
        /// </summary>
        private bool QueryS57ObjectGeometry(S57ObjectBase s57Obj)
        {
            // An object with no table name or with an empty GUID cannot be matched against a
            // global ID field, so it is rejected before any query.
            if (s57Obj == null || s57Obj.TableName.Length == 0 || s57Obj.GUID == Guid.Empty)
                return false;

            // When the map member is a FeatureLayer but the search returns no row, control falls
            // to the final return false; the collection and table-name paths are not tried.
            if (s57Obj.FeatureMapMember != null && s57Obj.FeatureMapMember is FeatureLayer)
            {
                var layer = (FeatureLayer)s57Obj.FeatureMapMember;
                var featureClass = layer.GetFeatureClass();
                if (featureClass != null)
                {
                    var featureClassDefinition = featureClass.GetDefinition();
                    // Only the global ID and shape fields are requested. The GUID is written in
                    // "B" format, with braces around the hyphenated groups, and uppercased, which
                    // is the form compared against the global ID column; the same filter is built
                    // in each method of this file.
                    var queryFilter = new QueryFilter
                    {
                        SubFields = $"{featureClassDefinition.GetGlobalIDField()}, {featureClassDefinition.GetShapeField()}",
                        WhereClause = $"{featureClassDefinition.GetGlobalIDField()} = '{s57Obj.GUID.ToString("B").ToUpper()}'"
                    };

                    using (var rowCursor = layer.Search(queryFilter))
                    {
                        // Only the first matching row is read; a global ID is expected to identify
                        // one feature.
                        if (rowCursor != null && rowCursor.MoveNext())
                        {
                            using (var row = rowCursor.Current)
                            {
                                // The as-cast stores null when the shape value is not a Geometry,
                                // yet this branch still returns true.
                                s57Obj.Geometry = row[featureClassDefinition.GetShapeField()] as Geometry;
                                return true;
                            }
                        }
                    }
                }
            }
            else if (s57Obj is S57Collection)
            {
                // A collection reaches this branch only when its map member is not a FeatureLayer.
                s57Obj.Geometry = QueryS57CollectionExtent((S57Collection)s57Obj);
                return s57Obj.Geometry != null;
            }
            else if (s57Obj.TableName.Length > 0)
            {
                // Since TableName was already checked to be non-empty, this branch covers every
                // remaining non-collection object.
                s57Obj.Geometry = GetS57FeatureGeometry(s57Obj);
                return s57Obj.Geometry != null;
            }

            return false;
        }

        /// <summary>
        /// Returns the union of the extents of all members that have a geometry, or null if none
        /// do. Member geometries found along the way are stored on the members, and the result is
        /// stored on the collection. For example, members with extents (0,0)-(1,1) and (2,2)-(3,3)
        /// give (0,0)-(3,3).
        /// </summary>
        private Envelope QueryS57CollectionExtent(S57Collection s57Collection)
        {
            // A cached extent is returned as-is, so the members are walked only once per
            // collection while the result is non-null. A null result is also stored, so an empty
            // collection is walked again on the next call.
            if (s57Collection.Geometry != null)
                return (Envelope)s57Collection.Geometry;
            else
            {
                Envelope extent = null;

                try
                {
                    foreach (var s57Child in s57Collection.Members)
                    {
                        // Each member is handled by the first case that applies: a geometry it
                        // already has, a FeatureLayer query, the relationship lookup, or the
                        // feature-class lookup by table name. Members with an empty GUID and no
                        // geometry are skipped.
                        if (s57Child.Geometry != null)
                            extent = extent == null ? s57Child.Geometry.Extent : extent.Union(s57Child.Geometry.Extent);
                        else if (s57Child.Geometry == null && s57Child.GUID != Guid.Empty)
                        {
                            if (s57Child.FeatureMapMember != null && s57Child.FeatureMapMember is FeatureLayer)
                            {
                                var layer = (FeatureLayer)s57Child.FeatureMapMember;
                                var featureClass = layer.GetFeatureClass();
                                if (featureClass != null)
                                {
                                    var featureClassDefinition = featureClass.GetDefinition();
                                    var queryFilter = new QueryFilter
                                    {
                                        SubFields = $"{featureClassDefinition.GetGlobalIDField()}, {featureClassDefinition.GetShapeField()}",
                                        WhereClause = $"{featureClassDefinition.GetGlobalIDField()} = '{s57Child.GUID.ToString("B").ToUpper()}'"
                                    };

                                    using (var rowCursor = layer.Search(queryFilter))
                                    {
                                        if (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            using (var row = rowCursor.Current)
                                            {
                                                // The queried shape is stored on the member, so the
                                                // next walk takes the first case and needs no query.
                                                s57Child.Geometry = row[featureClassDefinition.GetShapeField()] as Geometry;
                                                if (s57Child.Geometry != null)
                                                    extent = extent == null ? s57Child.Geometry.Extent : extent.Union(s57Child.Geometry.Extent);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                S57ObjectBase s57Obj;
                                // The indexer assumes that a cache exists for this connection
                                // string; if it does not, the exception is caught below and the
                                // walk ends with the extent gathered so far.
                                if (m_mapConnectionToFeatureCache[s57Collection.ParentS57GdbRelationships.ConnectionString].m_relationshipObjectLookup.TryGetValue(s57Child.GUID, out s57Obj))
                                {
                                    // A nested collection is resolved by recursion, and its own
                                    // extent is cached on it in that call.
                                    if (s57Obj is S57Collection)
                                    {
                                        var extent1 = QueryS57CollectionExtent((S57Collection)s57Obj);
                                        extent = extent == null ? extent1 : extent.Union(extent1);
                                    }
                                    else
                                    {
                                        // Check for geometry (we may have assigned this as we create the objects).
                                        if (s57Obj.Geometry == null)
                                            QueryS57ObjectGeometry(s57Obj);

                                        // A member for which QueryS57ObjectGeometry found no
                                        // geometry is skipped.
                                        if (s57Obj.Geometry != null)
                                            extent = extent == null ? s57Obj.Geometry.Extent : extent.Union(s57Obj.Geometry.Extent);
                                    }
                                }
                                else if (s57Child.TableName.Length > 0)
                                {
                                    // Only members that are absent from the relationship lookup
                                    // reach this branch, where their table is opened directly
                                    // through the FREL workspace.
                                    s57Child.Geometry = GetS57FeatureGeometry(s57Child);
                                    if (s57Child.Geometry != null)
                                        extent = extent == null ? s57Child.Geometry.Extent : extent.Union(s57Child.Geometry.Extent);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The catch sits outside the loop, so one failing member ends the walk. The
                    // union of the members read before it is still stored and returned.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Save extent for next time.
                s57Collection.Geometry = extent;

                return extent;
            }
        }

        /// <summary>
        /// Opens the table named by s57Obj.TableName in the same geodatabase, database and schema
        /// as the connection's FREL table, and returns the feature's shape, or a collection's
        /// extent when the table has no geometry. Returns null when there is no FREL table for the
        /// connection or no matching row, or when the table cannot be opened.
        /// </summary>
        private Geometry GetS57FeatureGeometry(S57ObjectBase s57Obj)
        {
            Geometry geometry = null;

            try
            {
                Table frelTable;
                // Both an empty table name and an empty GUID make the lookup impossible, so the
                // method returns null without opening the datastore.
                if (s57Obj.TableName.Length > 0 && s57Obj.GUID != Guid.Empty &&
                    m_mapFRELTables.TryGetValue(s57Obj.ParentS57GdbRelationships.ConnectionString, out frelTable))
                {
                    using (var datastore = frelTable.GetDatastore())
                    {
                        string database, schema, tableName;
                        var sqlSyntax = datastore.GetSQLSyntax();
                        (database, schema, tableName) = sqlSyntax.ParseTableName(frelTable.GetName());
                        var sQualifiedTableName = sqlSyntax.QualifyTableName(database, schema, s57Obj.TableName);

                        // Datastores that are not a Geodatabase give no way to open a dataset by
                        // name here, so the result stays null.
                        var geodatabase = datastore as Geodatabase;
                        if(geodatabase != null)
                        {
                            Table S57Table = null;
                            try
                            {
                                // A failure to open the table is swallowed, so a missing table
                                // yields null rather than the error dialog below.
                                S57Table = geodatabase.OpenDataset<Table>(sQualifiedTableName);
                            }
                            catch { }

                            if (S57Table != null)
                            using (S57Table)
                            {
                                // A plain table has no shape field; the else branch uses the
                                // object already parsed into the relationship lookup instead.
                                var featureClass = S57Table as FeatureClass;
                                if(featureClass != null)
                                {
                                    var featureClassDefinition = featureClass.GetDefinition();
                                    var queryFilter = new QueryFilter
                                    {
                                        SubFields = $"{featureClassDefinition.GetGlobalIDField()}, {featureClassDefinition.GetShapeField()}",
                                        WhereClause = $"{featureClassDefinition.GetGlobalIDField()} = '{s57Obj.GUID.ToString("B").ToUpper()}'"
                                    };

                                    using (var rowCursor = featureClass.Search(queryFilter))
                                    {
                                        if (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            using (var row = rowCursor.Current)
                                            {
                                                geometry = row[featureClassDefinition.GetShapeField()] as Geometry;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    S57ObjectBase s57Collection;
                                    // The same per-connection indexer is used as in the collection
                                    // walk; a missing cache throws and is reported by the outer
                                    // catch.
                                    if (m_mapConnectionToFeatureCache[s57Obj.ParentS57GdbRelationships.ConnectionString].m_relationshipObjectLookup.TryGetValue(s57Obj.GUID, out s57Collection))
                                    {
                                        // RowParser.ParseRow should have already assigned the geometry.
                                        if(s57Collection.Geometry != null)
                                            geometry = s57Collection.Geometry;
                                        else if(s57Collection is S57Collection)
                                            geometry = QueryS57CollectionExtent((S57Collection)s57Collection);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the message is shown and the null geometry is returned, so
                // callers only have to check for null.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return geometry;
        }
#endregion

        #region Select/Zoom to S-57 Objects

        /// <summary>
        /// Searches the active map for a layer, then a standalone table, whose table name matches
        /// the object's qualified table name, and on the first GUID match stores that map member,
        /// its OID and, for layers, its geometry on s57Obj. Returns true only when a map member was
        /// found. bFeatureExists is also set when the row exists only in the geodatabase and no map
        /// member holds it, in which case the method returns false.
        /// </summary>
        private bool FindS57ObjectMapMember(S57ObjectBase s57Obj, ref bool bFeatureExists)
        {
            try
            {
                // Reset first, so that every path that returns early or throws leaves false unless
                // a row was found.
                bFeatureExists = false;

                Table frelTable;
                if(m_mapFRELTables.TryGetValue(s57Obj.ParentS57GdbRelationships.ConnectionString, out frelTable))
                {
                    // The datastore is disposed as soon as the name has been qualified; the direct
                    // geodatabase check below opens it again.
                    string sQualifiedTableName = "";
                    using (var datastore = frelTable.GetDatastore())
                    {
                        var sqlSyntax = datastore.GetSQLSyntax();
                        string database, schema, tableName;
                        (database, schema, tableName) = sqlSyntax.ParseTableName(frelTable.GetName());
                        sQualifiedTableName = sqlSyntax.QualifyTableName(database, schema, s57Obj.TableName);
                    }

                    if (sQualifiedTableName.Length > 0)
                    {
                        // With no active map view or map, both layer searches yield null and only
                        // the geodatabase check runs. Several layers can share one feature class,
                        // and the first layer whose search returns the row is used.
                        var S57Layers = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where((layer) => { return layer.GetFeatureClass()?.GetName() == sQualifiedTableName; });
                        if(S57Layers != null && S57Layers.Any())
                        {
                            foreach(var S57Layer in S57Layers)
                            {
                                var featureClass = S57Layer.GetFeatureClass();
                                if (featureClass != null)
                                {
                                    var featureClassDefinition = featureClass.GetDefinition();
                                    var queryFilter = new QueryFilter
                                    {
                                        SubFields = $"{featureClassDefinition.GetGlobalIDField()}, {featureClassDefinition.GetObjectIDField()}, {featureClassDefinition.GetShapeField()}",
                                        WhereClause = $"{featureClassDefinition.GetGlobalIDField()} = '{s57Obj.GUID.ToString("B").ToUpper()}'",
                                    };

                                    using (var rowCursor = S57Layer.Search(queryFilter))
                                    {
                                        if (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            using (var row = rowCursor.Current)
                                            {
                                                s57Obj.FeatureMapMember = S57Layer;
                                                // The object ID is converted to long, so 32-bit and
                                                // 64-bit object IDs are both read.
                                                s57Obj.OID = Convert.ToInt64(row[featureClassDefinition.GetObjectIDField()]);
                                                // The shape is stored as well, so
                                                // QueryS57ObjectGeometry finds it already set and
                                                // the collection walk can use it without another
                                                // query.
                                                s57Obj.Geometry = row[featureClassDefinition.GetShapeField()] as Geometry;
                                                bFeatureExists = true;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Standalone tables are tried only when no feature layer held the row.
                        // They have no shape field, so only the map member and the OID are set.
                        var S57TableLayers = MapView.Active?.Map?.StandaloneTables.Where((sal) => { return sal.GetTable()?.GetName() == sQualifiedTableName; });
                        if (S57TableLayers != null)
                        {
                            foreach (var S57TableLayer in S57TableLayers)
                            {
                                var S57Table = S57TableLayer.GetTable();
                                if (S57Table != null)
                                {
                                    var tableDefinition = S57Table.GetDefinition();
                                    var queryFilter = new QueryFilter
                                    {
                                        SubFields = $"{tableDefinition.GetGlobalIDField()}, {tableDefinition.GetObjectIDField()}",
                                        WhereClause = $"{tableDefinition.GetGlobalIDField()} = '{s57Obj.GUID.ToString("B").ToUpper()}'"
                                    };

                                    using (var rowCursor = S57TableLayer.Search(queryFilter))
                                    {
                                        if (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            using (var row = rowCursor.Current)
                                            {
                                                s57Obj.FeatureMapMember = S57TableLayer;
                                                s57Obj.OID = Convert.ToInt64(row[tableDefinition.GetObjectIDField()]);
                                                bFeatureExists = true;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // This last check opens the table directly and sets only bFeatureExists.
                        // The caller can then tell a feature that exists in the database from one
                        // that does not exist at all.
                        using (var datastore = frelTable.GetDatastore())
                        {
                            if (datastore != null && datastore is Geodatabase)
                            {
                                // This open is not guarded by its own try, so a missing table is
                                // reported by the outer catch and the method returns false.
                                using (var S57Table = (datastore as Geodatabase).OpenDataset<Table>(sQualifiedTableName))
                                {
                                    var tableDefinition = S57Table.GetDefinition();
                                    var queryFilter = new QueryFilter
                                    {
                                        SubFields = $"{tableDefinition.GetGlobalIDField()}, {tableDefinition.GetObjectIDField()}",
                                        WhereClause = $"{tableDefinition.GetGlobalIDField()} = '{s57Obj.GUID.ToString("B").ToUpper()}'"
                                    };

                                    using (var rowCursor = S57Table.Search(queryFilter))
                                    {
                                        if (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            bFeatureExists = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a FREL table for the connection, the table name cannot be qualified,
                    // so the search stops here.
                    MessageBox.Show($"Failed to find PLTS_FREL table in workspace '{s57Obj.ParentS57GdbRelationships.ConnectionString}'!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

#endregion

        /// <summary>
        /// The async void wrapper lets a refresh start from synchronous code without awaiting it.
        /// Exceptions raised by RefreshRelationshipsAsync are not caught here.
        /// </summary>
        private async void BeginRefresh()
        {
            await RefreshRelationshipsAsync(true);
        }

        /// <summary>
        /// Makes the same call, with the same argument, as BeginRefresh.
        /// </summary>
        private async void BeginRefreshRelationships()
        {
            await RefreshRelationshipsAsync(true);
        }

        /// <summary>
        /// Holds the lookups for one workspace; m_mapConnectionToFeatureCache maps a connection
        /// string to an instance of it.
        /// </summary>
        private class WorkspaceFeatureCache
        {
            /// <summary>
            /// Maps a GUID to a feature layer and a long value paired with it.
            /// </summary>
            public Dictionary<Guid, Tuple<FeatureLayer, long>> m_mapFeaturesToDisplay = new Dictionary<Guid, Tuple<FeatureLayer, long>>();
            public Dictionary<Guid, long> m_mapGuidToOID = new Dictionary<Guid, long>();
            /// <summary>
            /// Maps a GUID to its parsed S‑57 object. The geometry and collection-extent code above
            /// reads this map to resolve members and cached geometries.
            /// </summary>
            public Dictionary<Guid, S57ObjectBase> m_relationshipObjectLookup = new Dictionary<Guid, S57ObjectBase>();
        }
    }
}
