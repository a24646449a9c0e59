namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a feature class: a table with a shape field.
  /// </summary>
  public class DEFeatureClass : DETable
  {
    /// <summary>The geometry type of the shapes.</summary>
    public ArcGIS.Core.CIM.mitaDorType ShapeType { get; set; }
  }
}
