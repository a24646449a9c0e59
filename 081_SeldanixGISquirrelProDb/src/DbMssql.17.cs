using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Seldanix.GISquirrel.Pro.Db.Properties;
using Microsoft.Data.SqlClient;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using static Seldanix.GISquirrel.Pro.Db.MapHelpers;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Provides access to Microsoft SQL Server.
    /// </summary>
    public partial class DbMssql : DatabaseClass<SqlConnection, SqlConnectionStringBuilder, SqlTransaction, SqlCommand, SqlParameter, SqlDataReader, SqlDataAdapter, DbColumn, SqlDbType>
    {
        /// <summary>
        /// Inserts a set of features into the database.
        /// </summary>
        public override async Task<Tuple<bool, string>> BulkImport(GISquirrelTableInfo tableInfo, FeatureClass fClass, QueryFilter filter = null)
        {
            if (fClass != null && tableInfo?.FieldInfo != null && Connection != null)
            {
                ConnectionState previousConnectionState = Connection.State;
                try
                {
                    // This is a bitwise test of the Open flag, so a connection that is open but
                    // busy is not opened a second time.
                    if ((Connection.State & ConnectionState.Open) != ConnectionState.Open)
                        Connection.Open();
                    int _bulkCopyBatchSize = 100;
                    await QueuedTask.Run(async () => {
                        // start bulk import
                        using RowCursor rowCursor = fClass.Search(filter, false);
                        DbSqlCreateBpcd bulkParam = new(tableInfo, this, TableLock: true);
                        ArcGIS.Core.Geometry.GeometryType geomType = fClass.GetDefinition().GetShapeType();
                        // The whole read loop runs on the ArcGIS worker thread, because cursors
                        // and geometry must be used there.
                        for (var counter = 1; rowCursor.MoveNext(); counter++)
                        {
                            using Row row = rowCursor.Current;
                            Feature f = row as Feature; // ALWAYS
                            ArcGIS.Core.Geometry.Geometry geom = f.GetShape();

                            // DbRow starts a new row. Geometry is set first, then the attribute
                            // values are appended in field order, then DbRowPost completes the
                            // row.
                            bulkParam.DbRow();
                            if (tableInfo.HasGeometry)
                            {
                                // SqlGeo is cleared for every row so a value from the previous
                                // feature is not carried over.
                                bulkParam.SqlGeo = null;
                                // different conversions based on type
                                switch (geomType) {
                                    case ArcGIS.Core.Geometry.GeometryType.Point:
                                    case ArcGIS.Core.Geometry.GeometryType.Multipoint:
                                    case ArcGIS.Core.Geometry.GeometryType.Polyline:
                                    case ArcGIS.Core.Geometry.GeometryType.Polygon:
                                        {
                                            switch (geom)
                                            {
                                                case ArcGIS.Core.Geometry.Multipoint:
                                                case ArcGIS.Core.Geometry.MapPoint:
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                                // Polygons are first passed to CrvToWkbPolygon,
                                                // which gets the point count and ring orientation.
                                                // When it returns false, the convex hull of the
                                                // polygon is written instead of the polygon itself.
                                                case ArcGIS.Core.Geometry.Polygon geomAsPolygon:
                                                    // only place we get the clockwisity
                                                    bulkParam.Cnt = geomAsPolygon.PointCount;
                                                    bulkParam.InteriorCnt = 0;
                                                    if (CrvToWkbPolygon(ref bulkParam))
                                                        break;
                                                    geom = GeometryEngine.Instance.ConvexHull(geomAsPolygon);
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                                default:
                                                    bulkParam.Cnt = 0; bulkParam.InteriorCnt = 0;
                                                    bulkParam.WkbGeo = GeometryEngine.Instance.ExportToWKB(WkbExportFlags.WkbExportDefaults, geom);
                                                    bulkParam.Wkb_Array = true;
                                                    break;
                                            }
                                        }
                                      break;
                                  // Only point, multipoint, polyline and polygon layers are
                                  // accepted. Any other shape type aborts the whole import.
                                  default:
                                      throw new BadImageFormatException("Unsupported shape type: " + geomType.ToString());
                                }
                            }

                            // walk fields
                            for (var j = (tableInfo.HasGeometry) ? 1 : 0; j < f.GetFields().Count; j++)
                            {
                                if (tableInfo.FieldInfo.ContainsKey(f.GetFields()[j].Name))
                                {
                                    // execute
                                    bulkParam.DbRowAdd(f.GetOriginalValue(j));
                                }
                            }
                            
                            // end bulk import                          
                            await bulkParam.DbRowPost();
                        }

                        // Rows still buffered after the loop are flushed here.
                        await bulkParam.WriteToServer();
                    });
                    return Tuple.Create(true, string.Empty);
                }
                catch (Exception ex)
                {
                    return Tuple.Create(false, ex.Message);
                }
                finally
                {
                    if (previousConnectionState == ConnectionState.Closed)
                        if (Connection?.State == ConnectionState.Open)
                            try
                            {
                                CloseConnection();
                            }
                            catch
                            {
                                // ignored
                            }
                }
            }
            return Tuple.Create(false, string.Empty);
        }
    }
}
