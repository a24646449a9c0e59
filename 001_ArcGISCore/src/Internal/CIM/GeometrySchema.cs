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
    internal virtual string Xml => _xml;

    public XmlSchema GetSchema()
    {
      return null;
    }

    public virtual void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      _xml = reader.ReadOuterXml();
    }

    public virtual void WriteXml(XmlWriter writer)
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
  /// A geometry of the CIM XML schema that is read into its values and written from them (the
  /// envelope and the point): each value is a child element, the spatial reference last.
  /// </summary>
  public abstract class GeometryWithValues : Geometry
  {
    private static readonly XmlWriterSettings _writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true };

    /// <summary>The spatial reference of the geometry, null where it has none.</summary>
    public SpatialReference SpatialReference { get; set; }

    internal override string Xml
    {
      get
      {
        var sb = new System.Text.StringBuilder();
        using (var writer = XmlWriter.Create(sb, _writerSettings))
          WriteXml(writer);
        return sb.ToString();
      }
    }

    /// <summary>Takes the value of a child element other than the spatial reference.</summary>
    protected abstract void ReadValue(string name, string text);

    /// <summary>Writes the values as child elements.</summary>
    protected abstract void WriteValues(XmlWriter writer);

    public override void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      if (reader.IsEmptyElement)
      {
        reader.Read();
        return;
      }
      reader.ReadStartElement();
      reader.MoveToContent();
      while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
      {
        if (reader.NodeType != XmlNodeType.Element)
          reader.Read();
        else if (reader.LocalName == "SpatialReference")
          SpatialReference = SpatialReference.ReadElement(reader);
        else
          ReadValue(reader.LocalName, reader.ReadElementContentAsString());
        reader.MoveToContent();
      }
      reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
      string typeName = GetType().Name;
      writer.WriteStartElement(typeName);
      writer.WriteAttributeString("xmlns", "xsi", null, ArcGIS.Core.CIM.XmlConstants.Xsi);
      writer.WriteAttributeString("xmlns", "typens", null, ArcGIS.Core.CIM.XmlConstants.TypeNs);
      writer.WriteAttributeString("xsi", "type", ArcGIS.Core.CIM.XmlConstants.Xsi, "typens:" + typeName);
      WriteValues(writer);
      SpatialReference?.WriteElement(writer, "SpatialReference");
      writer.WriteEndElement();
    }

    /// <summary>Writes a value as a child element; NaN, an unset optional value, is left out.</summary>
    protected static void WriteValue(XmlWriter writer, string name, double value)
    {
      if (!double.IsNaN(value))
        writer.WriteElementString(name, XmlConvert.ToString(value));
    }
  }

  /// <summary>
  /// A spatial reference in its CIM XML form (ProjectedCoordinateSystem or
  /// GeographicCoordinateSystem), kept as the element it was read from, its IDs and text read
  /// out of it.
  /// </summary>
  public abstract class SpatialReference : IXmlSerializable
  {
    private string _xml;

    /// <summary>The XML element of the coordinate system.</summary>
    internal string Xml => _xml;

    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>The well-known ID of the coordinate system, 0 where the XML gives none.</summary>
    public int WKID { get; private set; }

    /// <summary>Whether the XML gives a well-known ID.</summary>
    public bool WKIDSpecified { get; private set; }

    /// <summary>The latest well-known ID of the coordinate system.</summary>
    public int LatestWKID { get; private set; }

    /// <summary>The well-known ID of the vertical coordinate system, 0 where the XML gives none.</summary>
    public int VCSWKID { get; private set; }

    /// <summary>Whether the XML gives a vertical coordinate system's well-known ID.</summary>
    public bool VCSWKIDSpecified { get; private set; }

    /// <summary>The latest well-known ID of the vertical coordinate system.</summary>
    public int LatestVCSWKID { get; private set; }

    /// <summary>The well-known text of the coordinate system.</summary>
    public string WKT { get; private set; }

    /// <summary>The tolerance of m values, 0 where the XML gives none.</summary>
    public double MTolerance { get; private set; }

    public void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      _xml = reader.ReadOuterXml();
      foreach (var element in System.Xml.Linq.XElement.Parse(_xml).Elements())
      {
        string text = element.Value;
        switch (element.Name.LocalName)
        {
          case "WKID": WKID = XmlConvert.ToInt32(text); WKIDSpecified = true; break;
          case "LatestWKID": LatestWKID = XmlConvert.ToInt32(text); break;
          case "VCSWKID": VCSWKID = XmlConvert.ToInt32(text); VCSWKIDSpecified = true; break;
          case "LatestVCSWKID": LatestVCSWKID = XmlConvert.ToInt32(text); break;
          case "WKT": WKT = text; break;
          case "MTolerance": MTolerance = XmlConvert.ToDouble(text); break;
        }
      }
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

    /// <summary>
    /// Reads a coordinate system held in an element of another name (a geometry's
    /// SpatialReference): its class comes from the element's xsi:type.
    /// </summary>
    internal static SpatialReference ReadElement(XmlReader reader)
    {
      string type = reader.GetAttribute("type", ArcGIS.Core.CIM.XmlConstants.Xsi) ?? string.Empty;
      type = type.Substring(type.IndexOf(':') + 1);
      SpatialReference coordinateSystem = type == nameof(ProjectedCoordinateSystem) ? new ProjectedCoordinateSystem()
        : type == nameof(GeographicCoordinateSystem) ? new GeographicCoordinateSystem()
        : new UnknownCoordinateSystem();
      coordinateSystem.ReadXml(reader);
      return coordinateSystem;
    }

    /// <summary>
    /// The coordinate system held in an element that XmlSerializer hands over as read (the
    /// abstract class can't be read by it directly); null for no element.
    /// </summary>
    internal static SpatialReference FromElement(XmlElement element)
    {
      if (element == null)
        return null;
      var reader = new XmlNodeReader(element);
      reader.MoveToContent();
      return ReadElement(reader);
    }

    /// <summary>The coordinate system as an element of the given name, for XmlSerializer to write; null for none.</summary>
    internal static XmlElement ToElement(SpatialReference coordinateSystem, string elementName)
    {
      if (coordinateSystem == null)
        return null;
      var sb = new System.Text.StringBuilder();
      using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
        coordinateSystem.WriteElement(writer, elementName);
      var document = new XmlDocument();
      document.LoadXml(sb.ToString());
      return document.DocumentElement;
    }

    /// <summary>Writes the coordinate system as an element of the given name, its class in xsi:type.</summary>
    internal void WriteElement(XmlWriter writer, string elementName)
    {
      writer.WriteStartElement(elementName);
      writer.WriteAttributeString("xsi", "type", ArcGIS.Core.CIM.XmlConstants.Xsi, "typens:" + GetType().Name);
      if (!string.IsNullOrEmpty(_xml))
      {
        using (var reader = XmlReader.Create(new StringReader(_xml)))
        {
          reader.MoveToContent();
          if (!reader.IsEmptyElement)
            writer.WriteRaw(reader.ReadInnerXml());
        }
      }
      writer.WriteEndElement();
    }
  }

  /// <summary>A projected coordinate system in CIM XML form.</summary>
  public sealed class ProjectedCoordinateSystem : SpatialReference
  {
  }

  /// <summary>A geographic coordinate system in CIM XML form.</summary>
  public sealed class GeographicCoordinateSystem : SpatialReference
  {
    /// <summary>
    /// The same coordinate system under the projected form's class: the grid panels hold a
    /// graticule's or a measured grid's system in one variable and read only its XML.
    /// </summary>
    public static implicit operator ProjectedCoordinateSystem(GeographicCoordinateSystem coordinateSystem)
    {
      if (coordinateSystem == null)
        return null;
      var projected = new ProjectedCoordinateSystem();
      if (!string.IsNullOrEmpty(coordinateSystem.Xml))
        using (var reader = XmlReader.Create(new StringReader(coordinateSystem.Xml)))
          projected.ReadXml(reader);
      return projected;
    }
  }

  /// <summary>
  /// An unknown coordinate system in CIM XML form: one with no definition, made in code or read
  /// from an UnknownCoordinateSystem element.
  /// </summary>
  public sealed class UnknownCoordinateSystem : SpatialReference
  {
  }

  /// <summary>Turns geometry library objects into their CIM XML forms and back.</summary>
  public static class CIMGeomertyHelper
  {
    /// <summary>The CIM XML form of a geometry (EnvelopeN, PointN and the others); null for null.</summary>
    public static Geometry ToCIMGeometry(ArcGIS.Core.Geometry.Geometry geometry)
    {
      return geometry?.ToCIMGeometry();
    }

    /// <summary>The geometry that a CIM XML form describes, as the geometry class T.</summary>
    public static T ToCoreGeometry<T>(Geometry cimGeometry) where T : ArcGIS.Core.Geometry.Geometry
    {
      return cimGeometry == null ? null : ArcGIS.Core.Geometry.GeometryBuilder<T>.FromCIMGeometryInternal(cimGeometry) as T;
    }

    /// <summary>The envelope that a CIM XML envelope describes.</summary>
    public static ArcGIS.Core.Geometry.Envelope ConstructCoreEnvelope(EnvelopeN envelope)
    {
      return ToCoreGeometry<ArcGIS.Core.Geometry.Envelope>(envelope);
    }

    /// <summary>
    /// The spatial reference of a CIM coordinate system: the unknown one where it holds no
    /// definition, else the one its XML describes.
    /// </summary>
    public static ArcGIS.Core.Geometry.SpatialReference ToCoreSpatialReference(this SpatialReference coordinateSystem)
    {
      if (coordinateSystem == null)
        return null;
      if (string.IsNullOrEmpty(coordinateSystem.Xml))
        return ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference((int)ArcGIS.Core.Geometry.SpatialReferenceIDs.UnknownCS);
      return ArcGIS.Core.Geometry.SpatialReferenceBuilder.FromXml(coordinateSystem.Xml);
    }

    /// <summary>The CIM form of a spatial reference: projected or geographic, from its XML.</summary>
    public static SpatialReference ToCIMSpatialReference(this ArcGIS.Core.Geometry.SpatialReference spatialReference)
    {
      if (spatialReference == null)
        return null;
      string xml = spatialReference.ToXml();
      if (spatialReference.IsProjected)
        return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ProjectedCoordinateSystem>(xml, false);
      return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<GeographicCoordinateSystem>(xml, false);
    }

    /// <summary>
    /// The CIM form of a unit: a linear, angular or area unit with its well-known ID and text and
    /// standard units per unit, any other kind by its well-known ID; null for null.
    /// </summary>
    public static Unit ToCIMUnit(this ArcGIS.Core.Geometry.Unit unit)
    {
      if (unit == null)
        return null;
      Unit cimUnit = unit is ArcGIS.Core.Geometry.LinearUnit ? new LinearUnit()
        : unit is ArcGIS.Core.Geometry.AngularUnit ? new AngularUnit()
        : unit is ArcGIS.Core.Geometry.AreaUnit ? new AreaUnit() : null;
      if (cimUnit == null)
        return new Unit { WKID = unit.FactoryCode };
      cimUnit.WKID = unit.FactoryCode;
      cimUnit.WKT = unit.Wkt;
      cimUnit.StandardUnitsPerUnit = unit.ConversionFactor;
      return cimUnit;
    }

    /// <summary>
    /// The unit that a CIM unit names: by its well-known ID, else (a linear unit with an ID of 0)
    /// by its well-known text; null for null.
    /// </summary>
    public static ArcGIS.Core.Geometry.Unit ToCoreUnit(this Unit unit)
    {
      if (unit == null)
        return null;
      if (unit.WKID == 0 && unit is LinearUnit linearUnit && !string.IsNullOrEmpty(linearUnit.WKT))
        return ArcGIS.Core.Geometry.LinearUnit.CreateLinearUnit(linearUnit.WKT);
      return ConstructUnit(unit.WKID);
    }

    /// <summary>The unit of a well-known ID (a linear, angular, area or grid unit).</summary>
    public static ArcGIS.Core.Geometry.Unit ConstructUnit(int wkid)
    {
      return ArcGIS.Core.Geometry.Unit.ConstructFromID(wkid);
    }
  }

  /// <summary>An envelope in CIM XML form: its bounds, Z and M ranges where set (not NaN), and spatial reference.</summary>
  public sealed class EnvelopeN : GeometryWithValues
  {
    public double XMin { get; set; }
    public double YMin { get; set; }
    public double XMax { get; set; }
    public double YMax { get; set; }
    public double ZMin { get; set; } = double.NaN;
    public double ZMax { get; set; } = double.NaN;
    public double MMin { get; set; } = double.NaN;
    public double MMax { get; set; } = double.NaN;

    protected override void ReadValue(string name, string text)
    {
      double value = XmlConvert.ToDouble(text);
      switch (name)
      {
        case nameof(XMin): XMin = value; break;
        case nameof(YMin): YMin = value; break;
        case nameof(XMax): XMax = value; break;
        case nameof(YMax): YMax = value; break;
        case nameof(ZMin): ZMin = value; break;
        case nameof(ZMax): ZMax = value; break;
        case nameof(MMin): MMin = value; break;
        case nameof(MMax): MMax = value; break;
      }
    }

    protected override void WriteValues(XmlWriter writer)
    {
      WriteValue(writer, nameof(XMin), XMin);
      WriteValue(writer, nameof(YMin), YMin);
      WriteValue(writer, nameof(XMax), XMax);
      WriteValue(writer, nameof(YMax), YMax);
      WriteValue(writer, nameof(ZMin), ZMin);
      WriteValue(writer, nameof(ZMax), ZMax);
      WriteValue(writer, nameof(MMin), MMin);
      WriteValue(writer, nameof(MMax), MMax);
    }
  }

  /// <summary>A point in CIM XML form, the base that the layout code hands its new element points on as.</summary>
  public abstract class Point : GeometryWithValues
  {
  }

  /// <summary>A point in CIM XML form: X and Y, Z and M where set (not NaN), its ID where it has one, and spatial reference.</summary>
  public sealed class PointN : Point
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; } = double.NaN;
    public double M { get; set; } = double.NaN;
    public int? ID { get; set; }

    protected override void ReadValue(string name, string text)
    {
      switch (name)
      {
        case nameof(X): X = XmlConvert.ToDouble(text); break;
        case nameof(Y): Y = XmlConvert.ToDouble(text); break;
        case nameof(Z): Z = XmlConvert.ToDouble(text); break;
        case nameof(M): M = XmlConvert.ToDouble(text); break;
        case nameof(ID): ID = XmlConvert.ToInt32(text); break;
      }
    }

    protected override void WriteValues(XmlWriter writer)
    {
      WriteValue(writer, nameof(X), X);
      WriteValue(writer, nameof(Y), Y);
      WriteValue(writer, nameof(Z), Z);
      WriteValue(writer, nameof(M), M);
      if (ID.HasValue)
        writer.WriteElementString(nameof(ID), XmlConvert.ToString(ID.Value));
    }
  }

  /// <summary>A polyline in CIM XML form.</summary>
  public sealed class PolylineN : Geometry
  {
  }

  /// <summary>A polygon in CIM XML form.</summary>
  public sealed partial class PolygonN : Geometry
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
