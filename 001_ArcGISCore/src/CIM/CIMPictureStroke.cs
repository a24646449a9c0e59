/*
 * Holds the settings of a stroke drawn by repeating an image along a line: the image URL, color
 * substitutions, texture filter and tint color. It converts them to and from XML, JSON and a
 * binary stream. Setters raise change notifications, while the three readers assign fields
 * directly without notifying. Every format method handles the base class first, then these four
 * members in one fixed order, and each reader must match its writer's order.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>A stroke that is drawn with a repeated picture stroked along a line</summary>
	public class CIMPictureStroke : CIMStroke
	{
		#region Constants
		private const string _xml_element_ColorSubstitutions = "ColorSubstitutions";
		private const string _xml_element_TextureFilter = "TextureFilter";
		private const string _xml_element_URL = "URL";
		private const string _xml_element_TintColor = "TintColor";

		private const string _json_property_colorSubstitutions = "colorSubstitutions";
		private const string _json_property_textureFilter = "textureFilter";
		private const string _json_property_url = "url";
		private const string _json_property_tintColor = "tintColor";
		#endregion

		#region Fields
		private CIMColorSubstitution[] _colorSubstitutions;
		private TextureFilter _textureFilter;
		private string _uRL;
		private CIMColor _tintColor;

		/// <summary>
		/// Type identifier written before the fields by binary Serialize when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("77DF6AF9-F3ED-43E1-BBB1-10A0C6D1C03A");
		#endregion // Fields

		/// <summary>An optional list of color replacements</summary>
		public CIMColorSubstitution[] ColorSubstitutions
		{
			get { return _colorSubstitutions; }
			set
			{
				_colorSubstitutions = value;
				RaisePropertyChanged(_xml_element_ColorSubstitutions);
			}
		}

		/// <summary>The texture filter used when drawing the stroke.</summary>
		public TextureFilter TextureFilter
		{
			get { return _textureFilter; }
			set
			{
				_textureFilter = value;
				RaisePropertyChanged(_xml_element_TextureFilter);
			}
		}

		/// <summary>Url to the image used as the stroke</summary>
		public string URL
		{
			get { return _uRL; }
			set
			{
				_uRL = value;
				RaisePropertyChanged(_xml_element_URL);
			}
		}

		/// <summary>Color tint to apply to the image</summary>
		public CIMColor TintColor
		{
			get { return _tintColor; }
			set
			{
				_tintColor = value;
				RaisePropertyChanged(_xml_element_TintColor);
			}
		}

		/// <summary>
		/// The base class is tried first. A matching element name fills its field and returns true,
		/// and any other name returns false for the caller to handle.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ColorSubstitutions)
			{
				_colorSubstitutions = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMColorSubstitution>();
				return true;
			}
			if (reader.Name == _xml_element_TextureFilter)
			{
				_textureFilter = reader.ReadBasicElement<ArcGIS.Core.CIM.TextureFilter>();
				return true;
			}
			if (reader.Name == _xml_element_URL)
			{
				_uRL = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_TintColor)
			{
				_tintColor = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the base elements, then all four members of this type in a fixed order.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_ColorSubstitutions, _colorSubstitutions);
			writer.WriteElement(_xml_element_TextureFilter, _textureFilter);
			writer.WriteElement(_xml_element_URL, _uRL);
			writer.WriteElement(_xml_element_TintColor, _tintColor);
		}


		#region Constructors
		public CIMPictureStroke() { }
		#endregion

		#region Json

		/// <summary>
		/// The texture filter is always emitted as its enum member name, which Deserialize parses
		/// back by name.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_colorSubstitutions, _colorSubstitutions, settings);
			jObject[_json_property_textureFilter] = _textureFilter.ToString();
			jObject.AddValueProperty(_json_property_url, _uRL, true);
			jObject.AddCIMObjectProperty(_json_property_tintColor, _tintColor, settings);
		}

		/// <summary>
		/// Fills the fields directly by JSON name after the base members, bypassing the setters, so
		/// no change notifications are raised.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectArrayMember(_json_property_colorSubstitutions, ref _colorSubstitutions, settings);
			jObject.TrySetEnumMember(_json_property_textureFilter, ref _textureFilter);
			jObject.TrySetSimpleMember(_json_property_url, ref _uRL);
			// Unlike the ref-based calls above it, the tint field is reassigned from this call's
			// result on every deserialize.
			_tintColor = jObject.TryGetCIMColorMember(_json_property_tintColor, settings);
		}


		public static CIMPictureStroke FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPictureStroke>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMPictureStroke Clone()
		{
			return ProJsonUtils.Clone<CIMPictureStroke>(this);
		}

		#endregion

        #region Binary Serialization/Deserialization

		/// <summary>
		/// Reads no GUID, so the stream must be past the CLSID already. The order must mirror
		/// Serialize: base, substitutions, filter as Int32, URL with a character-count prefix, then
		/// tint. A stored object that is not a CIMColor becomes null through the as-cast.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray(ref _colorSubstitutions, reader);
			_textureFilter = (TextureFilter)reader.ReadInt32();
			_uRL = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_tintColor = reader.ReadCIMObject() as ArcGIS.Core.CIM.CIMColor;
		}

		/// <summary>
		/// Writes the CLSID only when asked, and calls the base with false. The result is a single
		/// leading GUID, followed by the base fields and then this type's fields in the order
		/// Deserialize reads them.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(_colorSubstitutions, writer);
			writer.Write(Convert.ToInt32(_textureFilter));
			BinaryUtil.WriteString(_uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_tintColor, writer);
		}
		#endregion
	}
}
