using System;
using System.Xml;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a display unit used by the datum transformation plug-ins to transform M values.
	/// </summary>
	public class CIMDisplayUnit : CIMObject
	{
		#region Constants

		/// <summary>
		/// Written ahead of the fields in binary form; stored units are recognised by this value.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("7D568FC0-35F7-4434-B45A-6E3FB2DABC3B");

		private const string _xml_element_WKID = "WKID";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_PluralName = "PluralName";
		private const string _xml_element_AbbreviationName = "AbbreviationName";
		private const string _xml_element_Format = "Format";

		/// <summary>
		/// The JSON key is "wKID", with a lowercase w, because it is derived from the field name;
		/// changing it breaks existing JSON.
		/// </summary>
		private const string _json_property_wKID = "wKID";
		private const string _json_property_name = "name";
		private const string _json_property_pluralName = "pluralName";
		private const string _json_property_abbreviationName = "abbreviationName";
		private const string _json_property_format = "format";

		#endregion Constants

		#region Member Variables

		/// <summary>
		/// -1 is the default; JSON serialization omits wKID when it equals -1, so the default must
		/// stay in step with that call.
		/// </summary>
		private int _wKID = -1;
		private string _name;
		private string _pluralName;
		private string _abbreviationName;
		private CIMNumberFormat _format;

		#endregion Member Variables

		#region Public Properties

		/// <summary>
		/// The WKID of the display unit.
		/// </summary>
		public int WKID
		{
			get
			{
				return _wKID;
			}
			set
			{
				_wKID = value;
				RaisePropertyChanged(_xml_element_WKID);
			}
		}

		/// <summary>
		/// The name of the display unit.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// The plural name of the display unit.
		/// </summary>
		public string PluralName
		{
			get
			{
				return _pluralName;
			}
			set
			{
				_pluralName = value;
				RaisePropertyChanged(_xml_element_PluralName);
			}
		}

		/// <summary>
		/// The abbreviated name of the display unit.
		/// </summary>
		public string AbbreviationName
		{
			get
			{
				return _abbreviationName;
			}
			set
			{
				_abbreviationName = value;
				RaisePropertyChanged(_xml_element_AbbreviationName);
			}
		}

		/// <summary>
		/// Format for M values of the display unit.
		/// </summary>
		public CIMNumberFormat Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				RaisePropertyChanged(_xml_element_Format);
			}
		}

		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// This is called when the current xml element can't be deserialized by the base class.
		/// By default all elements are handled by the base class. Base classes override
		/// this method and provide a custom deserialization mechanism.
		/// </summary>
		/// <param name="reader">xml input stream</param>
		/// <returns>true if the current element is supported otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_WKID)
			{
				// The element text must parse as a 32-bit integer.
				_wKID = reader.ReadBasicElement<System.Int32>();
				return true;
			}
			else if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_PluralName)
			{
				_pluralName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_AbbreviationName)
			{
				_abbreviationName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Format)
			{
				_format = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the xml elements of this instance after those of the base class.
		/// </summary>
		/// <param name="writer">xml output stream</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// WKID is always written to XML even at -1, unlike JSON, which drops the default
			// value.
			writer.WriteElement(_xml_element_WKID, _wKID, false);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_PluralName, _pluralName, false);
			writer.WriteElement(_xml_element_AbbreviationName, _abbreviationName, false);
			writer.WriteElement(_xml_element_Format, _format, false);
		}

		#endregion Protected Methods

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Passing -1 as the default ties JSON output to the field's initial value; changing
			// one without the other changes what a round trip produces.
			jObject.AddValueProperty(_json_property_wKID, _wKID, -1, settings);
			// The true flag is passed for each string property; this method treats all three names
			// the same way.
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_pluralName, _pluralName, true);
			jObject.AddValueProperty(_json_property_abbreviationName, _abbreviationName, true);
			jObject.AddCIMObjectProperty(_json_property_format, _format, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// An absent "wKID" key leaves the field at -1, or at whatever value it already had.
			jObject.TrySetSimpleMember(_json_property_wKID, ref _wKID);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_pluralName, ref _pluralName);
			jObject.TrySetSimpleMember(_json_property_abbreviationName, ref _abbreviationName);
			jObject.TrySetCIMObjectMember(_json_property_format, ref _format, settings);
		}

		//Expose public FromJson/ToJson static methods as syntactic sugar, since ArcGIS.Core
		//doesn't support JsonProperty/SerializationBinder etc. Avoids the need for wrapper methods
		//in Pro and elsewhere. The methods add no new functionality and merely forward onto
		//existing internal serialization/deserialization infrastructure.

		/// <summary>
		/// Populate a CIM instance using a JSON encoded string.
		/// </summary>
		/// <param name="json">JSON encoded string.</param>
		/// <param name="settings">Settings to use to control JSON deserialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>CIM instance.</returns>
		public static CIMDisplayUnit FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMDisplayUnit>(json, settings);
		}

		/// <summary>
		/// Serialize the CIMDisplayUnit instance as a JSON encoded string.
		/// </summary>
		/// <param name="settings">Settings to use to control JSON serialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Newtonsoft supports a ToJson method on JToken and derived classes. However to be consistent with FromJson we need to
			// implement a static helper due to the fact that we're implementing our own IJsonSerializable implementation.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone the specified instance..
		/// </summary>
		/// <returns>Copy of this CIMDisplayUnit instance.</returns>
		public CIMDisplayUnit Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion JSON Serialization

		#region Binary Deserialization

		/// <summary>
		/// Deserializes a CIMDisplayUnit.
		/// </summary>
		/// <param name="reader">stream to read from</param>
		/// <remarks>
		/// Call this method to deserialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for deserializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Field order here must match Serialize exactly: WKID, name, plural name,
			// abbreviation, format.
			_wKID = reader.ReadInt32();
			// Strings are prefixed with a character count, not a byte count; reader and writer
			// must use the same size type.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_pluralName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_abbreviationName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Yields null if the stored object is missing or is not a CIMNumberFormat.
			_format = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
		}

		#endregion Binary Deserialization

		#region Binary Serialization

		/// <summary>
		/// Serializes a CIMDisplayUnit.
		/// </summary>
		/// <remarks>
		/// Call this method to serialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for serializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		/// <param name="writer">writer to write into</param>
		/// <param name="writeCLSID">whether or not to write out the CLSID.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			// Written as a raw 4-byte integer with no marker, so reordering these writes corrupts
			// every later field.
			writer.Write(_wKID);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_pluralName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_abbreviationName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_format, writer);
		}

		#endregion Binary Serialization

		#region Constructors

		/// <summary>
		/// Create an instance of the CIMDisplayUnit.
		/// </summary>
		public CIMDisplayUnit()
		{
		}

		#endregion Constructors
	}
}
