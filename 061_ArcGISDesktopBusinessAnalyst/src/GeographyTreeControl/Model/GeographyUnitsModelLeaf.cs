using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model
{
  /// <summary>
  /// A unit of the last level, or a search result: it has no children.
  /// </summary>
  public class GeographyUnitsModelLeaf : GeographyUnitsModelBase
  {
    public GeographyUnitsModelLeaf(GeographyUnit geographyUnit) : base(geographyUnit.id, geographyUnit.name) { }
  }
}
