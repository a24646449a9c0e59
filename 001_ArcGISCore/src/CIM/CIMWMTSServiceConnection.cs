using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM{public class CIMWMSSubLayer : CIMSubLayerBase
{
private const string _xml_element_StyleName = "StyleName";
private const string _json_property_styleName = "styleName";
private string _styleName;
public string StyleName
{
get => _styleName;
set
{
_styleName = value;
// The notification uses the XML element name as the property name, and the same holds for every
// setter in these classes.
RaisePropertyChanged(_xml_element_StyleName);
}
}
protected override bool ReadXmlElement(System.Xml.XmlReader reader)
{
// Base elements are tried first; an element name claimed by the base class is never offered to
// this class, so a duplicate name here would be unreachable.
if (base.ReadXmlElement(reader)) return true;
if (reader.Name == _xml_element_StyleName)
  {
_styleName = reader.ReadBasicElement<string>();
return true;
}
// Returning false tells the caller this element belongs to no level of the hierarchy.
return false;
}
protected override void WriteXmlElements(System.Xml.XmlWriter writer)
{
base.WriteXmlElements(writer);
writer.WriteElement<string>(_xml_element_StyleName, _styleName);
}
#pragma warning restore 1591

// JSON serialization
#pragma warning disable 1591
/// <param name="settings">Specifies information or options for JSON serialization.</param>
internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
{
base.Serialize(jObject, settings);
// The true argument is passed to AddValueProperty for every string property in these classes.
jObject.AddValueProperty(_json_property_styleName, _styleName, true);
}
/// <param name="settings">Specifies information or options for JSON deserialization.</param>
internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
{
base.Deserialize(jObject, settings);
// Deserialize reads StyleName through TrySetSimpleMember, which is passed the field by reference.
jObject.TrySetSimpleMember(_json_property_styleName, ref _styleName);
}
#pragma warning restore 1591

/// <summary>
/// Converts an JSON string to a CIM object.
/// </summary>
/// <param name="json">The input JSON string.</param>
/// <param name="settings">Holds custom JSON converters and property customization information. 
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The converted CIM object. Throws a <see cref="System.ArgumentNullException">ArgumentNullException</see> if the argument is null. Throws a <see cref="System.Text.Json.JsonException">JsonException</see> if the argument is not a valid JSON string. Throws an  <see cref="System.ArgumentException">ArgumentException</see> if the CIMType property does not match the actual type.</returns>
public static CIMWMSSubLayer FromJson(string json, JsonDeserializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMWMSSubLayer>(json, settings);
/// <summary>
/// Converts the CIM object to a JSON string.
/// </summary>
/// <param name="settings">Holds custom JSON converters and property customization information.
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The resulting JSON string.</returns>
public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
/// <summary>
/// Clones a CIM object. Also clones any underlying API geometry objects (if any).
/// </summary>
public CIMWMSSubLayer Clone() => ProJsonUtils.Clone(this);

// Binary serialization
#pragma warning disable 1591
internal override void Deserialize(System.IO.BinaryReader reader)
{
base.Deserialize(reader);
// Read with the same character-count length prefix that Serialize writes; using a different size
// type here would desynchronise the stream.
_styleName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
}
internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
{
// The type GUID is written only by the outermost call; base.Serialize is passed false so a base
// class never writes its own GUID in front of this type's fields.
if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
// Base fields must come before StyleName, matching the order Deserialize reads them back; the
// binary stream carries no field names, so any reordering misreads every later value.
base.Serialize(writer, false);
BinaryUtil.WriteString(_styleName, writer, BinaryUtil.StringSizeType.CharacterCount);
}
#pragma warning restore 1591

#pragma warning disable 1591
public CIMWMSSubLayer() { }
#pragma warning restore 1591

#pragma warning disable 1591
/// <summary>
/// Identifies this type in binary streams; changing it makes previously written binary data
/// unreadable as this type.
/// </summary>
internal static System.Guid CLSID { get; } = new System.Guid(3778839033, 48048, 19719, 129, 91, 109, 94, 253, 165, 206, 229);
#pragma warning restore 1591
}    // CIMWMSSubLayer
public class CIMWMTSServiceConnection : CIMServiceConnection
{
private const string _xml_element_LayerName = "LayerName";
private const string _xml_element_Version = "Version";
private const string _xml_element_ServerConnection = "ServerConnection";
private const string _xml_element_Style = "Style";
private const string _xml_element_Dimensions = "Dimensions";
private const string _xml_element_ImageFormat = "ImageFormat";
private const string _xml_element_TileMatrixSet = "TileMatrixSet";
private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
private const string _xml_element_MapParameters = "MapParameters";
private const string _xml_element_TemplateUrl = "TemplateUrl";
private const string _json_property_layerName = "layerName";
private const string _json_property_version = "version";
private const string _json_property_serverConnection = "serverConnection";
private const string _json_property_style = "style";
private const string _json_property_dimensions = "dimensions";
private const string _json_property_imageFormat = "imageFormat";
private const string _json_property_tileMatrixSet = "tileMatrixSet";
private const string _json_property_capabilitiesParameters = "capabilitiesParameters";
private const string _json_property_mapParameters = "mapParameters";
private const string _json_property_templateUrl = "templateUrl";
private string _layerName;
private string _version;
private CIMInternetServerConnectionBase _serverConnection;
private string _style;
private System.Collections.Generic.Dictionary<string, object> _dimensions;
private string _imageFormat;
private string _tileMatrixSet;
private System.Collections.Generic.Dictionary<string, object> _capabilitiesParameters;
private System.Collections.Generic.Dictionary<string, object> _mapParameters;
private string _templateUrl;
public string LayerName
{
get => _layerName;
set
{
_layerName = value;
RaisePropertyChanged(_xml_element_LayerName);
}
}
public string Version
{
get => _version;
set
{
_version = value;
RaisePropertyChanged(_xml_element_Version);
}
}
public CIMInternetServerConnectionBase ServerConnection
{
get => _serverConnection;
set
{
_serverConnection = value;
RaisePropertyChanged(_xml_element_ServerConnection);
}
}
public string Style
{
get => _style;
set
{
_style = value;
RaisePropertyChanged(_xml_element_Style);
}
}
public System.Collections.Generic.IDictionary<string, object> Dimensions
{
get => _dimensions;
set
{
// The dictionary setters store a copy of the caller's dictionary, so later changes to the passed
// dictionary do not reach this object, but the getter returns the stored instance itself, so edits
// through it bypass RaisePropertyChanged. Assigning null stores null.
_dimensions = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value);
RaisePropertyChanged(_xml_element_Dimensions);
}
}
public string ImageFormat
{
get => _imageFormat;
set
{
_imageFormat = value;
RaisePropertyChanged(_xml_element_ImageFormat);
}
}
public string TileMatrixSet
{
get => _tileMatrixSet;
set
{
_tileMatrixSet = value;
RaisePropertyChanged(_xml_element_TileMatrixSet);
}
}
public System.Collections.Generic.IDictionary<string, object> CapabilitiesParameters
{
get => _capabilitiesParameters;
set
{
_capabilitiesParameters = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value);
RaisePropertyChanged(_xml_element_CapabilitiesParameters);
}
}
public System.Collections.Generic.IDictionary<string, object> MapParameters
{
get => _mapParameters;
set
{
_mapParameters = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value);
RaisePropertyChanged(_xml_element_MapParameters);
}
}
public string TemplateUrl
{
get => _templateUrl;
set
{
_templateUrl = value;
RaisePropertyChanged(_xml_element_TemplateUrl);
}
}
protected override bool ReadXmlElement(System.Xml.XmlReader reader)
{
if (base.ReadXmlElement(reader)) return true;
if (reader.Name == _xml_element_LayerName)
  {
_layerName = reader.ReadBasicElement<string>();
return true;
  }
if (reader.Name == _xml_element_Version)
  {
_version = reader.ReadBasicElement<string>();
return true;
  }
// The server connection is read as a nested CIM element, not as a basic value.
if (reader.Name == _xml_element_ServerConnection)
  {
_serverConnection = reader.ReadCIMElement<CIMInternetServerConnectionBase>();
return true;
  }
if (reader.Name == _xml_element_Style)
  {
_style = reader.ReadBasicElement<string>();
return true;
  }
if (reader.Name == _xml_element_Dimensions)
  {
// Property-set elements are read whole into a new dictionary, replacing any previous value instead
// of merging.
_dimensions = reader.ReadCIMPropertySetElement();
return true;
  }
if (reader.Name == _xml_element_ImageFormat)
  {
_imageFormat = reader.ReadBasicElement<string>();
return true;
  }
if (reader.Name == _xml_element_TileMatrixSet)
  {
_tileMatrixSet = reader.ReadBasicElement<string>();
return true;
  }
if (reader.Name == _xml_element_CapabilitiesParameters)
  {
_capabilitiesParameters = reader.ReadCIMPropertySetElement();
return true;
  }
if (reader.Name == _xml_element_MapParameters)
  {
_mapParameters = reader.ReadCIMPropertySetElement();
return true;
  }
if (reader.Name == _xml_element_TemplateUrl)
  {
_templateUrl = reader.ReadBasicElement<string>();
return true;
}
return false;
}
protected override void WriteXmlElements(System.Xml.XmlWriter writer)
{
base.WriteXmlElements(writer);
writer.WriteElement<string>(_xml_element_LayerName, _layerName);
writer.WriteElement<string>(_xml_element_Version, _version);
writer.WriteElement<CIMInternetServerConnectionBase>(_xml_element_ServerConnection, _serverConnection);
writer.WriteElement<string>(_xml_element_Style, _style);
writer.WritePropertySet(_xml_element_Dimensions, _dimensions);
writer.WriteElement<string>(_xml_element_ImageFormat, _imageFormat);
writer.WriteElement<string>(_xml_element_TileMatrixSet, _tileMatrixSet);
writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters);
writer.WritePropertySet(_xml_element_MapParameters, _mapParameters);
writer.WriteElement<string>(_xml_element_TemplateUrl, _templateUrl);
}
#pragma warning restore 1591

