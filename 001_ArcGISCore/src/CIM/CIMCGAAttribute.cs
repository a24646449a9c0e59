/*
 * Holds a named attribute with an attribute type, one untyped value, an untyped value array and an
 * array row count, and converts it to and from XML, JSON and a binary stream. Each read and write
 * first hands off to the base object and then processes the five fields in the same order, which
 * the binary reader relies on. The enum type is stored as its member name in JSON and as its
 * integer in binary, so renaming members affects JSON data and renumbering them affects binary
 * data. Setters store the value and raise a change notification keyed by the XML element name.
 */
using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMCGAAttribute.
	/// </summary>
	public  class CIMCGAAttribute : CIMObject
	{
		/// <summary>
		/// XML element names, which also serve as the change-notification keys raised by the
		/// setters.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_CGAAttributeType = "CGAAttributeType";
		private const string _xml_element_Value = "Value";
		private const string _xml_element_Values = "Values";
		private const string _xml_element_ArrayRowCount = "ArrayRowCount";

		/// <summary>
		/// JSON property names; each is used by both Serialize and Deserialize, so both sides
		/// change together.
		/// </summary>
		private const string _json_property_name = "name";
		private const string _json_property_cGAAttributeType = "cGAAttributeType";
		private const string _json_property_value = "value";
		private const string _json_property_values = "values";
		private const string _json_property_arrayRowCount = "arrayRowCount";

		private string _name;
		private CGAAttributeType _cGAAttributeType;
		/// <summary>
		/// Value and Values are typed as object, so their runtime types decide how the XML, JSON
		/// and variant helpers encode them.
		/// </summary>
		private object _value;
		private object[] _values;
		/// <summary>
		/// Starts at 1, and the JSON Serialize passes 1 as its default, so the two must be kept
		/// equal.
		/// </summary>
		private int _arrayRowCount = 1;
		
		/// <summary>
		/// (Get or Set) Name
		/// </summary>
		public string Name 
		{ 
			get { return _name; } 
			set { _name = value; RaisePropertyChanged(_xml_element_Name); } 
		}

		/// <summary>
		/// (Get or Set) CGAAttributeType
		/// </summary>
		public CGAAttributeType CGAAttributeType 
		{ 
			get { return _cGAAttributeType; } 
			set { _cGAAttributeType = value; RaisePropertyChanged(_xml_element_CGAAttributeType); } 
		}

		/// <summary>
		/// (Get or Set) Value
		/// </summary>
		public object Value 
		{ 
			get { return _value; } 
			set { _value = value; RaisePropertyChanged(_xml_element_Value); } 
		}

		/// <summary>
		/// (Get or Set) Values
		/// </summary>
		public object[] Values 
		{ 
			get { return _values; } 
			// The setter keeps the caller's array reference, so later changes to that array's
			// elements show up here without a notification.
			set { _values = value; RaisePropertyChanged(_xml_element_Values); } 
		}

		/// <summary>
		/// (Get or Set) ArrayRowCount
		/// </summary>
		public int ArrayRowCount 
		{ 
			get { return _arrayRowCount; } 
			set { _arrayRowCount = value; RaisePropertyChanged(_xml_element_ArrayRowCount); } 
		}

		#region Xml Methods

		// xml class identifier GUID
		internal static Guid CLSID {get;} = new Guid("{BABDD808-D4A1-446D-8004-DFB190759158}");

		/// <summary>
		/// Reads a single xml element
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Inherited elements are tried first; only names the base rejects reach the checks
			// below.
			if ( base.ReadXmlElement(reader) )
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = ((XmlReader)reader).ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_CGAAttributeType)
			{
				_cGAAttributeType = ((XmlReader)reader).ReadBasicElement<CGAAttributeType>();
				return true;
			}

			if (reader.Name == _xml_element_Value)
			{
				// Only object is requested here, so the XML helper decides the runtime type of the
				// result.
				_value = ((XmlReader)reader).ReadBasicElement<object>();
				return true;
			}

			if (reader.Name == _xml_element_Values)
			{
				_values = ((XmlReader)reader).ReadAnyTypeArrayElement();
				return true;
			}

			if (reader.Name == _xml_element_ArrayRowCount)
			{
				_arrayRowCount = ((XmlReader)reader).ReadBasicElement<int>();
				return true;
			}

			// False lets the caller handle or skip an element this class does not know.
			return false;
		}

		/// <summary>
		/// Write xml elements
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			((XmlWriter)writer).WriteElement(_xml_element_Name, _name, false);
			((XmlWriter)writer).WriteElement(_xml_element_CGAAttributeType, _cGAAttributeType, false);
			((XmlWriter)writer).WriteElement(_xml_element_Value, _value, false);
			((XmlWriter)writer).WriteArrayElement(_xml_element_Values, _values, false);
			((XmlWriter)writer).WriteElement(_xml_element_ArrayRowCount, _arrayRowCount, false);
		}

		#endregion

		#region Json Methods

		/// <summary>
		/// Write json serialization to the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			// Stored as the enum member's name through ToString; a value with no named member
			// becomes its number as text. Deserialize reads it back with TrySetEnumMember.
			jObject[_json_property_cGAAttributeType] = _cGAAttributeType.ToString();
			jObject.AddObjectProperty(_json_property_value, _value);
			jObject.AddSimpleArrayProperty(_json_property_values, _values);
			// Passing 1 matches the field initializer for the row count.
			jObject.AddValueProperty(_json_property_arrayRowCount, _arrayRowCount, 1, settings);
		}

		/// <summary>
		/// Read json serialization from the json container
		/// </summary>
		/// <param name="jObject"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The fields are read under the same property names that Serialize writes.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetEnumMember(_json_property_cGAAttributeType, ref _cGAAttributeType);
			jObject.TrySetObjectMember(_json_property_value, ref _value);
			jObject.TrySetObjectArrayMember(_json_property_values, ref _values, settings);
			jObject.TrySetSimpleMember(_json_property_arrayRowCount, ref _arrayRowCount);
		}

		/// <summary>
		/// Creates a new CIMCGAAttribute from a json document
		/// </summary>
		public static CIMCGAAttribute FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMCGAAttribute>(json, settings);
		}
		/// <summary>
		/// Returns a Json formatted string
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a clone of this instance
		/// </summary>
		public CIMCGAAttribute Clone()
		{
			return ProJsonUtils.Clone<CIMCGAAttribute>(this);
		}

		#endregion Json Methods

		#region Binary Methods

		/// <summary>
		/// Reads the class properties from a binary stream
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Fields follow the base fields in the order Serialize writes them; the CLSID must
			// already have been consumed by the caller.
			base.Deserialize(reader);
			// The string uses a character-count length prefix, the same size type Serialize
			// writes.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// A plain cast accepts any integer, including one that matches no defined member.
			_cGAAttributeType = (CGAAttributeType)reader.ReadInt32();
			_value = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
			_values = BinaryUtil.ReadVariantArray(reader);
			_arrayRowCount = reader.ReadInt32();
		}

		/// <summary>
		/// Writes the class properties to a binary stream
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Written only by the outermost call; base gets false so the GUID precedes all
			// inherited fields exactly once.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 writes the enum's underlying integer, which the reader casts back.
			writer.Write(Convert.ToInt32(_cGAAttributeType));
			BinaryUtil.WriteVariant(_value, writer, BinaryUtil.VariantFlags.Default);
			BinaryUtil.WriteSimpleArray(_values, writer);
			writer.Write(_arrayRowCount);
		}

		#endregion

	}
}
