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

  /// <summary>Turns geometry library objects into their CIM XML forms.</summary>
  internal static class CIMGeomertyHelper
  {
    /// <summary>The CIM form of a spatial reference: projected or geographic, from its XML.</summary>
    internal static CoordinateSystem ToCIMSpatialReference(ArcGIS.Core.Geometry.SpatialReference spatialReference)
    {
      if (spatialReference == null)
        return null;
      string xml = spatialReference.ToXml();
      if (spatialReference.IsProjected)
        return ArcGIS.Core.CIM.XmlUtil.DeserializeXML<ProjectedCoordinateSystem>(xml, false);
      return ArcGIS.Core.CIM.XmlUtil.DeserializeXML<GeographicCoordinateSystem>(xml, false);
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
