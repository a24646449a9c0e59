using esriDataSourcesGDB;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A graph query handed to the query service: its text, bind parameters, provenance behaviour,
  /// the data connection and the callback that receives the rows under the query's ID.
  /// </summary>
  internal struct QueryParams
  {
    public int queryID;
    public string queryStr;
    public string DataConnectionXML;
    public string[] bindParamNames;
    public object[] bindParams;
    public esriProvenanceBehavior provenanceBehavior;
    public bool recyclingCursor;
    public IKnowledgeGraphQueryCallback callback;
  }

  /// <summary>
  /// A full-text search handed to the query service: the text, what it searches, paging, the
  /// types and global IDs it is limited to, the data connection and the callback.
  /// </summary>
  internal struct SearchParams
  {
    public int queryID;
    public string searchStr;
    public esriGraphSearchTarget searchTarget;
    public int limit;
    public int skip;
    public string[] namedTypes;
    public string[] globalIDs;
    public bool recyclingCursor;
    public string DataConnectionXML;
    public IKnowledgeGraphQueryCallback callback;
  }
}
