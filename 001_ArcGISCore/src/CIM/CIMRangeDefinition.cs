/*
 * Describes a named range setting with start and end field names, a list of discrete values, and a
 * current range with its relation. It also holds an optional custom full extent, an exclusion flag
 * and an alias expression. It converts these to and from XML, JSON and a binary stream, handling
 * the base members before these nine in each format. XML reading matches elements by name, while
 * the binary reader depends on the exact field order the binary writer uses.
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
public partial class CIMRangeDefinition : CIMObject
{
internal readonly static new Guid CLSID = new Guid(0x3B32CD08, 0xC1D1, 0x47C0, 0x9E, 0xF2, 0x2A, 0x8C, 0x40, 0xD5, 0xB3, 0xE9);

const string _xml_element_Name = "Name";
const string _xml_element_FieldName = "FieldName";
const string _xml_element_EndFieldName = "EndFieldName";
const string _xml_element_UniqueValues = "UniqueValues";
const string _xml_element_CurrentRange = "CurrentRange";
const string _xml_element_CurrentRangeRelation = "CurrentRangeRelation";
const string _xml_element_CustomFullExtent = "CustomFullExtent";
const string _xml_element_IsExclusion = "IsExclusion";
const string _xml_element_AliasExpressionInfo = "AliasExpressionInfo";

const string _json_property_name = "name";
const string _json_property_fieldName = "fieldName";
const string _json_property_endFieldName = "endFieldName";
const string _json_property_uniqueValues = "uniqueValues";
const string _json_property_currentRange = "currentRange";
const string _json_property_currentRangeRelation = "currentRangeRelation";
const string _json_property_customFullExtent = "customFullExtent";
const string _json_property_isExclusion = "isExclusion";
const string _json_property_aliasExpressionInfo = "aliasExpressionInfo";
/// <summary>
/// Each backing field is assigned directly by the XML, JSON and binary readers, so loading raises
/// no PropertyChanged events; only the setters raise them, using the XML element name as the
/// property name.
/// </summary>
private string _name = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public string Name
{
	get { return _name; }
	set
	{
     _name = value;
     RaisePropertyChanged(_xml_element_Name);
	}
}

private string _fieldName = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public string FieldName
{
	get { return _fieldName; }
	set
	{
     _fieldName = value;
     RaisePropertyChanged(_xml_element_FieldName);
	}
}

private string _endFieldName = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public string EndFieldName
{
	get { return _endFieldName; }
	set
	{
     _endFieldName = value;
     RaisePropertyChanged(_xml_element_EndFieldName);
	}
}

/// <summary>
/// The setter stores the caller's array reference as is, so changing the array's elements
/// afterwards changes this object without raising a notification.
/// </summary>
private double[] _uniqueValues = null;
[XmlConverter(typeof(RoundingXMLConverter))]
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public double[] UniqueValues
{
	get { return _uniqueValues; }
	set
	{
     _uniqueValues = value;
     RaisePropertyChanged(_xml_element_UniqueValues);
	}
}

/// <summary>
/// CurrentRange and CustomFullExtent share the CIMRange type but are separate fields with separate
/// tags, and either can stay null.
/// </summary>
private CIMRange _currentRange = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public CIMRange CurrentRange
{
	get { return _currentRange; }
	set
	{
     _currentRange = value;
     RaisePropertyChanged(_xml_element_CurrentRange);
	}
}

private RangeRelation _currentRangeRelation = default;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public RangeRelation CurrentRangeRelation
{
	get { return _currentRangeRelation; }
	set
	{
     _currentRangeRelation = value;
     RaisePropertyChanged(_xml_element_CurrentRangeRelation);
	}
}

private CIMRange _customFullExtent = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public CIMRange CustomFullExtent
{
	get { return _customFullExtent; }
	set
	{
     _customFullExtent = value;
     RaisePropertyChanged(_xml_element_CustomFullExtent);
	}
}

private bool _isExclusion = false;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public bool IsExclusion
{
	get { return _isExclusion; }
	set
	{
     _isExclusion = value;
     RaisePropertyChanged(_xml_element_IsExclusion);
	}
}

private CIMExpressionInfo _aliasExpressionInfo = null;
[CategoryAttribute("Range")]
[DescriptionAttribute("")]
public CIMExpressionInfo AliasExpressionInfo
{
	get { return _aliasExpressionInfo; }
	set
	{
     _aliasExpressionInfo = value;
     RaisePropertyChanged(_xml_element_AliasExpressionInfo);
	}
}

/// <summary>
/// Offers each element to the base class first and returns false for names it does not know. An
/// element named CustomFullExtent fails the first six name tests and is read by the seventh as a
/// CIMRange, the same type as CurrentRange, so only the tag decides which field is filled.
/// </summary>
protected override bool ReadXmlElement(XmlReader reader)
{
	if (base.ReadXmlElement(reader))
		return true;

if (reader.Name == _xml_element_Name)
{
	_name = reader.ReadBasicElement<String>();
	return true;
}

if (reader.Name == _xml_element_FieldName)
{
	_fieldName = reader.ReadBasicElement<String>();
	return true;
}

if (reader.Name == _xml_element_EndFieldName)
{
	_endFieldName = reader.ReadBasicElement<String>();
	return true;
}

if (reader.Name == _xml_element_UniqueValues)
{
	_uniqueValues = reader.ReadCIMSimpleArrayElement<Double>();
	return true;
}

if (reader.Name == _xml_element_CurrentRange)
{
	_currentRange = reader.ReadCIMElement<CIMRange>();
	return true;
}

// XML reads the relation as a basic element converted to RangeRelation, whereas JSON stores the
// enum name and binary stores its integer.
if (reader.Name == _xml_element_CurrentRangeRelation)
{
	_currentRangeRelation = reader.ReadBasicElement<RangeRelation>();
	return true;
}

if (reader.Name == _xml_element_CustomFullExtent)
{
	_customFullExtent = reader.ReadCIMElement<CIMRange>();
	return true;
}

if (reader.Name == _xml_element_IsExclusion)
{
	_isExclusion = reader.ReadBasicElement<Boolean>();
	return true;
}

if (reader.Name == _xml_element_AliasExpressionInfo)
{
	_aliasExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
	return true;
}
	return false;
}

/// <summary>
/// Writes base elements first and then the nine members in declaration order; UniqueValues goes
/// through the array writer rather than WriteElement.
/// </summary>
protected override void WriteXmlElements(XmlWriter writer)
{
	base.WriteXmlElements(writer);

	writer.WriteElement(_xml_element_Name, _name, false);
	writer.WriteElement(_xml_element_FieldName, _fieldName, false);
	writer.WriteElement(_xml_element_EndFieldName, _endFieldName, false);
	writer.WriteArrayElement(_xml_element_UniqueValues, _uniqueValues, false);
	writer.WriteElement(_xml_element_CurrentRange, _currentRange, false);
	writer.WriteElement(_xml_element_CurrentRangeRelation, _currentRangeRelation, false);
	writer.WriteElement(_xml_element_CustomFullExtent, _customFullExtent, false);
	writer.WriteElement(_xml_element_IsExclusion, _isExclusion, false);
	writer.WriteElement(_xml_element_AliasExpressionInfo, _aliasExpressionInfo, false);
}

internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
{
	base.Serialize(jObject, settings);

	jObject.AddValueProperty(_json_property_name, _name, true);
	jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
	jObject.AddValueProperty(_json_property_endFieldName, _endFieldName, true);
	jObject.AddSimpleArrayProperty(_json_property_uniqueValues, _uniqueValues);
	jObject.AddCIMObjectProperty(_json_property_currentRange, _currentRange, settings);
	// Assigned directly instead of through a helper, so the relation is always present in JSON as
	// the enum member's name, even when it holds the default; renaming an enum member changes the
	// stored text.
	jObject[_json_property_currentRangeRelation] = _currentRangeRelation.ToString();
	jObject.AddCIMObjectProperty(_json_property_customFullExtent, _customFullExtent, settings);
	jObject.AddValueProperty(_json_property_isExclusion, _isExclusion, false, settings);
	jObject.AddCIMObjectProperty(_json_property_aliasExpressionInfo, _aliasExpressionInfo, settings);
}

/// <summary>
/// Each helper gets its field by ref and sets it from the matching JSON property; the relation is
/// read back by name through TrySetEnumMember, the counterpart of the ToString call in Serialize.
/// </summary>
internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
{
	base.Deserialize(jObject, settings);

		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_fieldName, ref _fieldName);
		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_endFieldName, ref _endFieldName);
		JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_uniqueValues, ref _uniqueValues);
		JsonUtils.TrySetCIMObjectMember<CIMRange>(jObject, _json_property_currentRange, ref _currentRange, settings);
		JsonUtils.TrySetEnumMember<RangeRelation>(jObject, _json_property_currentRangeRelation, ref _currentRangeRelation);
		JsonUtils.TrySetCIMObjectMember<CIMRange>(jObject, _json_property_customFullExtent, ref _customFullExtent, settings);
		JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_isExclusion, ref _isExclusion);
		JsonUtils.TrySetCIMObjectMember<CIMExpressionInfo>(jObject, _json_property_aliasExpressionInfo, ref _aliasExpressionInfo, settings);
}

public static CIMRangeDefinition FromJson(string json, JsonDeserializationSettings settings = null)
{
	return JsonUtils.FromJson<CIMRangeDefinition>(json, settings);
}
public override string ToJson(JsonSerializationSettings settings = null)
{
	return JsonUtils.ToJson(this, settings);
}

public CIMRangeDefinition Clone()
{
	return ProJsonUtils.Clone(this);
}

/// <summary>
/// Reads base data and then the nine members in the order Serialize writes them. These are three
/// character-counted strings, the double array, a CIMRange, a 32-bit relation, a second CIMRange, a
/// variant bool and the expression info. Moving a field on one side only shifts every later read.
/// The type GUID is not read here.
/// </summary>
internal override void Deserialize(BinaryReader reader)
{
	base.Deserialize(reader);
 _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
 _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
 _endFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
 _uniqueValues = BinaryUtil.ReadDoubleArray(reader);
 // The as casts yield null instead of throwing when a stored object is not of the expected type.
 _currentRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
 // The cast accepts any 32-bit value, including one that names no RangeRelation member.
 _currentRangeRelation = (RangeRelation)reader.ReadInt32();
 _customFullExtent = BinaryUtil.ReadCIMObject(reader) as CIMRange;
 _isExclusion = BinaryUtil.ReadVariantBool(reader, true);
 _aliasExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
}

internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
{
	// The GUID prefix is written only when writeCLSID is true, and the base call gets false so
	// this flag alone controls it.
	if (writeCLSID)
		BinaryUtil.WriteGuid(CLSID, writer);
	base.Serialize(writer, false);
    BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteString(_endFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteSimpleArray(_uniqueValues, writer);
    BinaryUtil.WriteCIMObject(_currentRange, writer);
    // The relation is stored as its underlying integer, so a member with value 2 becomes the int
    // 2; renumbering enum members changes how existing binary data is read.
    writer.Write(Convert.ToInt32(_currentRangeRelation));
    BinaryUtil.WriteCIMObject(_customFullExtent, writer);
    BinaryUtil.WriteVariantBool(_isExclusion, writer);
    BinaryUtil.WriteCIMObject(_aliasExpressionInfo, writer);
}
}
}
