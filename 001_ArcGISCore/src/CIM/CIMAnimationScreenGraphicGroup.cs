/*
 * Holds an array of child animation screen graphics under one group object and moves that array
 * through three formats: XML elements, a JSON object and a binary stream. Each read or write first
 * lets the base class handle its own members and then handles the children, so the child array
 * always follows the inherited data. The readers and writers of each format must keep that same
 * base-then-children order.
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
	/// CIM animation group class.
	/// </summary>
	public class CIMAnimationScreenGraphicGroup : CIMAnimationScreenGraphic
	{
			static internal Guid CLSID { get; } = new Guid(0xc3994eac, 0xcbf0, 0x4a4b, 0xa2, 0xeb, 0x76, 0x21, 0x9b, 0xc9, 0x15, 0x11);
			private const string _xml_element_Children = "Children";
			private const string _json_property_children = "children";

			private CIMAnimationScreenGraphic[] _children;

			/// <summary>
			/// Child animation graphics.
			/// In CIM was  (Array of ) "AnimationScreenGraphic"
			/// </summary>
			public CIMAnimationScreenGraphic[] Children
			{
				get => _children;
				set
				{
					// The array is stored as given, not copied, so later edits to its items raise
					// no notification. The notification uses the element name "Children", which
					// equals the property name, so listeners keyed on property names still see it.
					_children = value;
					RaisePropertyChanged(_xml_element_Children);
				}
			}

			// XML //

			#region XML Serialization

			protected override bool ReadXmlElement(System.Xml.XmlReader reader)
			{
				// The base class gets the first claim on the element. Only when it returns false
				// is the name compared here, and false is returned for any unrecognised element so
				// the caller can deal with it.
				if (base.ReadXmlElement(reader)) return true;

				if (reader.Name == _xml_element_Children)
				{
					_children = reader.ReadCIMArrayElement<CIMAnimationScreenGraphic>();
					return true;
				}
				return false;
			}

			protected override void WriteXmlElements(System.Xml.XmlWriter writer)
			{
				base.WriteXmlElements(writer);
				writer.WriteArrayElement(_xml_element_Children, _children, false);
			}
			#endregion

			// JSON //

			#region Json Serialization

			internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
			{
				base.Serialize(jObject, settings);
				jObject.AddCIMObjectArrayProperty(_json_property_children, _children, settings);
			}

			internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
			{
				base.Deserialize(jObject, settings);
				ProBuffJsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_children, ref _children, settings);
			}

			/// <summary>
			/// Create a member instance using json serialization.
			/// </summary>
			/// <param name="json"></param>
			/// <param name="settings"></param>
			/// <returns></returns>
			public static CIMAnimationScreenGraphicGroup FromJson(string json, JsonDeserializationSettings settings = null)
			{
				return LegacyJsonUtils.FromJson<CIMAnimationScreenGraphicGroup>(json, settings);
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
			public CIMAnimationScreenGraphicGroup Clone() => ProJsonUtils.Clone(this);
			#endregion

			// Binary //

			#region Binary Serialization

			internal override void Deserialize(BinaryReader reader)
			{
				base.Deserialize(reader);
				ProBuffBinaryUtils.ReadCIMObjectArray<CIMAnimationScreenGraphic>(ref _children, reader);
			}

			internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
			{
				// The CLSID goes out only at the top level. The base call passes false so at most
				// one GUID precedes the data. Deserialize reads no GUID and expects the base
				// members and then the child array, in this same order.
				if (writeCLSID)
				{
					ProBuffBinaryUtils.WriteGuid(CLSID, writer);
				}
				base.Serialize(writer, false);
				ProBuffBinaryUtils.WriteCIMObjectArray(_children, writer);
			}
			#endregion
	}
}
