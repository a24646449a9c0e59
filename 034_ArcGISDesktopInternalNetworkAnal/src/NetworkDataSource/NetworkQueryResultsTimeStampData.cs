/*
 * Captures the timing facts a network query reported back: the synchronize usage implied by the
 * query's date-time, whether the query was geo-local, and its output calendar date-time and time
 * stamp. Values come either from query settings data or from a query context interop. When the
 * interop is null, fixed fallbacks are used. DefaultFactory supplies a placeholder with sentinel
 * values.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  internal struct NetworkQueryResultsTimeStampData
  {
    #region Internal Constructors
    internal NetworkQueryResultsTimeStampData(NDNetworkQuerySettingsData qsd)
    {
      // The numeric flag is nonzero for a temporal query. Only a temporal query derives its usage
      // from ExtendedDateTime; any other query reports None.
      ImpliedSynchronizeUsage = Convert.ToBoolean(qsd.IsTemporalQueryFlag) ? NetworkQueryUtils.QuerySynchronizeUsage(qsd.ExtendedDateTime) : NASynchronizeUsageType.None;
      OutIsGeoLocalQuery = Convert.ToBoolean(qsd.OutIsGeoLocalQueryFlag);
      OutQueryCalendarDateTime = qsd.OutQueryCalendarDateTime;
      OutTimeStampOfQuery = qsd.OutTimeStampOfQuery;
    }

    internal NetworkQueryResultsTimeStampData(INDXQueryContextInterop ndxqContextInterop)
    {
      // A null interop short-circuits the && and yields None, the same result as a non-temporal
      // query.
      ImpliedSynchronizeUsage = ndxqContextInterop != null && ndxqContextInterop.GetIsTemporalQueryFlag() ? NetworkQueryUtils.QuerySynchronizeUsage(ndxqContextInterop != null ? ndxqContextInterop.GetExtendedDateTime() : DateTime.Today) : NASynchronizeUsageType.None;
      // With no interop the result is treated as geo-local, and both dates fall back to today at
      // midnight.
      OutIsGeoLocalQuery = ndxqContextInterop != null ? ndxqContextInterop.GetOutIsGeoLocalQueryFlag() : true;
      OutQueryCalendarDateTime = ndxqContextInterop != null ? ndxqContextInterop.GetOutQueryCalendarDateTime() : DateTime.Today;
      OutTimeStampOfQuery = ndxqContextInterop != null ? ndxqContextInterop.GetOutTimeStampOfQuery() : DateTime.Today;
    }
    #endregion Internal Constructors

    #region Internal Properties
    /// <summary>
    /// Undefined keeps this placeholder apart from real results, which the constructors set to None
    /// or to a derived usage. FromOADate(0.0) is the OLE Automation base date at midnight.
    /// </summary>
    internal static NetworkQueryResultsTimeStampData DefaultFactory => new NetworkQueryResultsTimeStampData()
    {
      ImpliedSynchronizeUsage = NASynchronizeUsageType.Undefined
    , OutIsGeoLocalQuery = true
    , OutQueryCalendarDateTime = DateTime.FromOADate(0.00)
    , OutTimeStampOfQuery = DateTime.FromOADate(0.00)
    };

    public NASynchronizeUsageType ImpliedSynchronizeUsage { get; private set; }
    public bool OutIsGeoLocalQuery { get; private set; }
    public DateTime OutQueryCalendarDateTime { get; private set; }
    public DateTime OutTimeStampOfQuery { get; private set; }
    #endregion Internal Properties
  }
}
