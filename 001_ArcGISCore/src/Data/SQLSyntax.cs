using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A SQLSyntax presents the database specific SQL syntax and properties.
  /// </summary>
  public sealed class SQLSyntax
  {
    #region Fields

    /// <summary>
    /// Every member forwards to this instance. It is validated once at construction and not checked
    /// again on each call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly InternalSQLSyntax _internalSQLSyntax;

    #endregion

    /// <param name="internalSQLSyntax">The InternalSQLSyntax wrapped by this SQLSyntax.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal SQLSyntax(InternalSQLSyntax internalSQLSyntax)
    {
      if (internalSQLSyntax == null)
        throw new ArgumentNullException(nameof(internalSQLSyntax));

      // The object is validated before it is stored, so this wrapper is never built around one
      // that fails ValidateCall.
      internalSQLSyntax.ValidateCall();

      _internalSQLSyntax = internalSQLSyntax;
    }

    /// <summary>
    /// A fully qualified table name.
    /// </summary>
    /// <param name="databaseName">Database name of the table.</param>
    /// <param name="ownerName">Owner name of the table.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <returns>A string representation of the fully qualified table name.</returns>
    public string QualifyTableName(string databaseName, string ownerName, string tableName)
    {
      return _internalSQLSyntax.QualifyTableName(databaseName, ownerName, tableName);
    }

    /// <summary>
    /// A fully qualified field name.
    /// </summary>
    /// <param name="tableName">Name of the table containing the field.</param>
    /// <param name="columnName">Name of the field.</param>
    /// <returns>A string representation of the fully qualified field name.</returns>
    public string QualifyColumnName(string tableName, string columnName)
    {
      return _internalSQLSyntax.QualifyColumnName(tableName, columnName);
    }

    /// <summary>
    /// Parses the table name.
    /// </summary>
    /// <param name="tableFullName">The table full name.</param>
    /// <returns>A tuple: database Name, owner Name, and table Name.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public Tuple<string, string, string> ParseTableName(string tableFullName)
    {
      return _internalSQLSyntax.ParseTableName(tableFullName);
    }

    /// <summary>
    /// Parses the column name.
    /// </summary>
    /// <param name="columnFullName">The column full name.</param>
    /// <returns>A tuple: database name, owner name, table name, and column name.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public Tuple<string, string, string, string> ParseColumnName(string columnFullName)
    {
      return _internalSQLSyntax.ParseColumnName(columnFullName);
    }

    /// <summary>
    /// The native SQL function name.
    /// </summary>
    /// <param name="sqlFunction">The generic SQL function.</param>
    /// <returns>The native SQL function name.</returns>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public string GetFunctionName(SQLFunction sqlFunction)
    {
      return _internalSQLSyntax.GetFunctionName(sqlFunction);
    }

    /// <summary>
    /// The native SQL special character.
    /// </summary>
    /// <param name="sqlSpecialCharacter">The generic SQL special character.</param>
    /// <returns>The native SQL special character.</returns>
    public string GetSpecialCharacter(SQLSpecialCharacter sqlSpecialCharacter)
    {
      return _internalSQLSyntax.GetSpecialCharacter(sqlSpecialCharacter);
    }

    /// <summary>
    /// A list of the supported predicates.
    /// </summary>
    /// <returns>A list of the supported predicates.</returns>
    public IReadOnlyList<SQLPredicate> GetSupportedPredicates()
    {
      return _internalSQLSyntax.GetSupportedPredicates();
    }

    /// <summary>
    /// A list of the supported clause types.
    /// </summary>
    /// <returns>A list of the supported clause types.</returns>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public IReadOnlyList<SQLClause> GetSupportedClauses()
    {
      return _internalSQLSyntax.GetSupportedClauses();
    }

    /// <summary>
    /// The value of the indicated property.
    /// </summary>
    /// <param name="sqlProperty">The property to check.</param>
    /// <returns>The value of the indicated property.</returns>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public bool GetProperty(SQLProperty sqlProperty)
    {
      return _internalSQLSyntax.GetProperty(sqlProperty);
    }

    /// <summary>
    /// A list of the supported strings of the given type.
    /// </summary>
    /// <param name="sqlStringType">The type of strings to list.</param>
    /// <returns>A list of the supported strings of the given type.</returns>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working.</exception>
    public IReadOnlyList<string> GetSupportedStrings(SQLStringType sqlStringType)
    {
      return _internalSQLSyntax.GetSupportedStrings(sqlStringType);
    }

    /// <summary>
    /// Returns a string representation of the database's date and times.
    /// </summary>
    /// <param name="dateTime">The date and time to print as a string.</param>
    /// <param name="dateTimeType">The SQL designated date or time type.</param>
    /// <returns>A string representation of the input dateTime.</returns>
    public string Format(DateTime dateTime, SQLDateTimeType dateTimeType)
    {
      return _internalSQLSyntax.Format(dateTime, dateTimeType);
    }

    /// <summary>
    /// Returns a string representation of the database's date and times.
    /// </summary>
    /// <param name="dateOnly">The date to print as a string.</param>
    /// <param name="dateTimeType">The SQL designated date or time type.</param>
    /// <returns>A string representation of the input date.</returns>
    public string Format(DateOnly dateOnly, SQLDateTimeType dateTimeType)
    {
      // The DateOnly is turned into a DateTime before formatting. The time of day it carries comes
      // from GeodatabaseUtil.GetDateTime.
      return _internalSQLSyntax.Format(GeodatabaseUtil.GetDateTime(dateOnly), dateTimeType);
    }

    /// <summary>
    /// Returns a string representation of the database's date and times.
    /// </summary>
    /// <param name="timeOnly">The time to print as a string.</param>
    /// <param name="dateTimeType">The SQL designated date or time type.</param>
    /// <returns>A string representation of the input time.</returns>
    public string Format(TimeOnly timeOnly, SQLDateTimeType dateTimeType)
    {
      // The TimeOnly is likewise turned into a DateTime. Its date part comes from that conversion.
      return _internalSQLSyntax.Format(GeodatabaseUtil.GetDateTime(timeOnly), dateTimeType);
    }

    /// <summary>
    /// Returns a string representation of the database's date and times.
    /// </summary>
    /// <param name="dateTimeOffset">The date and time to print as a string.</param>
    /// <param name="dateTimeType">The SQL designated date or time type.</param>
    /// <returns>A string representation of the input dateTime.</returns>
    public string Format(DateTimeOffset dateTimeOffset, SQLDateTimeType dateTimeType)
    {
      // This is typed as object because Timestamp passes a string and every other type passes a
      // DateTime.
      object dateTimeObj;
      if (dateTimeType == SQLDateTimeType.Timestamp)
      {
        // Only Timestamp keeps the offset, by passing a preformatted string.
        dateTimeObj = GeodatabaseUtil.GetTimestampOffsetString(dateTimeOffset);
      }
      else
      {
        // DateTimeOffset.DateTime drops the offset, so 10:00 +02:00 formats as the clock time
        // 10:00, not as 08:00 UTC.
        dateTimeObj = dateTimeOffset.DateTime;
      }

      return _internalSQLSyntax.Format(dateTimeObj, dateTimeType);
    }
  }
}
