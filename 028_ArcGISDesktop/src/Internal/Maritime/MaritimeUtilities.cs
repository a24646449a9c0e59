using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>Helpers shared by the maritime commands and panes: connection strings as keys, the verified fields of a maritime geodatabase.</summary>
  internal static partial class MaritimeUtilities
  {
    /// <summary>
    /// The connection string without blank parts and without spaces around its parts, so that two
    /// connections to one workspace give one key; empty for null.
    /// </summary>
    internal static string TrimConnectionString(string connectionString) =>
      string.Join(";", (connectionString ?? string.Empty).Split(';').Select(part => part.Trim()).Where(part => part.Length > 0));

    /// <summary>
    /// The verified, verifier and verified date fields of the maritime geodatabase that the table
    /// (its ProductDefinitions table or a class of it) belongs to; null without a table.
    /// </summary>
    internal static Tuple<string, string, string> GetVerifiedFields(Table table) =>
      table == null ? null : Tuple.Create(Constants.CommonFieldVerified, Constants.CommonFieldVerifier, Constants.CommonFieldVerifiedDate);

    /// <summary>The verified field of the table's maritime geodatabase; empty without a table.</summary>
    internal static string GetVerifiedField(Table table) => GetVerifiedFields(table)?.Item1 ?? string.Empty;

    /// <summary>The parts of a parsed table name (database, owner, table) as three values.</summary>
    internal static void Deconstruct(Tuple<string, string, string> parts, out string databaseName, out string ownerName, out string tableName)
    {
      databaseName = parts.Item1;
      ownerName = parts.Item2;
      tableName = parts.Item3;
    }

    /// <summary>True when the two names are equal without regard to case (two nulls are equal).</summary>
    internal static bool CompareStringsIgnoreCase(string first, string second) =>
      string.Equals(first, second, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// field IN (...) over the values: GUIDs in braces and upper case as GlobalID fields hold them,
    /// quoted as text unless isNumeric; a quote inside a value is doubled.
    /// </summary>
    internal static string BuildInWhereClause<T>(IEnumerable<T> values, string fieldName, bool isNumeric = false)
    {
      var items = values.Select(value => value is Guid guid ? guid.ToString("B").ToUpperInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture))
                        .Select(text => isNumeric ? text : "'" + text.Replace("'", "''") + "'");
      return fieldName + " IN (" + string.Join(",", items) + ")";
    }

    /// <summary>True for null, empty or blank text.</summary>
    internal static bool IsEmpty(string text) => string.IsNullOrWhiteSpace(text);

    /// <summary>True for the integer, floating point and decimal types (not nullable ones); false for null.</summary>
    internal static bool IsNumeric(Type type)
    {
      switch (Type.GetTypeCode(type))
      {
        case TypeCode.Byte:
        case TypeCode.SByte:
        case TypeCode.Int16:
        case TypeCode.UInt16:
        case TypeCode.Int32:
        case TypeCode.UInt32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
        case TypeCode.Single:
        case TypeCode.Double:
        case TypeCode.Decimal:
          return true;
        default:
          return false;
      }
    }

    /// <summary>Whether the two paths name one workspace: the same path, whatever the case and the slashes.</summary>
    internal static bool HasSameConnectionPath(string firstPath, string secondPath)
    {
      if (string.IsNullOrEmpty(firstPath) || string.IsNullOrEmpty(secondPath))
        return false;
      string Normalize(string path) => path.Trim().Replace('\\', '/').TrimEnd('/');
      return string.Equals(Normalize(firstPath), Normalize(secondPath), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Whether the two datastores are one workspace (by their paths).</summary>
    internal static bool HasSameConnectionPath(Datastore first, Datastore second) =>
      first != null && second != null && HasSameConnectionPath(first.GetConnectionPath(), second.GetConnectionPath());

    /// <summary>The workspace of the S-57 geodatabase that the layer draws from; null for a layer without a table.</summary>
    internal static Datastore GetLayerS57GdbVersion(ArcGIS.Desktop.Mapping.FeatureLayer layer) => layer?.GetTable()?.GetDatastore();
  }
}
