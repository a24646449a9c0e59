using System.ComponentModel;
using System.Threading;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Settings for one openCypher query. Each instance gets a process-wide ID number.
  /// </summary>
  public class KnowledgeGraphQueryFilter
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static int _qid = 0; // static meaning per-process
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _local_qid = 0;

    /// <summary>
    /// Default query string. This string essentially returns everything.
    /// This query may take a long time to run, so the query in code deliberately limits the results.
    /// </summary>
    public static readonly string DefaultQueryText = "MATCH (n) RETURN n LIMIT 1000";
    private string _queryText = string.Empty;
    private SpatialReference _spatialReference;
    private KnowledgeGraphObjectValue _bindParams = new KnowledgeGraphObjectValue();

    /// <summary>
    /// Constructor. ID value will be set here
    /// </summary>
    public KnowledgeGraphQueryFilter()
    {
      // Interlocked keeps the IDs distinct when filters are made on several threads at once. For
      // example, the first three filters get 1, 2 and 3.
      _local_qid = Interlocked.Increment(ref _qid); // static interlocked to change value and get atomically without other threads getting in there
    }

    /// <summary>
    /// Returns the (process) unique ID for this Filter object
    /// </summary>
    public int ID
    {
      get { return _local_qid; }
    }

    /// <summary>
    /// This query string can be a complex multiline query using the openCypher query language.
    /// For more information on openCypher see <see href="https://opencypher.org/resources/">Cypher Resource Center</see>
    /// </summary>
    public string QueryText
    {
      get { return _queryText; }
      set
      {
        // A null value is stored as an empty string, and the text is trimmed, so this getter never
        // returns null.
        _queryText = value?.Trim() ?? string.Empty;
      }
    }

    /// <summary>
    /// The spatial reference to use for the query results if the query results include geometry.
    /// </summary>
    /// <remarks>If this spatial reference is nullptr, the query results will be the the same as the source data.</remarks>
    public SpatialReference OutputSpatialReference
    {
      get { return _spatialReference; }
      set { _spatialReference = value; }
    }

    /// <summary>
    /// Controls how provenance (the set of ingest events that lead to the creation of Knowledge Graph objects) is populated in the query result
    /// </summary>
    public KnowledgeGraphProvenanceBehavior ProvenanceBehavior { get; set; }

    /// <summary>
    /// Values for the parameters in QueryText, if any.
    /// </summary>
    public KnowledgeGraphObjectValue BindParameters
    {
      // There is no setter. Callers fill the object returned here, which is created together with
      // the filter.
      get { return _bindParams; }
    }

    /// <summary>
    /// Provides a valid instance of a KnowledgeGraphQueryFilter to use when running queries.
    /// </summary>
    public static KnowledgeGraphQueryFilter Default
    {
      get
      {
        // Returns a new instance on every call, so changing it does not change later defaults, and
        // each one gets its own ID.
        return new KnowledgeGraphQueryFilter
        {
          QueryText = DefaultQueryText
        };
      }
    }
  }
}
