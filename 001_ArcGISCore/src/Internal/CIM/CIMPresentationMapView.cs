/*
 * Pairs a CIMMapView with an optional array of presentation layer override sets, and converts the
 * pair to and from XML, JSON and a binary stream. Every format runs the base CIMObject handling
 * first, then the map view, then the overrides. The binary reader depends on that order matching
 * the writer. FromJson, ToJson and Clone hand the work to JsonUtils. Setters raise change
 * notifications keyed by the XML element names, while the deserializers assign fields directly and
 * raise none.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
namespace ArcGIS.Core.Internal.CIM
{
/// <summary>
/// Defines a map view for a presentation</summary>
[CIMDataContract()]
public class CIMPresentationMapView : CIMObject
{
#region xml/json property strings
private const string _xml_element_MapView = "MapView";
private const string _xml_element_LayerOverrides = "LayerOverrides";
private const string _json_property_mapView = "mapView";
private const string _json_property_layerOverrides = "layerOverrides";
#endregion

#region fields
private CIMMapView _mapView;
/// <summary>
/// Null when no overrides are set. The setter stores the array reference as given, so later changes
/// to its elements raise no notification.
/// </summary>
private CIMPresentationLayerOverrideSet[] _layerOverrides;
#endregion
/// <summary>
/// CLSID for CIMPresentationMapView</summary>

internal static Guid CLSID { get; } = new Guid(0xA225AC05, 0xF0AC, 0x4DE3, 0x9C, 0xA6, 0x59, 0x0A, 0x10, 0xC4, 0x07, 0x2C);
/// <summary>
/// The map view of the presentation</summary>
[DataMember()]
public CIMMapView MapView
{
get { return this._mapView; }
set { this._mapView = value; RaisePropertyChanged(_xml_element_MapView); }
}
/// <summary>
/// Optional set of layer overrides defined for the presentation</summary>
[DataMember()]
public CIMPresentationLayerOverrideSet[] LayerOverrides
{
get { return this._layerOverrides; }
set { this._layerOverrides = value; RaisePropertyChanged(_xml_element_LayerOverrides); }
}

protected override bool ReadXmlElement(XmlReader reader)
{
if (base.ReadXmlElement(reader))
  return true;
if (reader.Name == _xml_element_MapView)
{
  this._mapView = reader.ReadCIMElement<CIMMapView>();
  return true;
}
if (reader.Name == _xml_element_LayerOverrides)
{
  // The returned array replaces any array held before; it is not appended to.
  this._layerOverrides = reader.ReadCIMArrayElement<CIMPresentationLayerOverrideSet>();
  return true;
}
return false;
}
protected override void WriteXmlElements(XmlWriter writer)
{
base.WriteXmlElements(writer);
writer.WriteElement<CIMMapView>(_xml_element_MapView, this._mapView);
writer.WriteArrayElement<CIMPresentationLayerOverrideSet>(_xml_element_LayerOverrides, this._layerOverrides);
}
internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
{
base.Serialize(jObject, settings);
jObject.AddCIMObjectProperty(_json_property_mapView, _mapView, settings);
jObject.AddCIMObjectArrayProperty(_json_property_layerOverrides, _layerOverrides, settings);
}
internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
{
base.Deserialize(jObject, settings);
jObject.TrySetCIMObjectMember(_json_property_mapView, ref _mapView, settings);
jObject.TrySetCIMObjectArrayMember(_json_property_layerOverrides, ref _layerOverrides, settings);
}
/// <summary>
/// Deserialize JSON into a new instance of this object type</summary>
/// <param name="json">JSON data.</param>
/// <param name="settings">Deserialization settings.</param>
/// <returns>New instance of the deserialized object.</returns>
public static CIMPresentationMapView FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMPresentationMapView>(json, settings);
/// <summary>
/// Serialize this object to JSON</summary>
/// <param name="settings">Serialization settings.</param>
/// <returns>JSON string.</returns>
public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
/// <summary>
/// Deep-clone this instance.</summary>
/// <returns>Deep copy of this instance.</returns>
public CIMPresentationMapView Clone() => JsonUtils.Clone(this);
#region Serialization
internal override void Deserialize(BinaryReader reader)
{
base.Deserialize(reader);
this._mapView = BinaryUtil.ReadCIMObject(reader) as CIMMapView;
// Unlike the map view, the array is filled through a ref parameter, so the helper assigns the
// field itself.
BinaryUtil.ReadCIMObjectArray<CIMPresentationLayerOverrideSet>(ref this._layerOverrides, reader);
}

internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
{
// The GUID goes ahead of the base data only when the caller asks for it, and the base call gets
// false so it is not written twice. Deserialize does not read it back, so whoever reads the stream
// must consume the GUID before calling it.
if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
base.Serialize(writer, false);
// The map view is written before the overrides, matching the order Deserialize reads them.
BinaryUtil.WriteCIMObject(this._mapView, writer);
BinaryUtil.WriteCIMObjectArray<CIMPresentationLayerOverrideSet>(this._layerOverrides, writer);
}
#endregion
}
}
