using System;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The time view of an LRS feature class: its rows hold a from date and a to date (either empty
  /// for no limit), and a row is in force on a date when it starts on or before it and ends after it.
  /// </summary>
  internal abstract class TemporalViewDate
  {
    protected TemporalViewDate(string fromDateFieldName, string toDateFieldName, DateTime? viewDate)
    {
      FromDateFieldName = fromDateFieldName;
      ToDateFieldName = toDateFieldName;
      ViewDate = viewDate;
    }

    internal string FromDateFieldName { get; }

    internal string ToDateFieldName { get; }

    /// <summary>The date the rows are looked at on; null for no time view.</summary>
    internal DateTime? ViewDate { get; }

    /// <summary>The date as a literal of the feature class's database.</summary>
    protected abstract string FormatDate(DateTime date);

    /// <summary>
    /// The clause of the rows in force on the view date (the date alone when includeTime is false);
    /// empty when there is no view date.
    /// </summary>
    internal string GetTemporalWhereClause(bool includeTime = true)
    {
      if (!ViewDate.HasValue)
        return string.Empty;

      string date = FormatDate(includeTime ? ViewDate.Value : ViewDate.Value.Date);
      return "(" + FromDateFieldName + " IS NULL OR " + FromDateFieldName + " <= " + date + ") AND ("
        + ToDateFieldName + " IS NULL OR " + ToDateFieldName + " > " + date + ")";
    }

    /// <summary>
    /// The clause of the rows that start on or after fromDate and end on or before toDate; a null
    /// date sets no limit on its side. Empty when both are null.
    /// </summary>
    internal string GetTemporalWhereClauseBetweenDates(DateTime? fromDate, DateTime? toDate)
    {
      string clause = string.Empty;
      if (fromDate.HasValue)
        clause = FromDateFieldName + " >= " + FormatDate(fromDate.Value);
      if (toDate.HasValue)
        clause += (clause.Length > 0 ? " AND " : string.Empty) + ToDateFieldName + " <= " + FormatDate(toDate.Value);
      return clause;
    }

    /// <summary>Limits the filter to the rows in force on the view date, joined to its clause with AND.</summary>
    internal void AddTemporalFilter(QueryFilter queryFilter, bool includeTime = true)
    {
      string temporal = GetTemporalWhereClause(includeTime);
      if (queryFilter == null || temporal.Length == 0)
        return;

      queryFilter.WhereClause = string.IsNullOrWhiteSpace(queryFilter.WhereClause)
        ? temporal
        : "(" + queryFilter.WhereClause + ") AND " + temporal;
    }
  }

  /// <summary>The time view over a feature class of a given database (its date literals are the database's).</summary>
  internal sealed class TemporalViewDateImplementation : TemporalViewDate
  {
    private readonly Internal.Indoors.DBMSType _dbmsType;

    internal TemporalViewDateImplementation(string fromDateFieldName, string toDateFieldName, DateTime? viewDate, Internal.Indoors.DBMSType dbmsType)
      : base(fromDateFieldName, toDateFieldName, viewDate)
    {
      _dbmsType = dbmsType;
    }

    protected override string FormatDate(DateTime date) => date.FormatDateTime(_dbmsType);
  }
}
