/*
 * Holds a named group of link chart filters that can be switched on or off, and moves it between
 * four forms: XML through ReadXmlElement and WriteXmlElements, a JSON object through the Serialize
 * and Deserialize overloads that take a JObject, a JSON string through FromJson and ToJson, and a
 * binary stream through the overloads that take a BinaryReader or BinaryWriter. Each reader and
 * writer first hands off to the CIMObject base, then handles the five members ID, Name,
 * Description, Enabled and Filters. The binary reader and writer must visit those members in the
 * same order, since the stream carries no names. Property setters raise change notices, but the
 * readers set the fields directly and raise none.
 */
using System;

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMLinkChartFilterGroup
	/// </summary>
	public class CIMLinkChartFilterGroup : CIMObject
	{
		#region protected fields
		private const string _xml_element_ID = "ID";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_Enabled = "Enabled";
		private const string _xml_element_Filters = "Filters";

		private const string _json_property_iD = "iD";
		private const string _json_property_name = "name";
		private const string _json_property_description = "description";
		private const string _json_property_enabled = "enabled";
		private const string _json_property_filters = "filters";

		private string _iD;
		private string _name;
		private string _description;
		/// <summary>
		/// Enabled starts true, so a new group is active until told otherwise; the JSON writer
		/// below is passed the same true.
		/// </summary>
		private bool _enabled = true;
		/// <summary>
		/// The array is stored and returned by reference, with no copy, so changing an element in
		/// place raises no change notice; only assigning a new array through Filters does.
		/// </summary>
		private CIMLinkChartFilter[] _filters;

		#endregion

		#region public properties
		public string ID
		{
			get
			{
				return _iD;
			}
			set
			{
				_iD = value;
				// Each setter stores the value and then raises the change under its XML element
				// name, which is spelled the same as the property name.
				RaisePropertyChanged(_xml_element_ID);
			}
		}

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

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				RaisePropertyChanged(_xml_element_Enabled);
			}
		}

		public CIMLinkChartFilter[] Filters
		{
			get
			{
				return _filters;
			}
			set
			{
				_filters = value;
				RaisePropertyChanged(_xml_element_Filters);
			}
		}

		#endregion

		#region Read Xml

		/// <summary>
		/// Called for each XML child element; it returns true when the element was consumed. The
		/// base class gets the first chance, and false tells the caller that the name matched none
		/// of this type's elements.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_ID)
			{
				// Reading fills the field directly and bypasses the setter, so no change notice
				// fires while a document loads.
				_iD = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{
				_name = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Description)
			{
				_description = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Enabled)
			{
				_enabled = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Filters)
			{
				_filters = (CIMLinkChartFilter[])reader.ReadCIMArrayElement<CIMLinkChartFilter>();
				return true;
			}

			return false;
		}

		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_ID, _iD, false);
			writer.WriteElement<string>(_xml_element_Name, _name, false);
			writer.WriteElement<string>(_xml_element_Description, _description, false);
			writer.WriteElement<bool>(_xml_element_Enabled, _enabled, false);
			writer.WriteArrayElement<CIMLinkChartFilter>(_xml_element_Filters, _filters, false);
		}

		#endregion

		#region Serialize

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// JSON keys are the lower camel-case constants above, so for example the ID goes out
			// under "iD", and Deserialize looks up the same keys.
			jObject.AddValueProperty(_json_property_iD, _iD, true);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_filters, _filters, settings);
		}

		#endregion

		#region Deserialize

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD);
			jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
			jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
			jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref _enabled);
			jObject.TrySetCIMObjectArrayMember<CIMLinkChartFilter>(_json_property_filters, ref _filters, settings);
		}

		#endregion

		#region JSON Methods

		/// <summary>
		/// Creates a CIMLinkChartFilterGroup instance from JSON.
		/// </summary>
		/// <param name="json">The json string to serialize.</param>
		/// <param name="settings">The deserialization settings. If null, the default settings are used.</param>
		/// <returns>A CIMLinkChartFilterGroup serialized from JSON.</returns>
		public static CIMLinkChartFilterGroup FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLinkChartFilterGroup>(json, settings);
		}

		/// <summary>
		/// Serializes the instance into JSON.
		/// </summary>
		/// <param name="settings">The serialization settings to use. If left null, the default settings are used.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones the instance into a new instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		public CIMLinkChartFilterGroup Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Native Methods

		/// <summary>
		/// Reads the members in exactly the order Serialize writes them: the base part first, then
		/// ID, Name, Description, Enabled and Filters. Strings use the CharacterCount size type on
		/// both sides, so each length prefix is read the same way it was written.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			_iD = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_description = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_enabled = reader.ReadVariantBool(true);
			BinaryUtil.ReadCIMObjectArray<CIMLinkChartFilter>(ref _filters, reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The class id is written only when asked for, and the base call always passes false,
			// so only this type's writeCLSID choice decides whether an id leads the record.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_enabled, writer);
			BinaryUtil.WriteCIMObjectArray<CIMLinkChartFilter>(_filters, writer);
		}

		/// <summary>
		/// Fixed identifier written ahead of a group's binary record when writeCLSID is true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(627394597, 48813, 17877, 128, 53, 136, 119, 244, 83, 22, 106);

		#endregion
	}
}
