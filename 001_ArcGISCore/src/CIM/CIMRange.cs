/*
 * Stores a pair of doubles, Min and Max, and converts them to and from XML, JSON and a binary
 * stream, handling the base members before these two in every format.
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
[GISClassName("Object")]
public partial class CIMRange : CIMObject
{
internal readonly static new Guid CLSID = new Guid(0x997729C7, 0x1528, 0x4039, 0xA4, 0xCD, 0xBD, 0xB3, 0x9D, 0x30, 0x69, 0x17);

const string _xml_element_Min = "Min";
const string _xml_element_Max = "Max";

const string _json_property_min = "min";
const string _json_property_max = "max";
/// <summary>
/// Min and Max start at 0 and nothing ties them together; a range with Min 10 and Max 5 is kept and
/// written as given.
/// </summary>
private double _min = 0;
[XmlConverter(typeof(RoundingXMLConverter))]
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public double Min
{
	get { return _min; }
	set
	{
     _min = value;
     // The XML element name is also the name raised in the change notification, so renaming the
     // constant changes both the tag and the event.
     RaisePropertyChanged(_xml_element_Min);
	}
}

private double _max = 0;
[XmlConverter(typeof(RoundingXMLConverter))]
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public double Max
{
	get { return _max; }
	set
	{
     _max = value;
     RaisePropertyChanged(_xml_element_Max);
	}
}

protected override bool ReadXmlElement(XmlReader reader)
{
	if (base.ReadXmlElement(reader))
		return true;

if (reader.Name == _xml_element_Min)
{
	_min = reader.ReadBasicElement<Double>();
	return true;
}

if (reader.Name == _xml_element_Max)
{
	_max = reader.ReadBasicElement<Double>();
	return true;
}
	return false;
}

protected override void WriteXmlElements(XmlWriter writer)
{
	base.WriteXmlElements(writer);

	writer.WriteElement(_xml_element_Min, _min, false);
	writer.WriteElement(_xml_element_Max, _max, false);
}

internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
{
	base.Serialize(jObject, settings);

	// The 0 passed with each value matches the fields' initial value.
	jObject.AddValueProperty(_json_property_min, _min, 0, settings);
	jObject.AddValueProperty(_json_property_max, _max, 0, settings);
}

internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
{
	base.Deserialize(jObject, settings);

		JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_min, ref _min);
		JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_max, ref _max);
}

public static CIMRange FromJson(string json, JsonDeserializationSettings settings = null)
{
	return JsonUtils.FromJson<CIMRange>(json, settings);
}
public override string ToJson(JsonSerializationSettings settings = null)
{
	return JsonUtils.ToJson(this, settings);
}

public CIMRange Clone()
{
	return ProJsonUtils.Clone(this);
}

/// <summary>
/// After base data the binary layout is Min then Max as two 8-byte doubles, 16 bytes in all;
/// Serialize writes them in the same order, so swapping either side alone mixes the two values up.
/// The type GUID is not read here and must be consumed before this call.
/// </summary>
internal override void Deserialize(BinaryReader reader)
{
	base.Deserialize(reader);
 _min = reader.ReadDouble();
 _max = reader.ReadDouble();
}

internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
{
	if (writeCLSID)
		BinaryUtil.WriteGuid(CLSID, writer);
	base.Serialize(writer, false);
    writer.Write(_min);
    writer.Write(_max);
}
}
}
