/*
 * Holds a center point, a heading, height, width and depth values and a cull direction, on top of
 * the data of its exploratory-analysis base. It moves them between memory and XML, JSON and a
 * positional binary stream. Each setter stores its value and calls RaisePropertyChanged with the
 * matching XML element name, while the readers assign fields directly. Every reader and writer
 * handles the base first and then these six fields in one fixed order, which the binary pair
 * relies on.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Inherits from CIMExploratoryAnalysisDefinition. Each reader and writer here calls the base
  /// first, so the base's data comes before these six fields in every format.
  /// </summary>
  public class CIMSliceBoxEADefinition : CIMExploratoryAnalysisDefinition
  {
    public CIMSliceBoxEADefinition() { }

    /// <summary>
    /// Type GUID that binary Serialize writes before the data when writeCLSID is true. Binary
    /// Deserialize does not read it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x7B86781D, 0x1025, 0x4548, 0xA7, 0x15, 0x4D, 0x88, 0x3C, 0x8C, 0xF3, 0x15);

    private const string _xml_element_CenterPoint = "CenterPoint";
    private const string _xml_element_Heading = "Heading";
    private const string _xml_element_Height = "Height";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Depth = "Depth";
    private const string _xml_element_CullDirection = "CullDirection";

    private const string _json_property_centerPoint = "centerPoint";
    private const string _json_property_heading = "heading";
    private const string _json_property_height = "height";
    private const string _json_property_width = "width";
    private const string _json_property_depth = "depth";
    private const string _json_property_cullDirection = "cullDirection";

    /// <summary>
    /// Null until assigned or read. Being a geometry object, it goes through geometry or
    /// external-object helpers in each format instead of the plain value ones.
    /// </summary>
    private ArcGIS.Core.Geometry.MapPoint _centerPoint;
    /// <summary>
    /// Zero by default, matching the 0.0 that JSON Serialize passes as its default.
    /// </summary>
    private double _heading;
    /// <summary>
    /// Height, width and depth start at 100.0, the same literal passed as their JSON default, so
    /// the two must change together.
    /// </summary>
    private double _height = 100.0;
    private double _width = 100.0;
    private double _depth = 100.0;
    private CullDirection _cullDirection;

    /// <summary>CenterPoint Property</summary>
    public ArcGIS.Core.Geometry.MapPoint CenterPoint
    {
      get
      {
        return _centerPoint;
      }
      set
      {
        _centerPoint = value;
        RaisePropertyChanged(_xml_element_CenterPoint);
      }
    }

    public double Heading
    {
      get
      {
        return _heading;
      }
      set
      {
        // Stored as given; no range or unit check is made before RaisePropertyChanged.
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }

    public double Height
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    public double Depth
    {
      get
      {
        return _depth;
      }
      set
      {
        _depth = value;
        RaisePropertyChanged(_xml_element_Depth);
      }
    }

    public CullDirection CullDirection
    {
      get
      {
        return _cullDirection;
      }
      set
      {
        _cullDirection = value;
        RaisePropertyChanged(_xml_element_CullDirection);
      }
    }

    #region Xml

    /// <summary>
    /// The base consumes its own elements first. The six names below are read and return true, and
    /// any other name returns false so the caller can deal with it. Fields are set directly, so no
    /// notifications fire.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_CenterPoint)
      {
        _centerPoint = reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Depth)
      {
        _depth = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_CullDirection)
      {
        // Read with ReadBasicElement like the scalar fields. If no such element appears, the field
        // keeps the enum's zero value.
        _cullDirection = reader.ReadBasicElement<CullDirection>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Base elements first, then the center point through the geometry writer and the five other
      // fields in declaration order.
      writer.WriteGeometryElement(_xml_element_CenterPoint, _centerPoint);
      writer.WriteElement(_xml_element_Heading, _heading);
      writer.WriteElement(_xml_element_Height, _height);
      writer.WriteElement(_xml_element_Width, _width);
      writer.WriteElement(_xml_element_Depth, _depth);
      writer.WriteElement(_xml_element_CullDirection, _cullDirection);
    }

    #endregion // Xml

    #region Json
    /// <summary>
    /// Base first. heading passes 0.0 and the three extents 100.0, each field's starting value.
    /// cullDirection is assigned as its enum name via ToString with no default, and centerPoint is
    /// added as an external object.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddExternalObjectProperty(_json_property_centerPoint, _centerPoint, settings);
      jObject.AddValueProperty(_json_property_heading, _heading, 0.0, settings);
      jObject.AddValueProperty(_json_property_height, _height, 100.0, settings);
      jObject.AddValueProperty(_json_property_width, _width, 100.0, settings);
      jObject.AddValueProperty(_json_property_depth, _depth, 100.0, settings);
      jObject[_json_property_cullDirection] = _cullDirection.ToString();
    }

    /// <summary>
    /// Mirrors JSON Serialize name for name. Each field is passed by ref so the helpers decide
    /// whether to replace it, and cullDirection is parsed from its enum name.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_centerPoint, ref _centerPoint);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_height, ref _height);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetSimpleMember(_json_property_depth, ref _depth);
      jObject.TrySetEnumMember(_json_property_cullDirection, ref _cullDirection);
    }

    public static CIMSliceBoxEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSliceBoxEADefinition>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMSliceBoxEADefinition Clone()
    {
      return this.Clone<CIMSliceBoxEADefinition>();
    }
    #endregion // Json

    #region Binary

    /// <summary>
    /// Positional read mirroring Serialize: the base, then the center point geometry via
    /// BinaryUtil, then four 8-byte doubles (heading, height, width, depth: 32 bytes in that
    /// order), then a 4-byte Int32 for the cull direction. Swapping height and width here would
    /// silently exchange their values, since both are doubles.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadGeometry(ref _centerPoint, reader);
      _heading = reader.ReadDouble();
      _height = reader.ReadDouble();
      _width = reader.ReadDouble();
      _depth = reader.ReadDouble();
      _cullDirection = (CullDirection)reader.ReadInt32();
    }

    /// <summary>
    /// The GUID comes first only when writeCLSID is true. The base is then called with false, then
    /// the fields are written in the order Deserialize reads them.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      BinaryUtil.WriteGeometry(_centerPoint, writer);
      writer.Write(_heading);
      writer.Write(_height);
      writer.Write(_width);
      writer.Write(_depth);
      // Convert.ToInt32 gives the enum's underlying integer, which Deserialize casts back from
      // ReadInt32.
      writer.Write(Convert.ToInt32(_cullDirection));
    }

    #endregion // Binary
  }
}
