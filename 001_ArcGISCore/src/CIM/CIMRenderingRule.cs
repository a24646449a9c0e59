using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
using JsonPropertyAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Names a raster processing function, its output variable and its arguments. It is saved as
	/// XML, JSON and binary, and each format handles its fields independently.
	/// </summary>
	public class CIMRenderingRule : CIMObject
	{
		/// <summary>
		/// Written ahead of the binary payload when Serialize is called with writeCLSID true, and
		/// used to recognise this type when reading. It must stay fixed.
		/// </summary>
		internal static System.Guid CLSID { get; } = new Guid(0x0D9AD142u, 0xD4EC, 0x4B05, 0x83, 0x04, 0xF0, 0xBF, 0xD3, 0xFB, 0xBA, 0x52);

		#region Constants
		// CIMRenderingRule XML element names
		private const string _xml_element_Description = nameof(Description);
		private const string _xml_element_Name = nameof(Name);
		private const string _xml_element_VariableName = nameof(VariableName);
		private const string _xml_element_Arguments = nameof(Arguments);
		private const string _xml_element_Definition = nameof(Definition);

		// CIMRenderingRule JSON property names
		private const string _json_property_description = "description";
		private const string _json_property_name = "name";
		private const string _json_property_variableName = "variableName";
		private const string _json_property_arguments = "arguments";
		private const string _json_property_definition = "definition";
		#endregion

		#region Fields/Initialization
		private string _description;
		private string _name;
		private string _variableName;
		private Dictionary<string, object> _arguments;
		private string _definition;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a user-set description of the rendering rule
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		/// <summary>
		/// Gets or sets the name of the function to be executed
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// Gets or sets the name of the output variable
		/// </summary>
		public string VariableName
		{
			get { return _variableName; }
			set
			{
				_variableName = value;
				RaisePropertyChanged(_xml_element_VariableName);
			}
		}

		/// <summary>
		/// Gets or sets the map of arguments and their corresponding values that are applied to the function associated with this rendering rule
		/// </summary>
		public IDictionary<string, object> Arguments
		{
			get { return _arguments; }
			set
			{
				// The incoming map is copied, so later changes to the caller's dictionary do not
				// reach this object. The getter, however, returns the internal dictionary itself,
				// so edits made through it bypass RaisePropertyChanged. Null is kept as null.
				_arguments = value == null ? null : new Dictionary<string, object>(value);
				RaisePropertyChanged(_xml_element_Arguments);
			}
		}

		/// <summary>
		/// Gets or sets a string that represents the definition of the rendering rule
		/// </summary>
		public string Definition
		{
			get { return _definition; }
			set
			{
				_definition = value;
				RaisePropertyChanged(_xml_element_Definition);
			}
		}

		#endregion

		#region XML
		/// <summary>
		/// Checks for object-specific XML elements.
		/// </summary>
		/// <param name="reader">An open XML reader to load from.</param>
		/// <returns>True, if a known element is found, or false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Description)
				{
				_description = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
				{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VariableName)
				{
				_variableName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Arguments)
				{
				// XML reading assigns the dictionary directly and does not go through the copying
				// setter.
				_arguments = reader.ReadCIMPropertySetElement();
				return true;
			}

			if (reader.Name == _xml_element_Definition)
				{
				_definition = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Write the current object to an XML stream.
		/// </summary>
		/// <param name="writer">An open <see cref="XmlWriter"/> to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Description, _description);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_VariableName, _variableName);
			writer.WritePropertySet(_xml_element_Arguments, _arguments);
			writer.WriteElement(_xml_element_Definition, _definition);
		}

		#endregion

		#region JSON

		/// <summary>
		/// Serializes the current object to JSON format.
		/// </summary>
		/// <param name="jObject">JObject to serialize into</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The string fields are passed true as the third argument, unlike the typed default
			// values in CIMRasterVectorFieldColorizer.
			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_variableName, _variableName, true);
			jObject.AddDictionaryProperty(_json_property_arguments, _arguments, settings);
			jObject.AddValueProperty(_json_property_definition, _definition, true);
		}

		/// <summary>
		/// Deserializes the current object from JSON format.
		/// </summary>
		/// <param name="jObject">JObject to deserialize from</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_description, ref _description);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_variableName, ref _variableName);
			jObject.TrySetDictionaryMember(_json_property_arguments, ref _arguments, settings);
			jObject.TrySetSimpleMember(_json_property_definition, ref _definition);
		}

		/// <summary>
		/// Deserialize the JSON into a <see cref="CIMRenderingRule"/> object.
		/// </summary>
		public static CIMRenderingRule FromJson(string json, JsonDeserializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMRenderingRule>(json, settings);

		/// <summary>
		/// Converts the current CIM object to its JSON representation.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Returns a deep clone of the current <see cref="CIMRenderingRule"/>
		/// </summary>
		public CIMRenderingRule Clone() => ProJsonUtils.Clone(this);
		#endregion

		#region BIN

		/// <summary>
		/// The binary layout is positional. The three strings, the property set and the final
		/// string must be read in exactly the order Serialize writes them, and each string uses the
		/// character-count size prefix to match WriteString.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_variableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_arguments = BinaryUtil.ReadPropertySet(reader);
			_definition = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// As in Deserialize, the order and the CharacterCount size type must match the reader
		/// exactly. Only the outer type id is written; the base part is written without its own.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_variableName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WritePropertySet(_arguments, writer);
			BinaryUtil.WriteString(_definition, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
	}
}
