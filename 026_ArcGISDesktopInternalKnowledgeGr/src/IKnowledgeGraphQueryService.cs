using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Service to submit queries to a Knowledge Graph
  /// </summary>
  [ComImport,
   Guid("7617E200-34C6-4452-9B75-F23F448EAB8A"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKnowledgeGraphQueryService
  {
    /// <summary>
    /// QueryParams is passed by reference in and out, so the native side can write values back into
    /// the caller's struct.
    /// </summary>
    void SendQuery([In, Out] ref QueryParams qp);

    /// <summary>
    /// id is the query identifier, the same value the callback methods receive as queryID.
    /// </summary>
    void CancelQuery(int id);

    /// <summary>
    /// The result is marshaled as a one-byte bool. It tells whether queryText returns a single
    /// column of named objects.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool QueryHasOneColumnOfNamedObjects(string queryText);

    /// <summary>
    /// Rewrites the expression under newVariableName; syntaxError is returned through an out
    /// parameter instead of a thrown exception.
    /// </summary>
    void ReplacePropertyFilterPlaceholderVariable(string openCypherExpression, string newVariableName, out string newOpenCypherExpression, out string syntaxError);

    /// <summary>
    /// Reports the placeholder variable used in a property-filter predicate, with any parse problem
    /// returned in syntaxError.
    /// </summary>
    void FindPropertyFilterPlaceholderVariable(string propertyFilterPredicate, out string placeholderVariableName, out string syntaxError);

    /// <summary>
    /// After the call to <cref>IKKnowledgeGraph::SetQueryCallback()</cref>, invokes the IKGQueryResults.OnQueryCallback().
    /// </summary>
    /// <param name="qp"></param>
    /// <param name="repoID">KG server repo</param>
    /// <param name="kgLayerURI">KG server</param>
    void SendQueryForAllNamedObjects_FromKnowledgeLayer(
        [In, Out] ref QueryParams qp,
        int repoID,
        string kgLayerURI);

    /// <summary>
    /// After the call to <cref>IKKnowledgeGraph::SetQueryCallback()</cref>, invokes the IKGQueryResults.OnQueryCallback().
    /// </summary>
    void SendSearch([In, Out] ref SearchParams sp);

    /// <summary>
    /// After the call to <cref>IKKnowledgeGraph::SetQueryCallback()</cref>, invokes the IKGQueryResults.OnQueryCallback().
    /// Sends a query for entities related to a document to an IKGSearch.
    /// </summary>
    void SendSearchContext([In, Out] ref SearchParams sp);
  }
}
