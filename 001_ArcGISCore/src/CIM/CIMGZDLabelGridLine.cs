/*
 * Stores a label string template and six label positions, three vertical and three horizontal, on
 * top of its base grid-line data, and converts them to and from XML, JSON and binary. Each format
 * handler runs the base first and then the seven members in one fixed order: template, vertical
 * top, center, bottom, then horizontal left, center, right. The binary form is the strictest,
 * since its fields carry no names, so Deserialize and Serialize must list members in identical
 * order. Static FromJson and the ToJson override give string round trips through JsonUtils.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using System;
namespace ArcGIS.Core.CIM
{
public class CIMGZDLabelGridLine : CIMGridLine
{
	/// <summary>
	/// Fixed identifier for this class in binary output; Serialize writes it first when writeCLSID
	/// is true. A new but equal Guid value is built on each access.
	/// </summary>
	internal static Guid CLSID { get { return new Guid(558765791, 9135, 20130, 128, 134, 80, 62, 35, 11, 209, 58); } }

	/// <summary>
	/// Every setter stores the value and then raises a change notification whose name is the
	/// matching XML element constant, which equals the property name.
	/// </summary>
	public string DynamicStringTemplate
	{
		get { return _dynamicStringTemplate; }
		set { _dynamicStringTemplate = value; RaisePropertyChanged(_xml_element_DynamicStringTemplate); }
	}

	public CIMGridZoneLabelPosition VerticalTopPosition
	{
		get { return _verticalTopPosition; }
		set { _verticalTopPosition = value; RaisePropertyChanged(_xml_element_VerticalTopPosition); }
	}

	public CIMGridZoneLabelPosition VerticalCenterPosition
	{
		get { return _verticalCenterPosition; }
		set { _verticalCenterPosition = value; RaisePropertyChanged(_xml_element_VerticalCenterPosition); }
	}

	public CIMGridZoneLabelPosition VerticalBottomPosition
	{
		get { return _verticalBottomPosition; }
		set { _verticalBottomPosition = value; RaisePropertyChanged(_xml_element_VerticalBottomPosition); }
	}

	public CIMGridZoneLabelPosition HorizontalLeftPosition
	{
		get { return _horizontalLeftPosition; }
		set { _horizontalLeftPosition = value; RaisePropertyChanged(_xml_element_HorizontalLeftPosition); }
	}

	public CIMGridZoneLabelPosition HorizontalCenterPosition
	{
		get { return _horizontalCenterPosition; }
		set { _horizontalCenterPosition = value; RaisePropertyChanged(_xml_element_HorizontalCenterPosition); }
	}

	public CIMGridZoneLabelPosition HorizontalRightPosition
	{
		get { return _horizontalRightPosition; }
		set { _horizontalRightPosition = value; RaisePropertyChanged(_xml_element_HorizontalRightPosition); }
	}

	/// <summary>
	/// Returns true once an element is consumed; base classes are tried first so inherited element
	/// names are handled there, and an unmatched name returns false. A repeated element simply
	/// overwrites the earlier value.
	/// </summary>
	protected override bool ReadXmlElement(XmlReader reader)
	{
		if (base.ReadXmlElement(reader))
			return true;

		if (reader.Name == _xml_element_DynamicStringTemplate)
		{
			_dynamicStringTemplate = reader.ReadBasicElement<string>();
			return true;
		}

		if (reader.Name == _xml_element_VerticalTopPosition)
		{
			_verticalTopPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		if (reader.Name == _xml_element_VerticalCenterPosition)
		{
			_verticalCenterPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		if (reader.Name == _xml_element_VerticalBottomPosition)
		{
			_verticalBottomPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		if (reader.Name == _xml_element_HorizontalLeftPosition)
		{
			_horizontalLeftPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		if (reader.Name == _xml_element_HorizontalCenterPosition)
		{
			_horizontalCenterPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		if (reader.Name == _xml_element_HorizontalRightPosition)
		{
			_horizontalRightPosition = reader.ReadCIMElement<CIMGridZoneLabelPosition>();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Writes base elements first, then all seven members in the same order used by every other
	/// format in this class.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
	{
		base.WriteXmlElements(writer);

		//DynamicStringTemplate
		writer.WriteElement(_xml_element_DynamicStringTemplate, _dynamicStringTemplate);

		//VerticalTopPosition
		writer.WriteElement(_xml_element_VerticalTopPosition, _verticalTopPosition);

		//VerticalCenterPosition
		writer.WriteElement(_xml_element_VerticalCenterPosition, _verticalCenterPosition);

		//VerticalBottomPosition
		writer.WriteElement(_xml_element_VerticalBottomPosition, _verticalBottomPosition);

		//HorizontalLeftPosition
		writer.WriteElement(_xml_element_HorizontalLeftPosition, _horizontalLeftPosition);

		//HorizontalCenterPosition
		writer.WriteElement(_xml_element_HorizontalCenterPosition, _horizontalCenterPosition);

		//HorizontalRightPosition
		writer.WriteElement(_xml_element_HorizontalRightPosition, _horizontalRightPosition);
	}

	internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);

		// The template is written as a plain value and each position as a nested CIM object; the
		// keys are camel-case forms of the XML element names.
		jObject.AddValueProperty(_json_property_dynamicStringTemplate, _dynamicStringTemplate, true);
		jObject.AddCIMObjectProperty(_json_property_verticalTopPosition, _verticalTopPosition, settings);
		jObject.AddCIMObjectProperty(_json_property_verticalCenterPosition, _verticalCenterPosition, settings);
		jObject.AddCIMObjectProperty(_json_property_verticalBottomPosition, _verticalBottomPosition, settings);
		jObject.AddCIMObjectProperty(_json_property_horizontalLeftPosition, _horizontalLeftPosition, settings);
		jObject.AddCIMObjectProperty(_json_property_horizontalCenterPosition, _horizontalCenterPosition, settings);
		jObject.AddCIMObjectProperty(_json_property_horizontalRightPosition, _horizontalRightPosition, settings);
	}

	internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);

		// Reads the same seven keys the JSON writer above emits, with the template as a simple
		// member and the positions as nested CIM objects.
		jObject.TrySetSimpleMember(_json_property_dynamicStringTemplate, ref _dynamicStringTemplate);
		jObject.TrySetCIMObjectMember(_json_property_verticalTopPosition, ref _verticalTopPosition, settings);
		jObject.TrySetCIMObjectMember(_json_property_verticalCenterPosition, ref _verticalCenterPosition, settings);
		jObject.TrySetCIMObjectMember(_json_property_verticalBottomPosition, ref _verticalBottomPosition, settings);
		jObject.TrySetCIMObjectMember(_json_property_horizontalLeftPosition, ref _horizontalLeftPosition, settings);
		jObject.TrySetCIMObjectMember(_json_property_horizontalCenterPosition, ref _horizontalCenterPosition, settings);
		jObject.TrySetCIMObjectMember(_json_property_horizontalRightPosition, ref _horizontalRightPosition, settings);
	}

	/// <summary>
	/// Typed entry point that parses a JSON string into this type; settings may be left null.
	/// </summary>
	public static CIMGZDLabelGridLine FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMGZDLabelGridLine>(json, settings);

	public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
	public CIMGZDLabelGridLine Clone() => ProJsonUtils.Clone(this);

	/// <summary>
	/// After the base data, reads the template with the CharacterCount size type and then six CIM
	/// objects; the as casts turn a null entry or an object of another type into null. This
	/// sequence mirrors Serialize below, so adding a member means changing both at the same
	/// position.
	/// </summary>
	internal override void Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);

		_dynamicStringTemplate = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		_verticalTopPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
		_verticalCenterPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
		_verticalBottomPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
		_horizontalLeftPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
		_horizontalCenterPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
		_horizontalRightPosition = BinaryUtil.ReadCIMObject(reader) as CIMGridZoneLabelPosition;
	}

	internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	{
		// The identifier goes before any base data, and the base is passed false so the base
		// classes are asked not to write one of their own.
		if (writeCLSID)
			BinaryUtil.WriteGuid(CLSID, writer);

		base.Serialize(writer, false);

		// Must use the same CharacterCount size type as the reader, or the string length would be
		// misread and every later field would be read from the wrong offset.
		BinaryUtil.WriteString(_dynamicStringTemplate, writer, BinaryUtil.StringSizeType.CharacterCount);
		BinaryUtil.WriteCIMObject(_verticalTopPosition, writer);
		BinaryUtil.WriteCIMObject(_verticalCenterPosition, writer);
		BinaryUtil.WriteCIMObject(_verticalBottomPosition, writer);
		BinaryUtil.WriteCIMObject(_horizontalLeftPosition, writer);
		BinaryUtil.WriteCIMObject(_horizontalCenterPosition, writer);
		BinaryUtil.WriteCIMObject(_horizontalRightPosition, writer);
	}

	/// <summary>
	/// XML element names, also used as the property-change names raised by the setters above.
	/// </summary>
	private const string _xml_element_DynamicStringTemplate = "DynamicStringTemplate";
	private const string _xml_element_VerticalTopPosition = "VerticalTopPosition";
	private const string _xml_element_VerticalCenterPosition = "VerticalCenterPosition";
	private const string _xml_element_VerticalBottomPosition = "VerticalBottomPosition";
	private const string _xml_element_HorizontalLeftPosition = "HorizontalLeftPosition";
	private const string _xml_element_HorizontalCenterPosition = "HorizontalCenterPosition";
	private const string _xml_element_HorizontalRightPosition = "HorizontalRightPosition";
	/// <summary>
	/// JSON keys, the camel-case forms of the element names above.
	/// </summary>
	private const string _json_property_dynamicStringTemplate = "dynamicStringTemplate";
	private const string _json_property_verticalTopPosition = "verticalTopPosition";
	private const string _json_property_verticalCenterPosition = "verticalCenterPosition";
	private const string _json_property_verticalBottomPosition = "verticalBottomPosition";
	private const string _json_property_horizontalLeftPosition = "horizontalLeftPosition";
	private const string _json_property_horizontalCenterPosition = "horizontalCenterPosition";
	private const string _json_property_horizontalRightPosition = "horizontalRightPosition";

	/// <summary>
	/// Backing fields; each position may be null after binary reading when its entry is not a
	/// CIMGridZoneLabelPosition.
	/// </summary>
	private string _dynamicStringTemplate;
	private CIMGridZoneLabelPosition _verticalTopPosition;
	private CIMGridZoneLabelPosition _verticalCenterPosition;
	private CIMGridZoneLabelPosition _verticalBottomPosition;
	private CIMGridZoneLabelPosition _horizontalLeftPosition;
	private CIMGridZoneLabelPosition _horizontalCenterPosition;
	private CIMGridZoneLabelPosition _horizontalRightPosition;
}
}
