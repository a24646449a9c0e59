using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>The geometry definition of a geometry field in the CIM schema's form.</summary>
  public class GeometryDef
  {
    /// <summary>The type of the field's geometries.</summary>
    public ArcGIS.Core.CIM.mitaDorType GeometryType { get; set; }

    /// <summary>Whether the geometries have M values.</summary>
    public bool HasM { get; set; }

    /// <summary>Whether the geometries have Z values.</summary>
    public bool HasZ { get; set; }

    /// <summary>The spatial reference of the geometries.</summary>
    [XmlIgnore]
    public SpatialReference SpatialReference { get; set; }

    /// <summary>The spatial reference's element as a document holds it, its class in xsi:type.</summary>
    [XmlAnyElement(nameof(SpatialReference))]
    public XmlElement SpatialReferenceElement
    {
      get => SpatialReference.ToElement(SpatialReference, nameof(SpatialReference));
      set => SpatialReference = SpatialReference.FromElement(value);
    }
  }
}
