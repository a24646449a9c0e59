using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A geometry in its CIM XML form (EnvelopeN, PointN, PolylineN, PolygonN, MultipointN,
  /// MultiPatchN), as Geometry.ToCIMGeometry makes it and the geometry builders read it back.
  /// It keeps the element it was read from and writes the same element again.
  /// </summary>
  public abstract class Geometry : IXmlSerializable
  {
    private string _xml;

    /// <summary>The XML element of the geometry.</summary>
    internal string Xml => _xml;

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      _xml = reader.ReadOuterXml();
    }

    public void WriteXml(XmlWriter writer)
    {
      if (string.IsNullOrEmpty(_xml))
        return;
      using (var reader = XmlReader.Create(new StringReader(_xml)))
      {
        reader.MoveToContent();
        writer.WriteNode(reader, true);
      }
    }
  }

  /// <summary>
  /// A spatial reference in its CIM XML form (ProjectedCoordinateSystem or
  /// GeographicCoordinateSystem), kept as the element it was read from.
  /// </summary>
  public abstract class CoordinateSystem : IXmlSerializable
  {
    private string _xml;

    /// <summary>The XML element of the coordinate system.</summary>
    internal string Xml => _xml;

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      _xml = reader.ReadOuterXml();
    }

    public void WriteXml(XmlWriter writer)
    {
      if (string.IsNullOrEmpty(_xml))
        return;
      using (var reader = XmlReader.Create(new StringReader(_xml)))
      {
        reader.MoveToContent();
        writer.WriteNode(reader, true);
      }
    }
  }

  /// <summary>A projected coordinate system in CIM XML form.</summary>
  public sealed class ProjectedCoordinateSystem : CoordinateSystem
  {
  }

  /// <summary>A geographic coordinate system in CIM XML form.</summary>
  public sealed class GeographicCoordinateSystem : CoordinateSystem
  {
  }

  /// <summary>
  /// An unknown coordinate system in CIM XML form: one with no definition, made in code or read
  /// from an UnknownCoordinateSystem element.
  /// </summary>
  public sealed class UnknownCoordinateSystem : CoordinateSystem
  {
  }

  /// <summary>Turns geometry library objects into their CIM XML forms and back.</summary>
  public static class CIMGeomertyHelper
  {
    /// <summary>
    /// The spatial reference of a CIM coordinate system: the unknown one where it holds no
    /// definition, else the one its XML describes.
    /// </summary>
    public static ArcGIS.Core.Geometry.SpatialReference ToCoreSpatialReference(CoordinateSystem coordinateSystem)
    {
      if (coordinateSystem == null)
        return null;
      if (string.IsNullOrEmpty(coordinateSystem.Xml))
        return ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference((int)ArcGIS.Core.Geometry.SpatialReferenceIDs.UnknownCS);
      return ArcGIS.Core.Geometry.SpatialReferenceBuilder.FromXml(coordinateSystem.Xml);
    }

    /// <summary>The CIM form of a spatial reference: projected or geographic, from its XML.</summary>
    internal static CoordinateSystem ToCIMSpatialReference(ArcGIS.Core.Geometry.SpatialReference spatialReference)
    {
      if (spatialReference == null)
        return null;
      string xml = spatialReference.ToXml();
      if (spatialReference.IsProjected)
        return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ProjectedCoordinateSystem>(xml, false);
      return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<GeographicCoordinateSystem>(xml, false);
    }
  }

  /// <summary>An envelope in CIM XML form.</summary>
  public sealed class EnvelopeN : Geometry
  {
  }

  /// <summary>A point in CIM XML form.</summary>
  public sealed class PointN : Geometry
  {
  }

  /// <summary>A polyline in CIM XML form.</summary>
  public sealed class PolylineN : Geometry
  {
  }

  /// <summary>A polygon in CIM XML form.</summary>
  public sealed class PolygonN : Geometry
  {
  }

  /// <summary>A multipoint in CIM XML form.</summary>
  public sealed class MultipointN : Geometry
  {
  }

  /// <summary>A multipatch in CIM XML form.</summary>
  public sealed class MultiPatchN : Geometry
  {
  }
}

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIM XML form of a geographic transformation: its well-known ID or text and direction.
  /// </summary>
  public class GeoTransformation : ArcGIS.Core.CIM.CIMObject
  {
    /// <summary>The well-known ID of the transformation; 0 when it is given by its text.</summary>
    public int WKID { get; set; }

    /// <summary>The well-known text of the transformation.</summary>
    public string WKT { get; set; }

    /// <summary>Whether the transformation runs forward.</summary>
    public bool Forward { get; set; } = true;

    protected override bool ReadXmlElement(XmlReader reader)
    {
      switch (reader.Name)
      {
        case "WKID": WKID = reader.ReadElementContentAsInt(); return true;
        case "WKT": WKT = reader.ReadElementContentAsString(); return true;
        case "Forward": Forward = reader.ReadElementContentAsBoolean(); return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      if (WKID > 0)
        writer.WriteElementString("WKID", WKID.ToString(System.Globalization.CultureInfo.InvariantCulture));
      if (!string.IsNullOrEmpty(WKT))
        writer.WriteElementString("WKT", WKT);
      writer.WriteElementString("Forward", Forward ? "true" : "false");
    }

    /// <summary>The transformation of the geometry library that this form describes.</summary>
    internal virtual ArcGIS.Core.Geometry.DatumTransformation ToDatumTransformation()
    {
      return WKID > 0
               ? ArcGIS.Core.Geometry.GeographicTransformation.Create(WKID, Forward)
               : ArcGIS.Core.Geometry.GeographicTransformation.Create(WKT, Forward);
    }
  }

  /// <summary>
  /// The CIM XML form of a composite geographic transformation: its steps in order.
  /// </summary>
  public sealed class CompositeGeoTransformation : GeoTransformation
  {
    /// <summary>The steps of the transformation.</summary>
    public TransformationItem[] Transformations { get; set; }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (reader.Name != "Transformations")
        return base.ReadXmlElement(reader);
      Transformations = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<TransformationItem>(reader);
      return true;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement(writer, "Transformations", Transformations);
    }

    internal override ArcGIS.Core.Geometry.DatumTransformation ToDatumTransformation()
    {
      var steps = new System.Collections.Generic.List<ArcGIS.Core.Geometry.GeographicTransformation>();
      foreach (var item in Transformations ?? new TransformationItem[0])
        steps.Add((ArcGIS.Core.Geometry.GeographicTransformation)item.ToDatumTransformation());
      return ArcGIS.Core.Geometry.CompositeGeographicTransformation.Create(steps);
    }
  }

  /// <summary>
  /// One step of a composite transformation in its CIM XML form.
  /// </summary>
  public sealed class TransformationItem : GeoTransformation
  {
  }
}
