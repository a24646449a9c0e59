/*
 * Lists the storage back ends a data source can sit on: enterprise databases, OLE DB providers,
 * file formats, in-memory stores and feature services.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  enum DBMSType {
    /// <summary>
    /// Values are implicit and count up from 0, so SDE_Unknown is 0 and the final Unknown is 25.
    /// </summary>
    SDE_Unknown,
    SDE_Oracle,
    SDE_Informix,
    SDE_SQLServer,
    SDE_DB2,
    SDE_PostgreSQL,
    PGDB,
    FileGDB,
    Shapefile,
    Coverage,
    OLEDB_Unknown,
    OLEDB_Oracle,
    OLEDB_Informix,
    OLEDB_SQLServerMobile,
    OLEDB_SQLServer2000,
    OLEDB_SQLServer2005,
    OLEDB_SQLServer2008,
    OLEDB_DB2,
    OLEDB_Postgre,
    OLEDB_Office,
    OLEDB_Office2007,
    OLEDB_Access,
    SDC,
    InMemory,
    FeatureService,
    Unknown
  }
}
