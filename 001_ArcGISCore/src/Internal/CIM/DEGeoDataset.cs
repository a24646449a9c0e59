using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a dataset with a spatial reference.
  /// </summary>
  public abstract class DEGeoDataset : DEDataset
  {
    /// <summary>The spatial reference of the dataset.</summary>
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
