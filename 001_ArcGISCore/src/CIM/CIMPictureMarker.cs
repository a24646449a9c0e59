/*
 * Holds the settings of a picture-based marker and converts them to and from XML, JSON and a
 * binary stream. The settings are the image URL, color substitutions, tint, texture filter,
 * extrusion depth, horizontal scale, vertical orientation and animation properties. Property
 * setters store the value and then raise a change notification. All the readers assign the backing
 * fields directly, so loading raises no notifications. Each format method handles the base class
 * first, then this type's members in one fixed order, and the binary reader must consume them in
 * exactly the order the writer emits them.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>A marker which is built from a picture defined by URL</summary>
	public class CIMPictureMarker : CIMMarker
	{
		#region Constants
		/// <summary>
		/// Each XML element name is also the name the matching property setter passes to
		/// RaisePropertyChanged, and it equals the property's own name, so renaming one constant
		/// changes both the XML tag and the notification.
		/// </summary>
		private const string _xml_element_ColorSubstitutions = "ColorSubstitutions";
		private const string _xml_element_Depth3D = "Depth3D";
		private const string _xml_element_InvertBackfaceTexture = "InvertBackfaceTexture";
		private const string _xml_element_ScaleX = "ScaleX";
		private const string _xml_element_TextureFilter = "TextureFilter";
		private const string _xml_element_TintColor = "TintColor";
		private const string _xml_element_URL = "URL";
		private const string _xml_element_VerticalOrientation3D = "VerticalOrientation3D";
		private const string _xml_element_AnimatedSymbolProperties = "AnimatedSymbolProperties";

		/// <summary>
		/// These camel-case names are what JSON Deserialize looks members up by, so changing one
		/// stops older JSON from filling that member.
		/// </summary>
		private const string _json_property_colorSubstitutions = "colorSubstitutions";
		private const string _json_property_depth3D = "depth3D";
		private const string _json_property_invertBackfaceTexture = "invertBackfaceTexture";
		private const string _json_property_scaleX = "scaleX";
		private const string _json_property_textureFilter = "textureFilter";
		private const string _json_property_tintColor = "tintColor";
		private const string _json_property_url = "url";
		private const string _json_property_verticalOrientation3D = "verticalOrientation3D";
		private const string _json_property_animatedSymbolProperties = "animatedSymbolProperties";

		#endregion

		#region Fields
		private CIMColorSubstitution[] _colorSubstitutions;
		private double _depth3D;
		/// <summary>
		/// These initializers match the defaults passed for the same members in JSON Serialize
		/// (true and 1.0); keep the two in step when changing either.
		/// </summary>
		private bool _invertBackfaceTexture = true;
		private double _scaleX = 1d;
		private TextureFilter _textureFilter;
		private CIMColor _tintColor;
		private string _uRL;
		private bool _verticalOrientation3D;
		private CIMAnimatedSymbolProperties _animatedSymbolProperties;

		/// <summary>
		/// Type identifier that binary Serialize writes ahead of the fields when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("5AB598A5-3FF9-4099-A4A5-BE82C22FE71B");
		#endregion // Fields

		/// <summary>An optional list of color replacements</summary>
		public CIMColorSubstitution[] ColorSubstitutions
		{
			get { return _colorSubstitutions; }
			// The caller's array reference is stored as is, so later edits to its elements raise
			// no change notification.
			set
			{
				_colorSubstitutions = value;
				RaisePropertyChanged(_xml_element_ColorSubstitutions);
			}
		}

		/// <summary>Depth of extrusion</summary>
		public double Depth3D
		{
			get { return _depth3D; }
			set
			{
				_depth3D = value;
				RaisePropertyChanged(_xml_element_Depth3D);
			}
		}

		/// <summary>Specifies whether backface textures are rendered on the opposite of their face -i.e. does not draw white</summary>
		public bool InvertBackfaceTexture
		{
			get { return _invertBackfaceTexture; }
			set
			{
				_invertBackfaceTexture = value;
				RaisePropertyChanged(_xml_element_InvertBackfaceTexture);
			}
		}

		/// <summary>Horizontal scaling</summary>
		public double ScaleX
		{
			get { return _scaleX; }
			set
			{
				_scaleX = value;
				RaisePropertyChanged(_xml_element_ScaleX);
			}
		}

		/// <summary>The texture filter used when drawing the marker.</summary>
		public TextureFilter TextureFilter
		{
			get { return _textureFilter; }
			set
			{
				_textureFilter = value;
				RaisePropertyChanged(_xml_element_TextureFilter);
			}
		}

		/// <summary>First pass color tinting to apply against the image after color conversion</summary>
		public CIMColor TintColor
		{
			get { return _tintColor; }
			set
			{
				_tintColor = value;
				RaisePropertyChanged(_xml_element_TintColor);
			}
		}

		/// <summary>Url to the image used by the marker</summary>
		public string URL
		{
			get { return _uRL; }
			set
			{
				_uRL = value;
				RaisePropertyChanged(_xml_element_URL);
			}
		}

		/// <summary>Specifies whether the pictures should rise towards the camera on a 3D map regardless of the orientation of the camera</summary>
		public bool VerticalOrientation3D
		{
			get { return _verticalOrientation3D; }
			set
			{
				_verticalOrientation3D = value;
				RaisePropertyChanged(_xml_element_VerticalOrientation3D);
			}
		}

		/// <summary>Allows the user to create 2d animations from mulitple images on a picture marker symbol. </summary>
		public CIMAnimatedSymbolProperties AnimatedSymbolProperties
		{
			get { return _animatedSymbolProperties; }
			set
			{
				_animatedSymbolProperties = value;
				RaisePropertyChanged(_xml_element_AnimatedSymbolProperties);
			}
		}

		/// <summary>
		/// Gives the base class the first chance at the current element, then matches the element
		/// name against this type's members. For example, an element named ScaleX is read as a
		/// double into _scaleX and the method returns true. An unknown name returns false so the
		/// caller can handle it.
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
			if (reader.Name == _xml_element_Depth3D)
			{
				_depth3D = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_InvertBackfaceTexture)
			{
				_invertBackfaceTexture = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleX)
			{
				_scaleX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_TextureFilter)
			{
				_textureFilter = reader.ReadBasicElement<ArcGIS.Core.CIM.TextureFilter>();
				return true;
			}
			if (reader.Name == _xml_element_TintColor)
			{
				_tintColor = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_URL)
			{
				_uRL = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_VerticalOrientation3D)
			{
				_verticalOrientation3D = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AnimatedSymbolProperties)
			{
				_animatedSymbolProperties = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMAnimatedSymbolProperties>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the base elements, then every member of this type in a fixed order, whether or
		/// not a value differs from its default.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_ColorSubstitutions, _colorSubstitutions);
			writer.WriteElement(_xml_element_Depth3D, _depth3D);
			writer.WriteElement(_xml_element_InvertBackfaceTexture, _invertBackfaceTexture);
			writer.WriteElement(_xml_element_ScaleX, _scaleX);
			writer.WriteElement(_xml_element_TextureFilter, _textureFilter);
			writer.WriteElement(_xml_element_TintColor, _tintColor);
			writer.WriteElement(_xml_element_URL, _uRL);
			writer.WriteElement(_xml_element_VerticalOrientation3D, _verticalOrientation3D);
			writer.WriteElement(_xml_element_AnimatedSymbolProperties, _animatedSymbolProperties);
		}


		#region Constructors
		public CIMPictureMarker() { }
		#endregion


	    #region Json

	    /// <summary>
	    /// Serializes the base members first. The value members pass a default (0.0, true, 1.0,
	    /// false) that equals the corresponding field's initial value.
	    /// </summary>
	    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	    {
	        base.Serialize(jObject, settings);

	        jObject.AddCIMObjectArrayProperty(_json_property_colorSubstitutions, _colorSubstitutions, settings);
            jObject.AddValueProperty(_json_property_depth3D, _depth3D, 0.0, settings);
            jObject.AddValueProperty(_json_property_invertBackfaceTexture, _invertBackfaceTexture, true, settings);
            jObject.AddValueProperty(_json_property_scaleX, _scaleX, 1.0, settings);
            // The filter is always written as its enum member name, and Deserialize reads it back
            // by name through TrySetEnumMember.
            jObject[_json_property_textureFilter] = _textureFilter.ToString();
            jObject.AddCIMObjectProperty(_json_property_tintColor, _tintColor, settings);
            jObject.AddValueProperty(_json_property_url, _uRL, true);
            jObject.AddValueProperty(_json_property_verticalOrientation3D, _verticalOrientation3D, false, settings);
            jObject.AddCIMObjectProperty(_json_property_animatedSymbolProperties, _animatedSymbolProperties, settings);

	    }

	    /// <summary>
	    /// Reads the base members, then this type's members by their JSON names, writing straight
	    /// into the fields and bypassing the setters and their notifications.
	    /// </summary>
	    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	    {
	        base.Deserialize(jObject, settings);

	        jObject.TrySetCIMObjectArrayMember(_json_property_colorSubstitutions, ref _colorSubstitutions, settings);
            jObject.TrySetSimpleMember(_json_property_depth3D, ref _depth3D);
            jObject.TrySetSimpleMember(_json_property_invertBackfaceTexture, ref _invertBackfaceTexture);
            jObject.TrySetSimpleMember(_json_property_scaleX, ref _scaleX);
            jObject.TrySetEnumMember(_json_property_textureFilter, ref _textureFilter);
            // Unlike the ref-based calls around it, the tint field is reassigned from this call's
            // result on every deserialize.
            _tintColor = jObject.TryGetCIMColorMember(_json_property_tintColor, settings);
            jObject.TrySetSimpleMember(_json_property_url, ref _uRL);
            jObject.TrySetSimpleMember(_json_property_verticalOrientation3D, ref _verticalOrientation3D);
            jObject.TrySetCIMObjectMember(_json_property_animatedSymbolProperties, ref _animatedSymbolProperties, settings);
	    }

	    public static CIMPictureMarker FromJson(string json, JsonDeserializationSettings settings = null)
	    {
	        return JsonUtils.FromJson<CIMPictureMarker>(json, settings);
	    }

	    public override string ToJson(JsonSerializationSettings settings = null)
	    {
	        return JsonUtils.ToJson(this, settings);
	    }

		/// <summary>
		/// The copy comes from ProJsonUtils.Clone applied to this instance.
		/// </summary>
		public CIMPictureMarker Clone()
		{
			return ProJsonUtils.Clone<CIMPictureMarker>(this);
		}

		#endregion

        #region Binary Serialization/Deserialization

	    /// <summary>
	    /// Reads no type GUID, so the stream must already be positioned past the CLSID that
	    /// Serialize writes. The read order must match Serialize exactly: base, substitutions,
	    /// depth, invert flag, scaleX, filter, tint, URL, vertical flag, animation.
	    /// </summary>
	    internal override void Deserialize(BinaryReader reader)
	    {
	        base.Deserialize(reader);
            BinaryUtil.ReadCIMObjectArray(ref _colorSubstitutions, reader);
            _depth3D = reader.ReadDouble();
            _invertBackfaceTexture = reader.ReadVariantBool(true);
            _scaleX = reader.ReadDouble();
            // The filter is stored as the Int32 value of the enum. Casting does not validate it,
            // so an unknown number becomes an undefined TextureFilter value.
            _textureFilter = (TextureFilter)reader.ReadInt32();
            // The as-cast yields null instead of throwing when the stored object is not a
            // CIMColor.
            _tintColor = reader.ReadCIMObject() as ArcGIS.Core.CIM.CIMColor;
            _uRL = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _verticalOrientation3D = reader.ReadVariantBool(true);
            _animatedSymbolProperties = reader.ReadCIMObject() as ArcGIS.Core.CIM.CIMAnimatedSymbolProperties;
	    }

	    /// <summary>
	    /// The GUID is written only when requested, and the base call passes false so it is not
	    /// asked to write one. As a result, at most this type's CLSID precedes the combined base
	    /// and derived field stream.
	    /// </summary>
	    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	    {
	        if (writeCLSID)
	            BinaryUtil.WriteGuid(CLSID, writer);

	        base.Serialize(writer, false);
            BinaryUtil.WriteCIMObjectArray(_colorSubstitutions, writer);
            writer.Write(_depth3D);
            BinaryUtil.WriteVariantBool(_invertBackfaceTexture, writer);
            writer.Write(_scaleX);
            writer.Write(Convert.ToInt32(_textureFilter));
            BinaryUtil.WriteCIMObject(_tintColor, writer);
            // The length prefix counts characters, matching the CharacterCount mode that
            // Deserialize reads with.
            BinaryUtil.WriteString(_uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_verticalOrientation3D, writer);
            BinaryUtil.WriteCIMObject(_animatedSymbolProperties, writer);
	    }
	    #endregion
	}
}
