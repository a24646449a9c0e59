/*
 * Adds the map's geographic transformation to the datum transform's XML form. Reading takes the
 * GeoTransformation element before the base class sees it, and writing turns a single or composite
 * transformation into the matching CIM object.
 */
using System.Linq;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public partial class CIMDatumTransform
  {
    private const string _xml_element_GeoTransformation = "GeoTransformation";

    /// <summary>The geographic transformation (a single or a composite one) the map uses.</summary>
    public DatumTransformation GeoTransformation { get; set; }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // This class's own name is tested before the base's. Every other name falls through to the
      // base.
      if (reader.Name == _xml_element_GeoTransformation)
      {
        GeoTransformation = reader.ReadGeometryElement<DatumTransformation>();
        return true;
      }
      return base.ReadXmlElement(reader);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Written in the CIM form the reader above reads back (GeoTransformation or CompositeGeoTransformation).
      GeoTransformation form = GeoTransformation switch
      {
        GeographicTransformation step => new GeoTransformation { WKID = step.Wkid > 0 ? step.Wkid : 0, WKT = step.Wkt, Forward = step.IsForward },
        CompositeGeographicTransformation composite => new CompositeGeoTransformation
        {
          Transformations = composite.Transformations.Select(step => new TransformationItem { WKID = step.Wkid > 0 ? step.Wkid : 0, WKT = step.Wkt, Forward = step.IsForward }).ToArray()
        },
        _ => null
      };
      // Any non-positive Wkid is written as 0 and the WKT is kept beside it: for example, -1
      // becomes 0 and 15 stays 15. A transformation of any other type, or none at all, passes a
      // null form to the writer.
      writer.WriteCIMElement(_xml_element_GeoTransformation, form);
    }
  }
}
