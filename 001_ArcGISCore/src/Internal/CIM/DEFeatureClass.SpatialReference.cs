using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  public partial class DEFeatureClass
  {
    /// <summary>The spatial reference of the shapes (its m tolerance gives the measures' tolerance).</summary>
    [XmlIgnore]
    public SpatialReference SpatialReference { get; set; }

    /// <summary>The spatial reference's element as the document holds it, its class in xsi:type.</summary>
    [XmlAnyElement(nameof(SpatialReference))]
    public XmlElement SpatialReferenceElement
    {
      get => SpatialReference.ToElement(SpatialReference, nameof(SpatialReference));
      set => SpatialReference = SpatialReference.FromElement(value);
    }
  }
}
