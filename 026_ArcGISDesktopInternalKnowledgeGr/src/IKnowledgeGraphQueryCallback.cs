using esriDataSourcesGDB;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The KG's query callback, exported so it can be set on the client (Pro) side.
  /// </summary>
  [ComImport,
   Guid("3CB46950-59F7-4208-9245-AA12EE264EE1"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKnowledgeGraphQueryCallback
  {
    /// <summary>
    /// Called once per result row. queryID ties each row to the query that produced it, so several
    /// queries can share one callback.
    /// </summary>
    void OnQueryCallback(int queryID, IGraphRow graphRow);

    /// <summary>
    /// Called when a query ends; wasCancelled separates a cancel from a normal finish.
    /// </summary>
    void OnQueryDone(int queryID, bool wasCancelled);

    /// <summary>
    /// Reports the result column names for the query identified by queryID.
    /// </summary>
    void OnQueryResultsColumns(int queryID, string[] colNames);

    /// <summary>
    /// Reports a failure with a native error code and message for the query identified by queryID.
    /// </summary>
    void OnQueryError(int queryID, long errorCode, string errorMessage);
  }
}
