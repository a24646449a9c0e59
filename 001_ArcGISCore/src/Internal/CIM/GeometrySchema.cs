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
