using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A named filter on a layer or table: the rows its where clause selects, optionally limited
  /// to those that meet a filter geometry.
  /// </summary>
  public class DefinitionQuery
  {
    public DefinitionQuery() { }

    public DefinitionQuery(string name, string whereClause)
    {
      Name = name;
      WhereClause = whereClause;
    }

    /// <summary>The query's name, unique among a layer's queries.</summary>
    public string Name { get; set; }

    /// <summary>The SQL where clause that selects the rows.</summary>
    public string WhereClause { get; set; }

    /// <summary>The URI of the filter geometry as the map keeps it; null for none.</summary>
    public string GeometryUri { get; set; }

    /// <summary>The spatial reference of the filter geometry.</summary>
    public SpatialReference SpatialReference { get; set; }

    /// <summary>The geometry the rows must meet, or null for none.</summary>
    internal Geometry FilterGeometry { get; private set; }

    /// <summary>Limits the query to the rows that meet the geometry; null removes the limit.</summary>
    public void SetFilterGeometry(Geometry geometry) => FilterGeometry = geometry;

    /// <summary>The query that a definition filter holds (its name, where clause and filter geometry's URI and spatial reference); null for null.</summary>
    public static DefinitionQuery FromCIMDefinitionFilter(CIMDefinitionFilter filter) =>
      filter == null ? null : new DefinitionQuery(filter.Name, filter.DefinitionExpression) { GeometryUri = filter.GeometryURI, SpatialReference = filter.SpatialReference };

    /// <summary>The query as a definition filter.</summary>
    public CIMDefinitionFilter ToCIMDefinitionFilter() =>
      new CIMDefinitionFilter { Name = Name, DefinitionExpression = WhereClause, GeometryURI = GeometryUri, SpatialReference = SpatialReference };
  }
}
