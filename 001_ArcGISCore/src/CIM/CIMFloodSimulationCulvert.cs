/*
 * Holds the settings of a flood-simulation culvert and converts them to and from XML, JSON and a
 * binary stream. The settings are a polyline path, a height and width with a linear unit, a
 * profile type, a material roughness and an open-top flag. Each reader and writer calls the base
 * class first, then handles this class's seven values. Each property setter stores its value and
 * raises a change notice named after the property. The binary reader must take the fields in
 * exactly the order the binary writer puts them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text.Json.Serialization;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  [CLSID("1153A7B5-93FD-45AA-A8E7-AC7B46FDC6CB")]
  public class CIMFloodSimulationCulvert : CIMFloodSimulationObject
  {
    #region Constructor
    public CIMFloodSimulationCulvert()
    {
    }
    #endregion Constructor

    #region Private fields
    /// <summary>
    /// These XML element names are also the names passed to RaisePropertyChanged, so renaming a
    /// constant changes both the XML tag and the change notice.
    /// </summary>
    private const string _xml_element_Path = "Path";
    private const string _xml_element_Height = "Height";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Unit = "Unit";
    private const string _xml_element_ProfileType = "ProfileType";
    private const string _xml_element_MaterialRoughness = "MaterialRoughness";
    private const string _xml_element_OpenTop = "OpenTop";
    private Polyline _path;
    private double _height;
    private double _width;
    private LinearUnit _unit;
    /// <summary>
    /// The XML reader assigns a field only when its element is present, so these initializers are
    /// what a culvert keeps when an element is absent.
    /// </summary>
    private FloodSimulationCulvertProfileType _profileType = FloodSimulationCulvertProfileType.Rectangular;
    /// <summary>
    /// NaN marks the roughness as not set, and the JSON writer passes NaN as the default for this
    /// value, matching this initializer.
    /// </summary>
    private double _materialRoughness = Double.NaN;
    private bool _openTop = false;

    #endregion Private fields

    #region Public properties
    public Polyline Path
    {
      get { return _path; }
      // No setter compares the new value with the old one, so assigning an unchanged value still
      // raises a change notice.
      set
      {
        _path = value;
        RaisePropertyChanged(_xml_element_Path);
      }
    }
    public double Height
    {
      get { return _height; }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }
    public double Width
    {
      get { return _width; }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }
    public LinearUnit Unit
    {
      get { return _unit; }
      set
      {
        _unit = value;
        RaisePropertyChanged(_xml_element_Unit);
      }
    }
    public FloodSimulationCulvertProfileType ProfileType
    {
      get { return _profileType; }
      set
      {
        _profileType = value;
        RaisePropertyChanged(_xml_element_ProfileType);
      }
    }
    public double MaterialRoughness
    {
      get { return _materialRoughness; }
      set
      {
        _materialRoughness = value;
        RaisePropertyChanged(_xml_element_MaterialRoughness);
      }
    }
    public bool OpenTop
    {
      get { return _openTop; }
      set
      {
        _openTop = value;
        RaisePropertyChanged(_xml_element_OpenTop);
      }
    }
    #endregion Public properties

    #region CIMXmlDeserializable
    /// <summary>
    /// Parses specific XML element
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element; true means the element was consumed,
      // false leaves it to the caller. Element names are matched by exact, case-sensitive string
      // equality.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Path)
      {
        // Path and Unit go through the geometry reader, while the numbers, enum and flag use the
        // basic element reader.
        _path = reader.ReadGeometryElement<Polyline>();
        return true;
      }
      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Unit)
      {
        _unit = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_ProfileType)
      {
        _profileType = reader.ReadBasicElement<FloodSimulationCulvertProfileType>();
        return true;
      }
      if (reader.Name == _xml_element_MaterialRoughness)
      {
        _materialRoughness = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_OpenTop)
      {
        _openTop = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }
    #endregion CIMXmlDeserializable

    #region CIMXmlSerializable

    /// <summary>
    /// Write CIM element(s) to XML.
    /// This method invokes the base class to write any properties implemented by base classes
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then this class's seven elements in a fixed order.
      base.WriteXmlElements(writer);
      writer.WriteGeometryElement(_xml_element_Path, _path, false);
      writer.WriteElement(_xml_element_Height, _height, false);
      writer.WriteElement(_xml_element_Width, _width, false);
      writer.WriteGeometryElement(_xml_element_Unit, _unit, false);
      writer.WriteElement(_xml_element_ProfileType, _profileType, false);
      writer.WriteElement(_xml_element_MaterialRoughness, _materialRoughness, false);
      writer.WriteElement(_xml_element_OpenTop, _openTop, false);
    }
    #endregion CIMXmlSerializable

    #region JSON support

    // JSON uses camelCase naming (production names) and omits default values.

    private const string _json_property_path = "path";
    private const string _json_property_height = "height";
    private const string _json_property_width = "width";
    private const string _json_property_unit = "unit";
    private const string _json_property_profileType = "profileType";
    private const string _json_property_materialRoughness = "materialRoughness";
    private const string _json_property_openTop = "openTop";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddExternalObjectProperty(_json_property_path, _path, settings);
      jObject.AddValueProperty(_json_property_height, _height, 0, settings);
      jObject.AddValueProperty(_json_property_width, _width, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_unit, _unit, settings);
      // Unlike the other values, the profile type is assigned directly as its enum name, so it
      // appears in the JSON even when it is Rectangular.
      jObject[_json_property_profileType] = _profileType.ToString();
      jObject.AddValueProperty(_json_property_materialRoughness, _materialRoughness, double.NaN, settings);
      jObject.AddValueProperty(_json_property_openTop, _openTop, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Members are read only after the base class has filled its own.
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_path, ref _path);
      jObject.TrySetSimpleMember(_json_property_height, ref _height);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetExternalObjectMember(_json_property_unit, ref _unit);
      jObject.TrySetEnumMember(_json_property_profileType, ref _profileType);
      jObject.TrySetSimpleMember(_json_property_materialRoughness, ref _materialRoughness);
      jObject.TrySetSimpleMember(_json_property_openTop, ref _openTop);
    }

    public static CIMFloodSimulationCulvert FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMFloodSimulationCulvert>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    public CIMFloodSimulationCulvert Clone() => this.Clone<CIMFloodSimulationCulvert>();
    #endregion JSON support

    #region Binary support

    /// <summary>
    /// Fields are read in the same order Serialize writes them: path, height, width, unit, profile
    /// type as a 32-bit integer, roughness, then the open-top flag. Changing the order on one side
    /// only misaligns every later value. Nothing here reads the GUID that Serialize may write, so
    /// the stream must already be past it.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadGeometry(ref _path, reader);
      _height = reader.ReadDouble();
      _width = reader.ReadDouble();
      BinaryUtil.ReadUnit(ref _unit, reader);
      _profileType = (FloodSimulationCulvertProfileType)reader.ReadInt32();
      _materialRoughness = reader.ReadDouble();
      _openTop = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only at the outermost level, and base.Serialize receives false so the
      // base class writes its fields without a GUID in front.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteGeometry(_path, writer);
      writer.Write(_height);
      writer.Write(_width);
      BinaryUtil.WriteUnit(_unit, writer);
      // Convert.ToInt32 stores the enum's numeric value as four bytes, which pairs with ReadInt32
      // in Deserialize.
      writer.Write(Convert.ToInt32(_profileType));
      writer.Write(_materialRoughness);
      BinaryUtil.WriteVariantBool(_openTop, writer);
    }
    #endregion Binary support

    #region Runtime types only
    /// <summary>
    /// Holds the same GUID as the CLSID attribute on the class, and Serialize writes this value
    /// ahead of the binary fields.
    /// </summary>
    internal static System.Guid CLSID { get; } = new Guid("1153A7B5-93FD-45AA-A8E7-AC7B46FDC6CB");
    #endregion Runtime types only
  }
}
