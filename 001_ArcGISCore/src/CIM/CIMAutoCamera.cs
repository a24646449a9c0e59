/*
 * Holds the settings of an automatically placed view camera (camera, camera type, extent,
 * intersect layer path, map frame link name, margin with its type and units, source and a rotation
 * sync flag) and moves them through three formats: XML, JSON and a binary stream. Each format has
 * a read and a write method that handle the same ten values, and each calls the base class first
 * so that inherited data comes before this class's data. Reads and writes must stay in step: the
 * binary pair depends on field order, the XML and JSON pairs on the element and property names.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMAutoCamera : CIMObject
  {
    public CIMAutoCamera() { }

    private const string _xml_element_Camera = "Camera";
    private const string _xml_element_AutoCameraType = "AutoCameraType";
    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_IntersectLayerPath = "IntersectLayerPath";
    private const string _xml_element_MapFrameLinkName = "MapFrameLinkName";
    private const string _xml_element_Margin = "Margin";
    private const string _xml_element_MarginType = "MarginType";
    private const string _xml_element_MarginUnits = "MarginUnits";
    private const string _xml_element_Source = "Source";
    private const string _xml_element_SyncRotation = "SyncRotation";
    /// <summary>
    /// Starts as Extent, so an instance that is never assigned or read reports the Extent type; the
    /// other enum fields start at their zero value.
    /// </summary>
    private AutoCameraType _autoCameraType = AutoCameraType.Extent;
    private Geometry.Envelope _extent;
    private string _intersectLayerPath;
    private string _mapFrameLinkName;
    private double _margin;
    private UnitType _marginType;
    private Geometry.Unit _marginUnits;
    private AutoCameraSource _source;
    private bool _syncRotation;
    private CIMViewCamera _camera;

    /// <summary>
    /// Written in front of the binary record by Serialize when writeCLSID is true, so a reader can
    /// tell which CIM type follows.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0xc245432a, 0x0831, 0x4848, 0xb5, 0xc0, 0xf7, 0x76, 0xf9, 0x9d, 0x5e, 0xd5);

    /// <summary>
    /// Every setter stores the value and then raises a change notification whose name is the
    /// matching XML element constant, and these constants equal the property names; the read
    /// methods assign the fields directly, so loading raises no notifications.
    /// </summary>
    public CIMViewCamera Camera { get { return _camera; } set { _camera = value; RaisePropertyChanged(_xml_element_Camera); } }
    public AutoCameraType AutoCameraType { get { return _autoCameraType; } set { _autoCameraType = value; RaisePropertyChanged(_xml_element_AutoCameraType); } }
    public Geometry.Envelope Extent { get { return _extent; } set { _extent = value; RaisePropertyChanged(_xml_element_Extent); } }
    public string IntersectLayerPath { get { return _intersectLayerPath; } set { _intersectLayerPath = value; RaisePropertyChanged(_xml_element_IntersectLayerPath); } }
    public string MapFrameLinkName { get { return _mapFrameLinkName; } set { _mapFrameLinkName = value; RaisePropertyChanged(_xml_element_MapFrameLinkName); } }
    public double Margin { get { return _margin; } set { _margin = value; RaisePropertyChanged(_xml_element_Margin); } }
    public UnitType MarginType { get { return _marginType; } set { _marginType = value; RaisePropertyChanged(_xml_element_MarginType); } }
    public Geometry.Unit MarginUnits { get { return _marginUnits; } set { _marginUnits = value; RaisePropertyChanged(_xml_element_MarginUnits); } }
    public AutoCameraSource Source { get { return _source; } set { _source = value; RaisePropertyChanged(_xml_element_Source); } }
    public bool SyncRotation { get { return _syncRotation; } set { _syncRotation = value; RaisePropertyChanged(_xml_element_SyncRotation); } }

    /// <summary>
    /// Called once per element; returns true when the element was consumed here or by the base
    /// class and false when neither recognised it.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class is asked first, so an element name it owns is never taken by the branches
      // below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Camera)
      {
        _camera = reader.ReadCIMElement<CIMViewCamera>();
        return true;
      }
      else if (reader.Name == _xml_element_AutoCameraType)
      {
        _autoCameraType = reader.ReadBasicElement<AutoCameraType>();
        return true;
      }
      else if (reader.Name == _xml_element_Extent)
      {
        _extent = reader.ReadGeometryElement<Geometry.Envelope>();
        return true;
      }
      else if (reader.Name == _xml_element_IntersectLayerPath)
      {
        _intersectLayerPath = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_MapFrameLinkName)
      {
        _mapFrameLinkName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_MarginType)
      {
        _marginType = reader.ReadBasicElement<UnitType>();
        return true;
      }
      else if (reader.Name == _xml_element_MarginUnits)
      {
        // Margin units use the geometry reader, like Extent, rather than the basic value reader.
        _marginUnits = reader.ReadGeometryElement<Geometry.Unit>();
        return true;
      }
      else if (reader.Name == _xml_element_Source)
      {
        _source = reader.ReadBasicElement<AutoCameraSource>();
        return true;
      }
      else if (reader.Name == _xml_element_SyncRotation)
      {
        _syncRotation = reader.ReadBasicElement<bool>();
        return true;
      }
      else
        return false;
    }
    /// <summary>
    /// Writes the inherited elements first and then all ten of this class's elements in a fixed
    /// order, Camera first, which differs from the field declaration order.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMViewCamera>(_xml_element_Camera, _camera);
      writer.WriteElement<AutoCameraType>(_xml_element_AutoCameraType, _autoCameraType);
      // Extent and MarginUnits go through the geometry writer instead of the generic WriteElement.
      writer.WriteGeometryElement<Geometry.Envelope>(_xml_element_Extent, _extent);
      writer.WriteElement<string>(_xml_element_IntersectLayerPath, _intersectLayerPath);
      writer.WriteElement<string>(_xml_element_MapFrameLinkName, _mapFrameLinkName);
      writer.WriteElement<double>(_xml_element_Margin, _margin);
      writer.WriteElement<UnitType>(_xml_element_MarginType, _marginType);
      writer.WriteGeometryElement<Geometry.Unit>(_xml_element_MarginUnits, _marginUnits);
      writer.WriteElement<AutoCameraSource>(_xml_element_Source, _source);
      writer.WriteElement<bool>(_xml_element_SyncRotation, _syncRotation);
    }

    /// <summary>
    /// JSON property names are the camel-case forms of the XML element names and must match between
    /// Serialize and Deserialize.
    /// </summary>
    private const string _json_property_camera = "camera";
    private const string _json_property_autoCameraType = "autoCameraType";
    private const string _json_property_extent = "extent";
    private const string _json_property_intersectLayerPath = "intersectLayerPath";
    private const string _json_property_mapFrameLinkName = "mapFrameLinkName";
    private const string _json_property_margin = "margin";
    private const string _json_property_marginType = "marginType";
    private const string _json_property_marginUnits = "marginUnits";
    private const string _json_property_source = "source";
    private const string _json_property_syncRotation = "syncRotation";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_camera, _camera, settings);
      // The three enums are stored as their names, so AutoCameraType.Extent becomes the string
      // "Extent"; they are assigned directly instead of through a helper with a default value.
      jObject[_json_property_autoCameraType] = _autoCameraType.ToString();
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      jObject.AddValueProperty(_json_property_intersectLayerPath, _intersectLayerPath, true);
      jObject.AddValueProperty(_json_property_mapFrameLinkName, _mapFrameLinkName, true);
      // Margin and SyncRotation pass a default (0.0 and false) and the settings to the helper,
      // unlike the two strings, which pass a flag of true.
      jObject.AddValueProperty(_json_property_margin, _margin, 0.0, settings);
      jObject[_json_property_marginType] = _marginType.ToString();
      jObject.AddExternalObjectProperty(_json_property_marginUnits, _marginUnits, settings);
      jObject[_json_property_source] = _source.ToString();
      jObject.AddValueProperty(_json_property_syncRotation, _syncRotation, false, settings);
    }
    /// <summary>
    /// Reads the base members first and then each property by the same names that Serialize writes,
    /// so renaming a constant changes both directions.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_camera, ref _camera, settings);
      jObject.TrySetEnumMember<AutoCameraType>(_json_property_autoCameraType, ref _autoCameraType);
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_extent, ref _extent);
      jObject.TrySetSimpleMember(_json_property_intersectLayerPath, ref _intersectLayerPath);
      jObject.TrySetSimpleMember(_json_property_mapFrameLinkName, ref _mapFrameLinkName);
      jObject.TrySetSimpleMember(_json_property_margin, ref _margin);
      jObject.TrySetEnumMember<UnitType>(_json_property_marginType, ref _marginType);
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_marginUnits, ref _marginUnits);
      jObject.TrySetEnumMember<AutoCameraSource>(_json_property_source, ref _source);
      jObject.TrySetSimpleMember(_json_property_syncRotation, ref _syncRotation);
    }

    /// <summary>
    /// Returns a new instance built from a JSON string, with optional deserialization settings.
    /// </summary>
    public static CIMAutoCamera FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMAutoCamera>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Creates the copy through ProJsonUtils rather than by copying fields by hand.
    /// </summary>
    public CIMAutoCamera Clone() => ProJsonUtils.Clone<CIMAutoCamera>(this);

    /// <summary>
    /// Reads fields in exactly the order Serialize writes them, after the base data; any change to
    /// one method's order or types must be made in the other, or every later field is read from the
    /// wrong bytes.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _camera = BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
      // Enums come back as plain Int32 casts, so an integer outside the enum's defined values is
      // kept as an undefined member rather than rejected.
      _autoCameraType = (AutoCameraType)reader.ReadInt32();
      BinaryUtil.ReadGeometry<Geometry.Envelope>(ref _extent, reader);
      // Strings are read with a character-count size prefix, the same size type the writer uses.
      _intersectLayerPath = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _mapFrameLinkName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _margin = reader.ReadDouble();
      _marginType = (UnitType)reader.ReadInt32();
      BinaryUtil.ReadUnit<Geometry.Unit>(ref _marginUnits, reader);
      _source = (AutoCameraSource)reader.ReadInt32();
      _syncRotation = BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// When writeCLSID is true the CLSID is written first; the base call passes false so the base
    /// does not write a second identifier, giving one per record.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_camera, writer);
      // Enums are written as 4-byte Int32 values to match the ReadInt32 calls; Margin is written
      // as an 8-byte double that ReadDouble reads back.
      writer.Write(System.Convert.ToInt32(_autoCameraType));
      BinaryUtil.WriteGeometry(_extent, writer);
      BinaryUtil.WriteString(_intersectLayerPath, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_mapFrameLinkName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_margin);
      writer.Write(System.Convert.ToInt32(_marginType));
      BinaryUtil.WriteUnit(_marginUnits, writer);
      writer.Write(System.Convert.ToInt32(_source));
      // The flag is written in the variant-bool form that ReadVariantBool expects, not as a
      // one-byte .NET bool.
      BinaryUtil.WriteVariantBool(_syncRotation, writer);
    }
  }
}
