/*
 * Enterprise database kinds numbered from Unknown at 0 through Hana at 9.
 */
namespace ArcGIS.Core.Data {
  public enum EnterpriseDatabaseType {
        Unknown = 0,
        Oracle,
        Informix,
        SQLServer,
        DB2,
        PostgreSQL,
        Netezza,
        Teradata,
        SQLite,
        Hana
  }
}
