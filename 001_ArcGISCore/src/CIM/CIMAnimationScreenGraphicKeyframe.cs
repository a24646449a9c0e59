/*
 * Describes one keyframe of a screen graphic animation as eight double values: a track time, an
 * anchor point, transparency, scale, element width and height, and rotation. The values are plain
 * fields behind properties that raise change notifications, and they travel through XML, JSON and
 * a binary stream. Every format writes the inherited members first and then these eight in one
 * fixed order, and the binary reader must consume them in exactly that order. Scale starts at 1.0
 * while the rest start at 0.0, and the JSON writer is given those same defaults.
 */
using ProBuffJsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using ProBuffBinaryUtils = ArcGIS.Core.Internal.CIM.BinaryUtil;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.Json;
using LegacyJsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM animation keyframe.
	/// </summary>
	public class CIMAnimationScreenGraphicKeyframe : CIMObject
	{
			static internal Guid CLSID { get; } = new Guid(0x322ffb66, 0x2CED, 0x4CE4, 0x9A, 0x8B, 0xEE, 0x5B, 0x01, 0x9C, 0xED, 0x81);
			private const string _xml_element_TrackTime = "TrackTime";
			private const string _xml_element_AnchorX = "AnchorX";
			private const string _xml_element_AnchorY = "AnchorY";
			private const string _xml_element_Transparency = "Transparency";
			private const string _xml_element_Scale = "Scale";
			private const string _xml_element_ElementWidth = "ElementWidth";
			private const string _xml_element_ElementHeight = "ElementHeight";
			private const string _xml_element_Rotation = "Rotation";
			private const string _json_property_trackTime = "trackTime";
			private const string _json_property_anchorX = "anchorX";
			private const string _json_property_anchorY = "anchorY";
			private const string _json_property_transparency = "transparency";
			private const string _json_property_scale = "scale";
			private const string _json_property_elementWidth = "elementWidth";
			private const string _json_property_elementHeight = "elementHeight";
			private const string _json_property_rotation = "rotation";

			/// <summary>
			/// These initializers are the values a new keyframe has before any property is set or
			/// any document is read. The JSON writer repeats them as its defaults, so changing one
			/// here needs the matching change in Serialize.
			/// </summary>
			private double _trackTime = 0.0;
			private double _anchorX = 0.0;
			private double _anchorY = 0.0;
			private double _transparency = 0.0;
			/// <summary>
			/// Scale alone defaults to 1.0 rather than 0.0, and the JSON writer passes 1.0 for it
			/// as well.
			/// </summary>
			private double _scale = 1.0;
			private double _elementWidth = 0.0;
			private double _elementHeight = 0.0;
			private double _rotation = 0.0;

			/// <summary>
			/// In CIM was Track Time.
			/// </summary>
			public double TrackTime
			{
				get => _trackTime;
				set
				{
					// Setters accept any double with no range check. Each notification is raised
					// with the XML element name, which matches the property name.
					_trackTime = value;
					RaisePropertyChanged(_xml_element_TrackTime);
				}
			}

			/// <summary>
			/// In CIM was Anchor X.
			/// </summary>
			public double AnchorX
			{
				get => _anchorX;
				set
				{
					_anchorX = value;
					RaisePropertyChanged(_xml_element_AnchorX);
				}
			}

			/// <summary>
			/// In CIM was Anchor Y.
			/// </summary>
			public double AnchorY
			{
				get => _anchorY;
				set
				{
					_anchorY = value;
					RaisePropertyChanged(_xml_element_AnchorY);
				}
			}

			/// <summary>
			/// In CIM was Double.
			/// </summary>
			public double Transparency
			{
				get => _transparency;
				set
				{
					_transparency = value;
					RaisePropertyChanged(_xml_element_Transparency);
				}
			}

			/// <summary>
			/// In CIM was Double.
			/// </summary>
			public double Scale
			{
				get => _scale;
				set
				{
					_scale = value;
					RaisePropertyChanged(_xml_element_Scale);
				}
			}

			/// <summary>
			/// In CIM was Double.
			/// </summary>
			public double ElementWidth
			{
				get => _elementWidth;
				set
				{
					_elementWidth = value;
					RaisePropertyChanged(_xml_element_ElementWidth);
				}
			}

			/// <summary>
			/// In CIM was Double.
			/// </summary>
			public double ElementHeight
			{
				get => _elementHeight;
				set
				{
					_elementHeight = value;
					RaisePropertyChanged(_xml_element_ElementHeight);
				}
			}

			/// <summary>
			/// In CIM was Double.
			/// </summary>
			public double Rotation
			{
				get => _rotation;
				set
				{
					_rotation = value;
					RaisePropertyChanged(_xml_element_Rotation);
				}
			}

			// XML //

			#region XML Serialization

			protected override bool ReadXmlElement(System.Xml.XmlReader reader)
			{
				// Inherited elements are tried first. The name is then compared against each of
				// the eight elements in turn, and false is returned for anything else so the
				// caller can handle or skip it. An element that appears twice simply overwrites
				// the field with the later value.
				if (base.ReadXmlElement(reader)) return true;

				if (reader.Name == _xml_element_TrackTime)
				{
					_trackTime = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_AnchorX)
				{
					_anchorX = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_AnchorY)
				{
					_anchorY = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_Transparency)
				{
					_transparency = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_Scale)
				{
					_scale = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_ElementWidth)
				{
					_elementWidth = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_ElementHeight)
				{
					_elementHeight = reader.ReadBasicElement<double>();
					return true;
				}
				if (reader.Name == _xml_element_Rotation)
				{
					_rotation = reader.ReadBasicElement<double>();
					return true;
				}
				return false;
			}

			protected override void WriteXmlElements(System.Xml.XmlWriter writer)
			{
				base.WriteXmlElements(writer);
				// Elements are written in the same order ReadXmlElement lists them, though the
				// reader matches by name, so XML order does not bind it.
				writer.WriteElement(_xml_element_TrackTime, _trackTime, false);
				writer.WriteElement(_xml_element_AnchorX, _anchorX, false);
				writer.WriteElement(_xml_element_AnchorY, _anchorY, false);
				writer.WriteElement(_xml_element_Transparency, _transparency, false);
				writer.WriteElement(_xml_element_Scale, _scale, false);
				writer.WriteElement(_xml_element_ElementWidth, _elementWidth, false);
				writer.WriteElement(_xml_element_ElementHeight, _elementHeight, false);
				writer.WriteElement(_xml_element_Rotation, _rotation, false);
			}
			#endregion

			// JSON //

			#region Json Serialization

			internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
			{
				base.Serialize(jObject, settings);
				// The third argument is each field's default: 0.0, except 1.0 for scale, matching
				// the field initializers.
				jObject.AddValueProperty(_json_property_trackTime, _trackTime, 0.0, settings);
				jObject.AddValueProperty(_json_property_anchorX, _anchorX, 0.0, settings);
				jObject.AddValueProperty(_json_property_anchorY, _anchorY, 0.0, settings);
				jObject.AddValueProperty(_json_property_transparency, _transparency, 0.0, settings);
				jObject.AddValueProperty(_json_property_scale, _scale, 1.0, settings);
				jObject.AddValueProperty(_json_property_elementWidth, _elementWidth, 0.0, settings);
				jObject.AddValueProperty(_json_property_elementHeight, _elementHeight, 0.0, settings);
				jObject.AddValueProperty(_json_property_rotation, _rotation, 0.0, settings);
			}

			internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
			{
				base.Deserialize(jObject, settings);
				// Fields are passed by ref, so the helper writes straight into them. Any field it
				// leaves untouched keeps its existing value, which for a new object is its
				// initializer.
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_trackTime, ref _trackTime);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_anchorX, ref _anchorX);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_anchorY, ref _anchorY);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_transparency, ref _transparency);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_scale, ref _scale);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_elementWidth, ref _elementWidth);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_elementHeight, ref _elementHeight);
				ProBuffJsonUtils.TrySetSimpleMember(jObject, _json_property_rotation, ref _rotation);
			}

			/// <summary>
			/// Create a member instance using json serialization.
			/// </summary>
			/// <param name="json"></param>
			/// <param name="settings"></param>
			/// <returns></returns>
			public static CIMAnimationScreenGraphicKeyframe FromJson(string json, JsonDeserializationSettings settings = null)
			{
				return LegacyJsonUtils.FromJson<CIMAnimationScreenGraphicKeyframe>(json, settings);
			}

			/// <summary>
			/// Serialize the object state into a JSON based document.
			/// </summary>
			/// <param name="settings"></param>
			/// <returns></returns>
			public override string ToJson(JsonSerializationSettings settings = null)
			{
				return LegacyJsonUtils.ToJson(this, settings);
			}

			/// <summary>
			/// Returns a copy of member object (JSON serialization based).
			/// </summary>
			/// <returns></returns>
			public CIMAnimationScreenGraphicKeyframe Clone() => ProJsonUtils.Clone(this);
			#endregion

			// Binary //

			#region Binary Serialization

			internal override void Deserialize(BinaryReader reader)
			{
				base.Deserialize(reader);
				// Binary reading has no names: eight doubles of 8 bytes each, 64 bytes in all, are
				// taken in this exact order after the base data, so the order must match Serialize
				// field for field. For example, swapping the AnchorX and AnchorY reads would
				// silently exchange the two anchor values of every stored keyframe.
				_trackTime = reader.ReadDouble();
				_anchorX = reader.ReadDouble();
				_anchorY = reader.ReadDouble();
				_transparency = reader.ReadDouble();
				_scale = reader.ReadDouble();
				_elementWidth = reader.ReadDouble();
				_elementHeight = reader.ReadDouble();
				_rotation = reader.ReadDouble();
			}

			internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
			{
				// The CLSID is written only when requested. The base call passes false so at most
				// one GUID precedes the data. Deserialize reads no GUID, so the caller must have
				// consumed it already.
				if (writeCLSID)
				{
					ProBuffBinaryUtils.WriteGuid(CLSID, writer);
				}
				base.Serialize(writer, false);
				// BinaryWriter writes each double as 8 little-endian bytes, the same form
				// ReadDouble reads back.
				writer.Write(_trackTime);
				writer.Write(_anchorX);
				writer.Write(_anchorY);
				writer.Write(_transparency);
				writer.Write(_scale);
				writer.Write(_elementWidth);
				writer.Write(_elementHeight);
				writer.Write(_rotation);
			}
			#endregion
	}
}
