/*
 * Two CIM symbol classes that hold property values and carry them through three formats: XML
 * through ReadXmlElement and WriteXmlElements, JSON through Serialize and Deserialize on a
 * JObject, and a binary stream through BinaryReader and BinaryWriter. Every property setter stores
 * its value and then raises a property-changed notification named after the matching XML element.
 * Every override calls the base class before touching its own fields, so base data comes first in
 * each format. The binary readers and writers carry no field names, so each Deserialize must read
 * fields in exactly the order its Serialize writes them.
 */
using System;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using SharedJObjectExtensions = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core;
using ArcGIS.Core.Internal;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Abstract symbol holding arrays of animations, geometric effects and symbol layers, plus a
	/// thumbnail URI and a real-world-size flag. It declares no CLSID of its own, and its binary
	/// Serialize always passes false to the base.
	/// </summary>
	public abstract class CIMMultiLayerSymbol : CIMSymbol
	{
		/// <summary>
		/// The XML element names also serve as the property names passed to RaisePropertyChanged.
		/// Renaming one of these constants changes both the XML element and the notification name.
		/// </summary>
		private const string _xml_element_Animations = "Animations";
		private const string _xml_element_Effects = "Effects";
		private const string _xml_element_SymbolLayers = "SymbolLayers";
		private const string _xml_element_ThumbnailURI = "ThumbnailURI";
		private const string _xml_element_UseRealWorldSymbolSizes = "UseRealWorldSymbolSizes";
		private const string _json_property_animations = "animations";
		private const string _json_property_effects = "effects";
		private const string _json_property_symbolLayers = "symbolLayers";
		private const string _json_property_thumbnailURI = "thumbnailURI";
		private const string _json_property_useRealWorldSymbolSizes = "useRealWorldSymbolSizes";
		private CIMSymbolAnimation[] _animations;
		private CIMGeometricEffect[] _effects;
		private CIMSymbolLayer[] _symbolLayers;
		private string _thumbnailURI;
		private bool _useRealWorldSymbolSizes;
		public CIMSymbolAnimation[] Animations
		{
			get
			{
				return _animations;
			}
			set
			{
				_animations = value;
				RaisePropertyChanged(_xml_element_Animations);
			}
		}
		public CIMGeometricEffect[] Effects
		{
			get
			{
				return _effects;
			}
			set
			{
				_effects = value;
				RaisePropertyChanged(_xml_element_Effects);
			}
		}
		public CIMSymbolLayer[] SymbolLayers
		{
			get
			{
				return _symbolLayers;
			}
			set
			{
				_symbolLayers = value;
				RaisePropertyChanged(_xml_element_SymbolLayers);
			}
		}
		public string ThumbnailURI
		{
			get
			{
				return _thumbnailURI;
			}
			set
			{
				_thumbnailURI = value;
				RaisePropertyChanged(_xml_element_ThumbnailURI);
			}
		}
		public bool UseRealWorldSymbolSizes
		{
			get
			{
				return _useRealWorldSymbolSizes;
			}
			set
			{
				_useRealWorldSymbolSizes = value;
				RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes);
			}
		}
		/// <summary>
		/// Returns true when the current element was consumed, either by the base class or by one
		/// of the five name checks here. It returns false when the name matches none of them. A
		/// field whose element never appears keeps the value it already had.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Animations)
			{
				_animations = reader.ReadCIMArrayElement<CIMSymbolAnimation>();
				return true;
			}
			if (reader.Name == _xml_element_Effects)
			{
				_effects = reader.ReadCIMArrayElement<CIMGeometricEffect>();
				return true;
			}
			if (reader.Name == _xml_element_SymbolLayers)
			{
				_symbolLayers = reader.ReadCIMArrayElement<CIMSymbolLayer>();
				return true;
			}
			if (reader.Name == _xml_element_ThumbnailURI)
			{
				_thumbnailURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
			{
				_useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Elements are written in a fixed order after the base elements. ReadXmlElement matches by
		/// element name, so the XML reader does not depend on that order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement<CIMSymbolAnimation>(_xml_element_Animations, _animations);
			writer.WriteArrayElement<CIMGeometricEffect>(_xml_element_Effects, _effects);
			writer.WriteArrayElement<CIMSymbolLayer>(_xml_element_SymbolLayers, _symbolLayers);
			writer.WriteElement<string>(_xml_element_ThumbnailURI, _thumbnailURI);
			writer.WriteElement<bool>(_xml_element_UseRealWorldSymbolSizes, _useRealWorldSymbolSizes);
		}
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_animations, _animations, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_effects, _effects, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_symbolLayers, _symbolLayers, settings);
			jObject.AddValueProperty(_json_property_thumbnailURI, _thumbnailURI, true);
			jObject.AddValueProperty(_json_property_useRealWorldSymbolSizes, _useRealWorldSymbolSizes, false, settings);
		}
		/// <summary>
		/// Members are looked up by JSON property name, so the order of properties in the input
		/// does not matter here.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_animations, ref _animations, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_effects, ref _effects, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_symbolLayers, ref _symbolLayers, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_thumbnailURI, ref _thumbnailURI);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useRealWorldSymbolSizes, ref _useRealWorldSymbolSizes);
		}
		/// <summary>
		/// Mirrors the binary Serialize below: three object arrays, a string sized by character
		/// count, then a variant bool. If either side is changed without the other, every field
		/// read after the change shifts.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray(ref _animations, reader);
			BinaryUtil.ReadCIMObjectArray(ref _effects, reader);
			BinaryUtil.ReadCIMObjectArray(ref _symbolLayers, reader);
			_thumbnailURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_useRealWorldSymbolSizes = reader.ReadVariantBool(true);
		}
		/// <summary>
		/// Passes false to the base, so no class id is requested from the base at this level.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);
			_animations.WriteCIMObjectArray(writer);
			_effects.WriteCIMObjectArray(writer);
			_symbolLayers.WriteCIMObjectArray(writer);
			_thumbnailURI.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
			_useRealWorldSymbolSizes.WriteVariantBool(writer);
		}
	}
	/// <summary>
	/// Fill that stores an image URL with offsets, rotation, horizontal scale, height, texture
	/// filter, color substitutions and an optional tint color. It adds a CLSID plus FromJson,
	/// ToJson and Clone entry points.
	/// </summary>
	public class CIMPictureFill : CIMFill
	{
		private const string _xml_element_URL = "URL";
		private const string _xml_element_OffsetX = "OffsetX";
		private const string _xml_element_OffsetY = "OffsetY";
		private const string _xml_element_Rotation = "Rotation";
		private const string _xml_element_ScaleX = "ScaleX";
		private const string _xml_element_Height = "Height";
		private const string _xml_element_TextureFilter = "TextureFilter";
		private const string _xml_element_ColorSubstitutions = "ColorSubstitutions";
		private const string _xml_element_TintColor = "TintColor";
		private const string _json_property_url = "url";
		private const string _json_property_offsetX = "offsetX";
		private const string _json_property_offsetY = "offsetY";
		private const string _json_property_rotation = "rotation";
		private const string _json_property_scaleX = "scaleX";
		private const string _json_property_height = "height";
		private const string _json_property_textureFilter = "textureFilter";
		private const string _json_property_colorSubstitutions = "colorSubstitutions";
		private const string _json_property_tintColor = "tintColor";
		/// <summary>
		/// Identifies this class in the binary stream; Serialize writes it before any data when
		/// writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xc3bf46cc, 0x50eb, 0x43b5, 0xb7, 0xd5, 0xc8, 0x74, 0x17, 0xbe, 0xea, 0xf4);
		private string _uRL;
		private double _offsetX;
		private double _offsetY;
		private double _rotation;
		/// <summary>
		/// A new instance starts with ScaleX 1 and Height 10, and every other double starts at 0.
		/// These match the default values passed to AddValueProperty in the JSON Serialize.
		/// </summary>
		private double _scaleX = 1d;
		private double _height = 10d;
		private TextureFilter _textureFilter;
		private CIMColorSubstitution[] _colorSubstitutions;
		private CIMColor _tintColor;
		public CIMPictureFill()
		{
		}
		public string URL
		{
			get
			{
				return _uRL;
			}
			set
			{
				_uRL = value;
				RaisePropertyChanged(_xml_element_URL);
			}
		}
		public double OffsetX
		{
			get
			{
				return _offsetX;
			}
			set
			{
				_offsetX = value;
				RaisePropertyChanged(_xml_element_OffsetX);
			}
		}
		public double OffsetY
		{
			get
			{
				return _offsetY;
			}
			set
			{
				_offsetY = value;
				RaisePropertyChanged(_xml_element_OffsetY);
			}
		}
		public double Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = value;
				RaisePropertyChanged(_xml_element_Rotation);
			}
		}
		public double ScaleX
		{
			get
			{
				return _scaleX;
			}
			set
			{
				_scaleX = value;
				RaisePropertyChanged(_xml_element_ScaleX);
			}
		}
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
				RaisePropertyChanged(_xml_element_Height);
			}
		}
		public TextureFilter TextureFilter
		{
			get
			{
				return _textureFilter;
			}
			set
			{
				_textureFilter = value;
				RaisePropertyChanged(_xml_element_TextureFilter);
			}
		}
		public CIMColorSubstitution[] ColorSubstitutions
		{
			get
			{
				return _colorSubstitutions;
			}
			set
			{
				_colorSubstitutions = value;
				RaisePropertyChanged(_xml_element_ColorSubstitutions);
			}
		}
		public CIMColor TintColor
		{
			get
			{
				return _tintColor;
			}
			set
			{
				_tintColor = value;
				RaisePropertyChanged(_xml_element_TintColor);
			}
		}
		/// <summary>
		/// Tries the base class first, then compares the element name against nine names in turn.
		/// The first match reads the value and returns true.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_URL)
			{
				_uRL = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetX)
			{
				_offsetX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetY)
			{
				_offsetY = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Rotation)
			{
				_rotation = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleX)
			{
				_scaleX = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Height)
			{
				_height = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_TextureFilter)
			{
				_textureFilter = reader.ReadBasicElement<TextureFilter>();
				return true;
			}
			if (reader.Name == _xml_element_ColorSubstitutions)
			{
				_colorSubstitutions = reader.ReadCIMArrayElement<CIMColorSubstitution>();
				return true;
			}
			if (reader.Name == _xml_element_TintColor)
			{
				// Tint color is read as a single CIM object, whereas color substitutions above are
				// read as an array element.
				_tintColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_URL, _uRL);
			writer.WriteElement<double>(_xml_element_OffsetX, _offsetX);
			writer.WriteElement<double>(_xml_element_OffsetY, _offsetY);
			writer.WriteElement<double>(_xml_element_Rotation, _rotation);
			writer.WriteElement<double>(_xml_element_ScaleX, _scaleX);
			writer.WriteElement<double>(_xml_element_Height, _height);
			writer.WriteElement<TextureFilter>(_xml_element_TextureFilter, _textureFilter);
			writer.WriteArrayElement<CIMColorSubstitution>(_xml_element_ColorSubstitutions, _colorSubstitutions);
			writer.WriteElement<CIMColor>(_xml_element_TintColor, _tintColor);
		}
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_url, _uRL, true);
			// The value passed after each field equals that field's initial value: 0.0 for the
			// offsets and rotation, 1.0 for scaleX and 10.0 for height.
			jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0.0, settings);
			jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0.0, settings);
			jObject.AddValueProperty(_json_property_rotation, _rotation, 0.0, settings);
			jObject.AddValueProperty(_json_property_scaleX, _scaleX, 1.0, settings);
			jObject.AddValueProperty(_json_property_height, _height, 10.0, settings);
			// The texture filter is assigned directly as its enum name string, so it appears in
			// the JSON whatever the settings are, unlike the numeric properties above. Deserialize
			// reads it back with TrySetEnumMember.
			jObject[_json_property_textureFilter] = _textureFilter.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_colorSubstitutions, _colorSubstitutions, settings);
			jObject.AddCIMObjectProperty(_json_property_tintColor, _tintColor, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_url, ref _uRL);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offsetX, ref _offsetX);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offsetY, ref _offsetY);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_rotation, ref _rotation);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_scaleX, ref _scaleX);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_height, ref _height);
			JsonUtils.TrySetEnumMember(jObject, _json_property_textureFilter, ref _textureFilter);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_colorSubstitutions, ref _colorSubstitutions, settings);
			// Unlike the other members, which are passed by ref to TrySet helpers, the tint color
			// field is always replaced by the return value of TryGetCIMColorMember.
			_tintColor = jObject.TryGetCIMColorMember(_json_property_tintColor, settings);
		}
		/// <summary>
		/// Parses a JSON string into a new CIMPictureFill through the generic JsonUtils helper;
		/// settings may be left null.
		/// </summary>
		public static CIMPictureFill FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPictureFill>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns the result of the generic Clone helper already typed as CIMPictureFill, so
		/// callers need no cast.
		/// </summary>
		public CIMPictureFill Clone()
		{
			return this.Clone<CIMPictureFill>();
		}
		/// <summary>
		/// Binary layout after the base data: the URL string (character-count sized), then five
		/// doubles in the order offsetX, offsetY, rotation, scaleX, height, then the texture filter
		/// as Int32, the substitution array and the tint color object. This must stay identical to
		/// the Serialize below.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_uRL = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_offsetX = reader.ReadDouble();
			_offsetY = reader.ReadDouble();
			_rotation = reader.ReadDouble();
			_scaleX = reader.ReadDouble();
			_height = reader.ReadDouble();
			// The Int32 read from the stream is cast straight to the enum. A C# enum cast accepts
			// any integer, including values that match no named member.
			_textureFilter = (TextureFilter)reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _colorSubstitutions, reader);
			// The as operator gives null when the object read is not a CIMColor, so TintColor can
			// end up null.
			_tintColor = reader.ReadCIMObject() as CIMColor;
		}
		/// <summary>
		/// When writeCLSID is true, the id goes before the base data. The base is always called
		/// with false, so only this call is asked to write an id.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				CLSID.WriteGuid(writer);
			}
			base.Serialize(writer, false);
			_uRL.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_offsetX);
			writer.Write(_offsetY);
			writer.Write(_rotation);
			writer.Write(_scaleX);
			writer.Write(_height);
			// Writes the enum's underlying value as Int32, which is the same width that
			// Deserialize reads back with ReadInt32.
			writer.Write(Convert.ToInt32(_textureFilter));
			_colorSubstitutions.WriteCIMObjectArray(writer);
			_tintColor.WriteCIMObject(writer);
		}
	}
}
