using System.Text;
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

    /// <summary>
    /// The spatial reference's element as the document holds it: the coordinate system's class
    /// stands in its xsi:type, which the abstract SpatialReference can't be read from directly.
    /// </summary>
    [XmlAnyElement("SpatialReference")]
    public XmlElement SpatialReferenceElement
    {
      get
      {
        if (SpatialReference == null)
          return null;
        var sb = new StringBuilder();
        using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
          SpatialReference.WriteElement(writer, nameof(SpatialReference));
        var document = new XmlDocument();
        document.LoadXml(sb.ToString());
        return document.DocumentElement;
      }
      set
      {
        if (value == null)
        {
          SpatialReference = null;
          return;
        }
        var reader = new XmlNodeReader(value);
        reader.MoveToContent();
        SpatialReference = SpatialReference.ReadElement(reader);
      }
    }
  }
}
