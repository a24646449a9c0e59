using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Bathymetry
{
  /// <summary>
  /// Helpers that build the where clauses of the explore and compose panes: the kind of database
  /// behind a geodatabase, date and time literals in the form that database reads, IN lists and
  /// field names qualified with the mosaic's catalog table.
  /// </summary>
  internal static partial class BathymetryUtilities
  {
    /// <summary>
    /// The kind of database that a geodatabase is stored in, as far as the SQL of a where clause
    /// depends on it.
    /// </summary>
    internal enum DBMSType
    {
      Unknown,
      FileGDB,
      MobileGDB,
      SQLServer,
      Oracle,
      PostgreSQL,
      DB2,
      Hana
    }

    /// <summary>
    /// The kind of database behind the geodatabase, read from its connector. Must run on the MCT.
    /// </summary>
    internal static DBMSType GetDBMSType(Geodatabase gdb)
    {
      switch (gdb?.GetConnector())
      {
        case FileGeodatabaseConnectionPath _:
          return DBMSType.FileGDB;
        case MobileGeodatabaseConnectionPath _:
          return DBMSType.MobileGDB;
        case DatabaseConnectionProperties dbConn:
          switch (dbConn.DBMS)
          {
            case EnterpriseDatabaseType.SQLServer: return DBMSType.SQLServer;
            case EnterpriseDatabaseType.Oracle: return DBMSType.Oracle;
            case EnterpriseDatabaseType.PostgreSQL: return DBMSType.PostgreSQL;
            case EnterpriseDatabaseType.DB2: return DBMSType.DB2;
            case EnterpriseDatabaseType.Hana: return DBMSType.Hana;
            case EnterpriseDatabaseType.SQLite: return DBMSType.MobileGDB;
          }
          break;
      }
      return DBMSType.Unknown;
    }

    /// <summary>
    /// A date and time literal, in the forms the program's other where clauses use: date '2024-03-05
    /// 14:07:09' in a file geodatabase, TO_DATE('2024-03-05 14:07:09','YYYY-MM-DD HH24:MI:SS') on
    /// Oracle and DB2, a quoted '2024-03-05 14:07:09' elsewhere.
    /// </summary>
    internal static string FormatDateTimeForQuery(DBMSType type, DateTime value) =>
      FormatForQuery(type, value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), "date", "YYYY-MM-DD HH24:MI:SS");

    /// <summary>A date literal with no time of day, e.g. date '2024-03-05' in a file geodatabase.</summary>
    internal static string FormatDateOnlyForQuery(DBMSType type, DateTime value) =>
      FormatForQuery(type, value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "date", "YYYY-MM-DD");

    /// <summary>A time of day literal, e.g. time '14:07:09' in a file geodatabase.</summary>
    internal static string FormatTimeOnlyForQuery(DBMSType type, DateTime value) =>
      FormatForQuery(type, value.ToString("HH:mm:ss", CultureInfo.InvariantCulture), "time", "HH24:MI:SS");

    private static string FormatForQuery(DBMSType type, string text, string fileGdbKeyword, string toDateFormat)
    {
      switch (type)
      {
        case DBMSType.FileGDB:
          return fileGdbKeyword + " '" + text + "'";
        case DBMSType.Oracle:
        case DBMSType.DB2:
          return "TO_DATE('" + text + "','" + toDateFormat + "')";
        default:
          return "'" + text + "'";
      }
    }

    /// <summary>
    /// field IN ('a','b',...) over the values, quoted as text unless they are numbers; a quote
    /// inside a value is doubled.
    /// </summary>
    internal static string BuildInWhereClause(IEnumerable<string> values, string fieldName, bool isNumeric)
    {
      var items = values.Select(v => isNumeric ? v : "'" + v.Replace("'", "''") + "'");
      return fieldName + " IN (" + string.Join(",", items) + ")";
    }

    /// <summary>
    /// The field of a mosaic dataset's catalog table, qualified with that table's name where the
    /// geodatabase is an enterprise one (the mosaic layer's queries run against a join there);
    /// in a file or mobile geodatabase, or with no mosaic, the field name alone.
    /// </summary>
    internal static string GetQualifiedMosaicFieldName(Geodatabase gdb, string mosaicName, string fieldName)
    {
      if (gdb == null || string.IsNullOrEmpty(mosaicName) || !(gdb.GetConnector() is DatabaseConnectionProperties))
        return fieldName;
      // The catalog table of a mosaic dataset is AMD_<mosaic>_CAT, under the mosaic's database and owner.
      var syntax = gdb.GetSQLSyntax();
      var parts = syntax.ParseTableName(mosaicName);
      string catalogTable = syntax.QualifyTableName(parts.Item1, parts.Item2, "AMD_" + parts.Item3 + "_CAT");
      return syntax.QualifyColumnName(catalogTable, fieldName);
    }
  }
}
