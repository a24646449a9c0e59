/*
 * Holds a parcel layer's settings on top of CIMBaseLayer: a records-layer string, a data
 * connection and an active-record object. It converts them to and from XML, JSON and a binary
 * stream. XML reading dispatches elements by name after the base class declines them. Writing in
 * every format puts the base members first. The binary writer adds an optional type GUID and then
 * writes the three members in a fixed order that the binary reader mirrors.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
namespace ArcGIS.Core.CIM
{
[Serializable]
[ComVisibleAttribute(false)]
[GISClassName("Layer_Editing")]
public partial class CIMParcelLayer : CIMBaseLayer
{
/// <summary>
/// Type GUID written ahead of the binary record when Serialize is asked to tag it; the new modifier
/// hides the base class's field of the same name, so each class tags records with its own id.
/// </summary>
internal readonly static new Guid CLSID = new Guid(0xD2FF3CB1, 0x988C, 0x4C4B, 0x95, 0x24, 0xE9, 0x38, 0xB0, 0xF9, 0x1A, 0x04);

const string _xml_element_RecordsLayer = "RecordsLayer";
const string _xml_element_ParcelConnection = "ParcelConnection";
const string _xml_element_ParcelFabricActiveRecord = "ParcelFabricActiveRecord";

const string _json_property_recordsLayer = "recordsLayer";
const string _json_property_parcelConnection = "parcelConnection";
const string _json_property_parcelFabricActiveRecord = "parcelFabricActiveRecord";
/// <summary>
/// Backing fields start null and are assigned directly by every reader below, so loading raises no
/// change notifications; only the public setters raise them.
/// </summary>
private string _recordsLayer = null;
[CategoryAttribute("ParcelLayer")]
[DescriptionAttribute("")]
public string RecordsLayer
{
	get { return _recordsLayer; }
	set
	{
     _recordsLayer = value;
     RaisePropertyChanged(_xml_element_RecordsLayer);
	}
}

private CIMDataConnection _parcelConnection = null;
[CategoryAttribute("ParcelLayer")]
[DescriptionAttribute("")]
public CIMDataConnection ParcelConnection
{
	get { return _parcelConnection; }
	set
	{
     _parcelConnection = value;
     RaisePropertyChanged(_xml_element_ParcelConnection);
	}
}

private CIMParcelFabricActiveRecord _parcelFabricActiveRecord = null;
[CategoryAttribute("ParcelLayer")]
[DescriptionAttribute("")]
public CIMParcelFabricActiveRecord ParcelFabricActiveRecord
{
	get { return _parcelFabricActiveRecord; }
	set
	{
     _parcelFabricActiveRecord = value;
     RaisePropertyChanged(_xml_element_ParcelFabricActiveRecord);
	}
}

/// <summary>
/// Returns true once an element is consumed and false to leave an unrecognised element to the
/// caller; the base class is offered each element first. For an element named ParcelConnection the
/// base declines, the RecordsLayer test fails, and the next branch reads it as a CIMDataConnection.
/// </summary>
protected override bool ReadXmlElement(XmlReader reader)
{
	if (base.ReadXmlElement(reader))
		return true;

if (reader.Name == _xml_element_RecordsLayer)
{
	_recordsLayer = reader.ReadBasicElement<String>();
	return true;
}

if (reader.Name == _xml_element_ParcelConnection)
{
	_parcelConnection = reader.ReadCIMElement<CIMDataConnection>();
	return true;
}

if (reader.Name == _xml_element_ParcelFabricActiveRecord)
{
	_parcelFabricActiveRecord = reader.ReadCIMElement<CIMParcelFabricActiveRecord>();
	return true;
}
	return false;
}

protected override void WriteXmlElements(XmlWriter writer)
{
	base.WriteXmlElements(writer);

	writer.WriteElement(_xml_element_RecordsLayer, _recordsLayer, false);
	writer.WriteElement(_xml_element_ParcelConnection, _parcelConnection, false);
	writer.WriteElement(_xml_element_ParcelFabricActiveRecord, _parcelFabricActiveRecord, false);
}

internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
{
	base.Serialize(jObject, settings);

	jObject.AddValueProperty(_json_property_recordsLayer, _recordsLayer, true);
	jObject.AddCIMObjectProperty(_json_property_parcelConnection, _parcelConnection, settings);
	jObject.AddCIMObjectProperty(_json_property_parcelFabricActiveRecord, _parcelFabricActiveRecord, settings);
}

internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
{
	base.Deserialize(jObject, settings);

		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_recordsLayer, ref _recordsLayer);
		JsonUtils.TrySetCIMObjectMember<CIMDataConnection>(jObject, _json_property_parcelConnection, ref _parcelConnection, settings);
		JsonUtils.TrySetCIMObjectMember<CIMParcelFabricActiveRecord>(jObject, _json_property_parcelFabricActiveRecord, ref _parcelFabricActiveRecord, settings);
}

public static CIMParcelLayer FromJson(string json, JsonDeserializationSettings settings = null)
{
	return JsonUtils.FromJson<CIMParcelLayer>(json, settings);
}
public override string ToJson(JsonSerializationSettings settings = null)
{
	return JsonUtils.ToJson(this, settings);
}

public CIMParcelLayer Clone()
{
	return ProJsonUtils.Clone(this);
}

/// <summary>
/// Reads base data and then the three members in exactly the order Serialize writes them; the
/// optional GUID is not read here, so it must already be consumed before this method runs. The as
/// casts leave a field null when the stored object is of another type.
/// </summary>
internal override void Deserialize(BinaryReader reader)
{
	base.Deserialize(reader);
 _recordsLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
 _parcelConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
 _parcelFabricActiveRecord = BinaryUtil.ReadCIMObject(reader) as CIMParcelFabricActiveRecord;
}

internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
{
	if (writeCLSID)
		BinaryUtil.WriteGuid(CLSID, writer);
	// The base call gets false, so the GUID prefix depends only on this method's own flag.
	base.Serialize(writer, false);
    BinaryUtil.WriteString(_recordsLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteCIMObject(_parcelConnection, writer);
    BinaryUtil.WriteCIMObject(_parcelFabricActiveRecord, writer);
}
}
}