// JSON serialization
#pragma warning disable 1591
/// <param name="settings">Specifies information or options for JSON serialization.</param>
internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
{
base.Serialize(jObject, settings);
jObject.AddValueProperty(_json_property_layerName, _layerName, true);
jObject.AddValueProperty(_json_property_version, _version, true);
// Nested objects and dictionaries are given the settings so custom converters reach their contents
// too.
jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
jObject.AddValueProperty(_json_property_style, _style, true);
jObject.AddDictionaryProperty(_json_property_dimensions, _dimensions, settings);
jObject.AddValueProperty(_json_property_imageFormat, _imageFormat, true);
jObject.AddValueProperty(_json_property_tileMatrixSet, _tileMatrixSet, true);
jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
jObject.AddDictionaryProperty(_json_property_mapParameters, _mapParameters, settings);
jObject.AddValueProperty(_json_property_templateUrl, _templateUrl, true);
}
/// <param name="settings">Specifies information or options for JSON deserialization.</param>
internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
{
base.Deserialize(jObject, settings);
jObject.TrySetSimpleMember(_json_property_layerName, ref _layerName);
jObject.TrySetSimpleMember(_json_property_version, ref _version);
jObject.TrySetCIMObjectMember(_json_property_serverConnection, ref _serverConnection, settings);
jObject.TrySetSimpleMember(_json_property_style, ref _style);
// Each member is set only through the TrySet call; the same pattern applies to all fields below.
jObject.TrySetDictionaryMember(_json_property_dimensions, ref _dimensions, settings);
jObject.TrySetSimpleMember(_json_property_imageFormat, ref _imageFormat);
jObject.TrySetSimpleMember(_json_property_tileMatrixSet, ref _tileMatrixSet);
jObject.TrySetDictionaryMember(_json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
jObject.TrySetDictionaryMember(_json_property_mapParameters, ref _mapParameters, settings);
jObject.TrySetSimpleMember(_json_property_templateUrl, ref _templateUrl);
}
#pragma warning restore 1591

/// <summary>
/// Converts an JSON string to a CIM object.
/// </summary>
/// <param name="json">The input JSON string.</param>
/// <param name="settings">Holds custom JSON converters and property customization information. 
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The converted CIM object. Throws a <see cref="System.ArgumentNullException">ArgumentNullException</see> if the argument is null. Throws a <see cref="System.Text.Json.JsonException">JsonException</see> if the argument is not a valid JSON string. Throws an  <see cref="System.ArgumentException">ArgumentException</see> if the CIMType property does not match the actual type.</returns>
public static CIMWMTSServiceConnection FromJson(string json, JsonDeserializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMWMTSServiceConnection>(json, settings);
/// <summary>
/// Converts the CIM object to a JSON string.
/// </summary>
/// <param name="settings">Holds custom JSON converters and property customization information.
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The resulting JSON string.</returns>
public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
/// <summary>
/// Clones a CIM object. Also clones any underlying API geometry objects (if any).
/// </summary>
public CIMWMTSServiceConnection Clone() => ProJsonUtils.Clone(this);

// Binary serialization
#pragma warning disable 1591
internal override void Deserialize(System.IO.BinaryReader reader)
{
base.Deserialize(reader);
_layerName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
_version = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
// A stored object that is not a CIMInternetServerConnectionBase becomes null here instead of
// throwing, because of the as cast.
_serverConnection = BinaryUtil.ReadCIMObject(reader) as CIMInternetServerConnectionBase;
_style = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
_dimensions = BinaryUtil.ReadPropertySet(reader);
_imageFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
_tileMatrixSet = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
_capabilitiesParameters = BinaryUtil.ReadPropertySet(reader);
_mapParameters = BinaryUtil.ReadPropertySet(reader);
_templateUrl = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
}
internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
{
// Same pattern as the sub-layer: only the outermost call writes the GUID, and base fields precede
// this class's fields.
if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
base.Serialize(writer, false);
// This write order is the binary format and must stay identical to the read order in Deserialize;
// insert new fields only at the end and in both methods.
BinaryUtil.WriteString(_layerName, writer, BinaryUtil.StringSizeType.CharacterCount);
BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
BinaryUtil.WriteCIMObject(_serverConnection, writer);
BinaryUtil.WriteString(_style, writer, BinaryUtil.StringSizeType.CharacterCount);
BinaryUtil.WritePropertySet(_dimensions, writer);
BinaryUtil.WriteString(_imageFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
BinaryUtil.WriteString(_tileMatrixSet, writer, BinaryUtil.StringSizeType.CharacterCount);
BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
BinaryUtil.WritePropertySet(_mapParameters, writer);
BinaryUtil.WriteString(_templateUrl, writer, BinaryUtil.StringSizeType.CharacterCount);
}
#pragma warning restore 1591

#pragma warning disable 1591
public CIMWMTSServiceConnection() { }
#pragma warning restore 1591

#pragma warning disable 1591
/// <summary>
/// Binary type identifier; must stay stable for existing saved documents.
/// </summary>
internal static System.Guid CLSID { get; } = new System.Guid(2151944689, 59855, 16987, 133, 125, 203, 29, 220, 165, 164, 151);
#pragma warning restore 1591
}    // CIMWMTSServiceConnection
public class CIMFloodSimulationBarrier : CIMFloodSimulationObject
{
private const string _xml_element_Path = "Path";
private const string _xml_element_Height = "Height";
private const string _xml_element_Width = "Width";
private const string _xml_element_Unit = "Unit";
private const string _xml_element_DensifyPath = "DensifyPath";
private const string _json_property_path = "path";
private const string _json_property_height = "height";
private const string _json_property_width = "width";
private const string _json_property_unit = "unit";
private const string _json_property_densifyPath = "densifyPath";
private Core.Geometry.Polyline _path;
/// <summary>
/// Height and Width are plain numbers; the code does not tie them to Unit, and no setter checks
/// their range.
/// </summary>
private double _height;
private double _width;
private Core.Geometry.LinearUnit _unit;
private bool _densifyPath;
public Core.Geometry.Polyline Path
{
get => _path;
set
{
_path = value;
RaisePropertyChanged(_xml_element_Path);
}
}

public double Height
{
get => _height;
set
{
_height = value;
RaisePropertyChanged(_xml_element_Height);
}
}
public double Width
{
get => _width;
set
{
_width = value;
RaisePropertyChanged(_xml_element_Width);
}
}
public Core.Geometry.LinearUnit Unit
{
get => _unit;
set
{
_unit = value;
RaisePropertyChanged(_xml_element_Unit);
}
}
public bool DensifyPath
{
get => _densifyPath;
set
{
_densifyPath = value;
RaisePropertyChanged(_xml_element_DensifyPath);
}
}
protected override bool ReadXmlElement(System.Xml.XmlReader reader)
{
if (base.ReadXmlElement(reader)) return true;
if (reader.Name == _xml_element_Path)
  {
// Path and Unit are read as geometry elements, matching WriteGeometryElement on the write side.
_path = reader.ReadGeometryElement<Core.Geometry.Polyline>();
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
_unit = reader.ReadGeometryElement<Core.Geometry.LinearUnit>();
return true;
  }
if (reader.Name == _xml_element_DensifyPath)
  {
_densifyPath = reader.ReadBasicElement<bool>();
return true;
}
return false;
}
protected override void WriteXmlElements(System.Xml.XmlWriter writer)
{
base.WriteXmlElements(writer);
// XML element order here mirrors the binary order but XML reading matches by name, so order here
// is not required for reading.
writer.WriteGeometryElement<Core.Geometry.Polyline>(_xml_element_Path, _path);
writer.WriteElement<double>(_xml_element_Height, _height);
writer.WriteElement<double>(_xml_element_Width, _width);
writer.WriteGeometryElement<Core.Geometry.LinearUnit>(_xml_element_Unit, _unit);
writer.WriteElement<bool>(_xml_element_DensifyPath, _densifyPath);
}
#pragma warning restore 1591

// JSON serialization
#pragma warning disable 1591
/// <param name="settings">Specifies information or options for JSON serialization.</param>
internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
{
base.Serialize(jObject, settings);
// The polyline and the linear unit are stored as external objects, not CIM objects, in JSON.
jObject.AddExternalObjectProperty(_json_property_path, _path, settings);
// Height, width and densifyPath are passed with default values 0 and false, alongside the
// settings.
jObject.AddValueProperty(_json_property_height, _height, 0d, settings);
jObject.AddValueProperty(_json_property_width, _width, 0d, settings);
jObject.AddExternalObjectProperty(_json_property_unit, _unit, settings);
jObject.AddValueProperty(_json_property_densifyPath, _densifyPath, false, settings);
}
/// <param name="settings">Specifies information or options for JSON deserialization.</param>
internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
{
base.Deserialize(jObject, settings);
jObject.TrySetExternalObjectMember(_json_property_path, ref _path);
// If the key is absent the field keeps its current value, which for a new object is 0 or false.
jObject.TrySetSimpleMember(_json_property_height, ref _height);
jObject.TrySetSimpleMember(_json_property_width, ref _width);
jObject.TrySetExternalObjectMember(_json_property_unit, ref _unit);
jObject.TrySetSimpleMember(_json_property_densifyPath, ref _densifyPath);
}
#pragma warning restore 1591

/// <summary>
/// Converts an JSON string to a CIM object.
/// </summary>
/// <param name="json">The input JSON string.</param>
/// <param name="settings">Holds custom JSON converters and property customization information. 
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The converted CIM object. Throws a <see cref="System.ArgumentNullException">ArgumentNullException</see> if the argument is null. Throws a <see cref="System.Text.Json.JsonException">JsonException</see> if the argument is not a valid JSON string. Throws an  <see cref="System.ArgumentException">ArgumentException</see> if the CIMType property does not match the actual type.</returns>
public static CIMFloodSimulationBarrier FromJson(string json, JsonDeserializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFloodSimulationBarrier>(json, settings);
/// <summary>
/// Converts the CIM object to a JSON string.
/// </summary>
/// <param name="settings">Holds custom JSON converters and property customization information.
/// Note: When you customize JSON serialization or deserialization this way, you must perform all serialization and deserialization using exclusively CIM object(s) 
/// or API object(s); do not mix usage of CIM or API object(s) with regular CLR object(s).</param>
/// <returns>The resulting JSON string.</returns>
public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
/// <summary>
/// Clones a CIM object. Also clones any underlying API geometry objects (if any).
/// </summary>
public CIMFloodSimulationBarrier Clone() => ProJsonUtils.Clone(this);

// Binary serialization
#pragma warning disable 1591
internal override void Deserialize(System.IO.BinaryReader reader)
{
base.Deserialize(reader);
// Geometry and unit are filled through ref parameters; what they hold when the stream stores none
// depends on BinaryUtil.
BinaryUtil.ReadGeometry(ref _path, reader);
_height = reader.ReadDouble();
_width = reader.ReadDouble();
BinaryUtil.ReadUnit(ref _unit, reader);
// The second argument true is passed to ReadVariantBool.
_densifyPath = BinaryUtil.ReadVariantBool(reader, true);
}
internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
{
// Only the outermost call writes the GUID; base data is written without it, then the barrier
// fields in the exact order Deserialize reads them.
if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
base.Serialize(writer, false);
BinaryUtil.WriteGeometry(_path, writer);
// Height and width are raw 8-byte doubles with no marker, so both sides must agree on their
// position exactly.
writer.Write(_height);
writer.Write(_width);
BinaryUtil.WriteUnit(_unit, writer);
// The flag is written by WriteVariantBool, not BinaryWriter.Write, and must be read back with
// ReadVariantBool to keep the byte width consistent.
BinaryUtil.WriteVariantBool(_densifyPath, writer);
}
#pragma warning restore 1591

#pragma warning disable 1591
public CIMFloodSimulationBarrier() { }
#pragma warning restore 1591

#pragma warning disable 1591
/// <summary>
/// Binary type identifier for the barrier; must not change once data is saved.
/// </summary>
internal static System.Guid CLSID { get; } = new System.Guid(1943070684, 21356, 20173, 136, 233, 152, 173, 154, 115, 206, 183);
#pragma warning restore 1591
}    // CIMFloodSimulationBarrier
}
