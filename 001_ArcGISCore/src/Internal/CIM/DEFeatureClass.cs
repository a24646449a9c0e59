namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a feature class: a table with a shape field.
  /// </summary>
  public partial class DEFeatureClass : DETable
  {
    /// <summary>The geometry type of the shapes.</summary>
    public ArcGIS.Core.CIM.mitaDorType ShapeType { get; set; }

    /// <summary>The shape field.</summary>
    public string ShapeFieldName { get; set; }

    /// <summary>The field the engine keeps the polygons' areas in, empty where there is none.</summary>
    public string AreaFieldName { get; set; }

    /// <summary>The field the engine keeps the shapes' lengths in, empty where there is none.</summary>
    public string LengthFieldName { get; set; }

    /// <summary>Whether the shapes have m values and z values.</summary>
    public bool HasM { get; set; }
    public bool HasZ { get; set; }
  }
}
