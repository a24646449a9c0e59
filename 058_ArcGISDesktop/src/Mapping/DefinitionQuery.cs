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

    /// <summary>The geometry the rows must meet, or null for none.</summary>
    internal Geometry FilterGeometry { get; private set; }

    /// <summary>Limits the query to the rows that meet the geometry; null removes the limit.</summary>
    public void SetFilterGeometry(Geometry geometry) => FilterGeometry = geometry;
  }
}
