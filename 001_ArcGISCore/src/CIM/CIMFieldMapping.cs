/*
 * Holds a source URI, a target URI and an optional expression that together describe how an
 * attribute in a source class maps to one in a target class, and carries these three values
 * through XML, JSON and a binary stream. Each format's read and write methods hand off to the base
 * class first and then handle the three values. The binary reader and writer depend on a fixed
 * order and must be changed together. Setters raise change notifications, but every reader assigns
 * the fields directly and raises none.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Schema;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
/// <summary>
/// Defines how attributes in a source class are mapped to a target class.
/// </summary>

public class CIMFieldMapping : CIMObject
{
    /// <summary>
    /// Element name of one field mapping in an array (CIMMap.FieldMappings).
    /// </summary>
    internal const string ElementName = "CIMFieldMapping";


	#region XML Element(s)
	/// <summary>
	/// These names serve both as the XML tags matched and written below and as the property names
	/// sent with change notifications, so renaming one changes the stored format too.
	/// </summary>
	private const string _xml_element_SourceURI = "SourceURI";
	private const string _xml_element_TargetURI = "TargetURI";
	private const string _xml_element_MappingExpressionInfo = "MappingExpressionInfo";
	#endregion

	#region Get & Set Properites
	#endregion

	#region Field(s)
	/// <summary>
	/// No initializer is given, so all three start as null until a setter or a reader fills them.
	/// </summary>
	private string _sourceURI;
	private string _targetURI;
	private CIMExpressionInfo _mappingExpressionInfo;
	#endregion


	#region Property(s)
	/// <summary>
	/// Gets or sets the the source URI.
	/// </summary>
	public string SourceURI
	{
		get
		{
			return _sourceURI;
		}
		set
		{
			_sourceURI = value;
			RaisePropertyChanged(_xml_element_SourceURI);
		}
	}
	/// <summary>
	/// Gets or sets the target URI.
	/// </summary>
	public string TargetURI
	{
		get
		{
			return _targetURI;
		}
		set
		{
			_targetURI = value;
			RaisePropertyChanged(_xml_element_TargetURI);
		}
	}
	/// <summary>
	/// Gets or sets the mapping expression if required.
	/// </summary>
	public CIMExpressionInfo MappingExpressionInfo
	{
		get
		{
			return _mappingExpressionInfo;
		}
		set
		{
			_mappingExpressionInfo = value;
			RaisePropertyChanged(_xml_element_MappingExpressionInfo);
		}
	}
	#endregion



	#region XML Serialization Interface Implementation
	/// <summary>
	/// The base class gets the first chance at each child element; this override then claims it
	/// only if its tag matches one of the three names, and returns false otherwise.
	/// </summary>
	protected override bool ReadXmlElement(XmlReader reader)
	{
		if (base.ReadXmlElement(reader))
			return true;

		if (reader.Name == _xml_element_SourceURI)
		{
			_sourceURI = XmlReaderExtensions.ReadBasicElement<System.String>(reader);
			return true;
		}
		if (reader.Name == _xml_element_TargetURI)
		{
			_targetURI = XmlReaderExtensions.ReadBasicElement<System.String>(reader);
			return true;
		}
		if (reader.Name == _xml_element_MappingExpressionInfo)
		{
			_mappingExpressionInfo = XmlReaderExtensions.ReadCIMElement<CIMExpressionInfo>(reader);
			return true;
		}
		return false;
	}
	/// <summary>
	/// The reader matches by tag name, so this order only fixes how output looks and is not one the
	/// reader relies on.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
	{
		base.WriteXmlElements(writer);

		XmlWriterExtensions.WriteElement<System.String>(writer, _xml_element_SourceURI, SourceURI, false);
		XmlWriterExtensions.WriteElement<System.String>(writer, _xml_element_TargetURI, TargetURI, false);
		XmlWriterExtensions.WriteElement<CIMExpressionInfo>(writer, _xml_element_MappingExpressionInfo, MappingExpressionInfo, false);
	}
	#endregion

	#region JSON Serialization Interface Implementation
	#region JSON Property Name(s)
	private const string _json_property_sourceURI = "sourceURI";
	private const string _json_property_targetURI = "targetURI";
	private const string _json_property_mappingExpressionInfo = "mappingExpressionInfo";
	#endregion JSON Property Name(s)

	/// <summary>
	/// The expression goes through AddCIMObjectProperty because it is a nested CIM object, while
	/// the URIs are simple values.
	/// </summary>
	internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);
		jObject.AddValueProperty(_json_property_sourceURI, _sourceURI, true);
		jObject.AddValueProperty(_json_property_targetURI, _targetURI, true);
		jObject.AddCIMObjectProperty(_json_property_mappingExpressionInfo, _mappingExpressionInfo, settings);
	}

	internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);
		JsonUtils.TrySetSimpleMember(jObject, _json_property_sourceURI, ref _sourceURI);
		JsonUtils.TrySetSimpleMember(jObject, _json_property_targetURI, ref _targetURI);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_mappingExpressionInfo, ref _mappingExpressionInfo, settings);
	}

	/// <summary>
	/// Creates an instance of the class from a JSON string.
	/// </summary>
	/// <param name="json">The JSON string.</param>
	/// <returns>An instance of the class.</returns>
	public static CIMFieldMapping FromJson(string json, JsonDeserializationSettings settings = null)
	{
		return JsonUtils.FromJson<CIMFieldMapping>(json, settings);
	}

	/// <summary>
	/// Serializes the object to a JSON string.
	/// </summary>
	/// <returns>JSON.</returns>
	public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}
	
	/// <summary>
	/// Creates a deep copy of the object.
	/// </summary>
	/// <returns>Copy of object.</returns>
	public CIMFieldMapping Clone()
	{
		return ProJsonUtils.Clone<CIMFieldMapping>(this);
	}
	#endregion JSON Serialization Interface Implementation

	#region Binary Serialization Interface Implementation
	internal static Guid CLSID { get; } = new Guid(0x5380A00F, 0x4F5A, 0x448D, 0xAD, 0x68, 0x72, 0x59, 0xDB,
									 0x47, 0xA0, 0x7D);

	/// <summary>
	/// Reads must follow exactly the order Serialize writes: base data, source URI, target URI,
	/// then the expression; swapping any two would misread the stream.
	/// </summary>
	internal override void Deserialize(BinaryReader reader) {
		base.Deserialize(reader);
		// Both strings use the CharacterCount size type, matching the writer; a different type on
		// either side would misread the length prefix.
		_sourceURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		_targetURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		// The as cast gives null rather than throwing if the stored object is of another type.
		_mappingExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
	}

	/// <summary>
	/// The class GUID is written only by the outermost call, and the base is called with false so
	/// no second GUID follows it.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
		if (writeCLSID)
			BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);
		BinaryUtil.WriteString(_sourceURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		BinaryUtil.WriteString(_targetURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		BinaryUtil.WriteCIMObject(_mappingExpressionInfo, writer);
	}
	#endregion Binary Serialization Interface Implementation
}
}
