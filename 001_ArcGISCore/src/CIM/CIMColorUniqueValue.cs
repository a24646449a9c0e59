using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIMColor values assigned to unique value  
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class CIMColorUniqueValue : CIMObject
	{
		#region ReadXml elements
		/// <summary>
		/// The XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML and the change notification.
		/// </summary>
		private const string _xml_element_Value = "Value";
		private string _value;
		private const string _xml_element_Label = "Label";
		private string _label;
		private const string _xml_element_Description = "Description";
		private string _description;
		private const string _xml_element_Color = "Color";
		private CIMColor _color;
		private const string _xml_element_Visible = "Visible";
		/// <summary>
		/// New instances start visible. Binary reads also pass true to ReadVariantBool.
		/// </summary>
		private bool _visible = true;
		#endregion

		public CIMColorUniqueValue() { }

		/// <summary>
		/// Value data value
		/// </summary>
		public string Value
		{
			get { return this._value; }
			set
			{
				this._value = value;
				// Only the setters raise change notifications. XML, JSON and binary reads assign
				// the fields directly, so loading raises none.
				this.RaisePropertyChanged(_xml_element_Value);
			}
		}

		/// <summary>
		/// Label 
		/// </summary>
		public string Label
		{
			get { return this._label; }
			set
			{
				this._label = value;
				this.RaisePropertyChanged(_xml_element_Label);
			}
		}

		/// <summary>
		/// Description 
		/// </summary>
		public string Description
		{
			get { return this._description; }
			set
			{
				this._description = value;
				this.RaisePropertyChanged(_xml_element_Description);
			}
		}

		/// <summary>
		/// Color 
		/// </summary>
		[ElementInfo()]
		public CIMColor Color
		{
			get { return this._color; }
			set
			{
				this._color = value;
				this.RaisePropertyChanged(_xml_element_Color);
			}
		}

		/// <summary>
		/// Visible property 
		/// </summary>
		public bool Visible
		{
			get { return this._visible; }
			set
			{
				this._visible = value;
				this.RaisePropertyChanged(_xml_element_Visible);
			}
		}

		/// <summary>
		/// Override for XmlReader deserialization.
		/// Return true if derived class has this property; otherwise call base class.
		/// </summary>
		/// <param name="reader">XmlReader instance</param>
		/// <returns>True if derived class has this property; false if not and so calls base.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so its names take priority
			// over the ones matched here.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Value)
			{
				this._value = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Label)
			{
				this._label = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Description)
			{
				this._description = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Color)
			{
				this._color = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				this._visible = reader.ReadBasicElement<bool>();
				return true;
			}

			// Returning false leaves an unknown element for the caller to deal with.
			return false;
		}

		/// <summary>
		/// Override for writing out XML.
		/// </summary>
		/// <param name="writer">XmlWriter instance</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The elements are written in the same order that ReadXmlElement matches them. The
			// reader matches by name, not by position.
			writer.WriteElement<string>(_xml_element_Value, this._value, false);
			writer.WriteElement<string>(_xml_element_Label, this._label, false);
			writer.WriteElement<string>(_xml_element_Description, this._description, false);
			writer.WriteElement<CIMColor>(_xml_element_Color, this._color, false);
			writer.WriteElement<bool>(_xml_element_Visible, this._visible, false);
		}

		#region JSON
		/// <summary>
		/// The JSON keys are camel case, while the XML names are Pascal case. Each format has its
		/// own constants.
		/// </summary>
		private const string _json_property_value = "value";
		private const string _json_property_label = "label";
		private const string _json_property_description = "description";
		private const string _json_property_color = "color";
		private const string _json_property_visible = "visible";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_value, this._value, true);
			jObject.AddValueProperty(_json_property_label, this._label, true);
			jObject.AddValueProperty(_json_property_description, this._description, true);
			jObject.AddCIMObjectProperty(_json_property_color, this._color, settings);
			jObject.AddValueProperty(_json_property_visible, this._visible, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_value, ref this._value);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref this._label);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref this._description);
			// The other members go through TrySetSimpleMember, but the color is always replaced
			// with whatever TryGetCIMColorMember returns.
			this._color = jObject.TryGetCIMColorMember(_json_property_color, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_visible, ref this._visible);
		}

		/// <summary>
		/// Deserializes a JSON definition into the equivalent managed CIM object.
		/// </summary>
		/// <param name="json">JSON string defining the object.</param>
		/// <param name="settings">Reserved for future use.</param>
		/// <returns>CIM object corresponding to the provided JSON string.</returns>
		public static CIMColorUniqueValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMColorUniqueValue>(json, settings);
		}

		/// <summary>
		/// Instance overload of ToJson to support polymorphism.
		/// </summary>
		/// <param name="settings">Reserved for future use.</param>
		/// <returns>JSON string defining the current managed CIM object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMColorUniqueValue Clone()
		{
			// The copy is made by ProJsonUtils.Clone rather than by copying fields here.
			return ProJsonUtils.Clone<CIMColorUniqueValue>(this);
		}
		#endregion

		#region Binary encoding
		/// <summary>
		/// CIMColorUniqueValue's class identifier
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("{cc2d256b-6437-40eb-b35d-b6340a9b0c9d}");

		/// <summary>
		/// Deserialize the current instance from the stream.
		/// </summary>
		/// <param name="reader">The source of data.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary fields have no names and are read by position. This order must match
			// Serialize exactly: base, value, label, description, color, visible.
			base.Deserialize(reader);
			this._value = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// If the decoded object is not a CIMColor, the cast gives null.
			this._color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			this._visible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serialize the current instance to the stream.
		/// </summary>
		/// <param name="writer">The target of the data.</param>
		/// <param name="writeCLSID">Flag indicating whether or not to write the class identifier first.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class identifier is written only when asked for. Deserialize does not read it,
			// so the reader must consume it before calling.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base is told not to write its own identifier, so at most one identifier comes
			// before the fields.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(this._value, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._label, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(this._color, writer);
			BinaryUtil.WriteVariantBool(this._visible, writer);
		}

		#endregion Binary encoding
	}
}
