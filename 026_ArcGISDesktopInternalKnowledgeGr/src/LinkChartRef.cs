using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A link chart as the link chart service takes and hands it back: its project and map, its name,
  /// its knowledge graph and service, its layout, root nodes, collapse flag, the serialized centrality
  /// and nonspatial display settings, and the centrality settings the service reports.
  /// </summary>
  public struct LinkChartRef
  {
    public int projectID;
    public string mapPath;
    public string linkChartName;
    public string kgURI;
    public string kgServiceURI;
    public string activeLayout;
    public string layoutParameters;
    public long[] rootOIDs;
    public bool collapseRelationships;
    public bool centralitytIsUpToDate;
    public ICIMPayload payload_CentralityConfiguration;
    public ICIMPayload payload_NonspatialDataDisplay;
    public CentralityWithDocuments centralityWithDocuments;
    public CentralityScores centralityNormalization;
    public RelationshipInterpretationType centralityRelationshipsInterpretation;
    public double centralityMultiEdgeFactor;
  }

  /// <summary>
  /// How centrality reads relationships; with None the in- and out-degree measures are unavailable.
  /// The files name no other member.
  /// </summary>
  public enum RelationshipInterpretationType
  {
    None
  }
}
