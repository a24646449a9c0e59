/*
 * Describes one swimlane of a timeline: an id, an alias, a visibility flag and two expansion
 * flags, the timeline layers it contains, and its drawing info. Visibility and Expanded start as
 * true and SwimlaneExpanded as false, and the JSON writer is given those same defaults. XML
 * reading dispatches by element name, JSON by camelCase property name, and binary by position.
 * Because binary works by position, the binary read and write order of the seven members must stay
 * identical.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMTimelineSwimlane : CIMObject
	{
		internal static Guid CLSID { get; } = new Guid("DC549548-2BAC-4E32-94A5-1544CBB73885");

		#region Xml Element Name Constants

		private const string _xml_element_ID = @"ID";
		private const string _xml_element_Alias = @"Alias";
		private const string _xml_element_Visibility = @"Visibility";
		private const string _xml_element_Expanded = @"Expanded";
		private const string _xml_element_SwimlaneExpanded = @"SwimlaneExpanded";
		private const string _xml_element_Layers = @"Layers";
		private const string _xml_element_DrawingInfo = @"DrawingInfo";

		#endregion

		#region Private Fields

		private string _iD;
		private string _alias;
		/// <summary>
		/// A new swimlane is visible and expanded before any reader runs.
		/// </summary>
		private bool _visibility = true;
		private bool _expanded = true;
		private bool _swimlaneExpanded;
		private CIMTimelineLayer[] _layers;
		private CIMTimelineLaneDrawingInfo _drawingInfo;
		#endregion

		#region Constructor

		public CIMTimelineSwimlane()
		{
		}

		#endregion

		#region Public Properties

		/// <exclude/>
		public string ID
		{
			get { return _iD; }
			// Each setter assigns the value and then raises change notification with the XML
			// element name, which is also the property name; setting Alias, for example, raises
			// "Alias".
			set { _iD = value; RaisePropertyChanged(_xml_element_ID); }
		}

		/// <exclude/>
		public string Alias
		{
			get { return _alias; }
			set { _alias = value; RaisePropertyChanged(_xml_element_Alias); }
		}

		/// <exclude/>
		public bool Visibility
		{
			get { return _visibility; }
			set { _visibility = value; RaisePropertyChanged(_xml_element_Visibility); }
		}

		/// <exclude/>
		public bool Expanded
		{
			get { return _expanded; }
			set { _expanded = value; RaisePropertyChanged(_xml_element_Expanded); }
		}

		/// <exclude/>
		public bool SwimlaneExpanded
		{
			get { return _swimlaneExpanded; }
			set { _swimlaneExpanded = value; RaisePropertyChanged(_xml_element_SwimlaneExpanded); }
		}

		/// <exclude/>
		public CIMTimelineLayer[] Layers
		{
			get { return _layers; }
			set { _layers = value; RaisePropertyChanged(_xml_element_Layers); }
		}

		/// <exclude/>
		public CIMTimelineLaneDrawingInfo DrawingInfo
		{
			get { return _drawingInfo; }
			set { _drawingInfo = value; RaisePropertyChanged(_xml_element_DrawingInfo); }
		}

		#endregion

		#region DataContract Serialization


		#region XML

		/// <exclude/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			// ID and Alias are read as plain strings; Layers is read as an array of CIM elements
			// and DrawingInfo as a single nested CIM element.
			if (reader.Name == _xml_element_ID)
			{
				_iD = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Alias)
			{
				_alias = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Visibility)
			{
				_visibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_SwimlaneExpanded)
			{
				_swimlaneExpanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Layers)
			{
				_layers = reader.ReadCIMArrayElement<CIMTimelineLayer>();
				return true;
			}
			if (reader.Name == _xml_element_DrawingInfo)
			{
				_drawingInfo = reader.ReadCIMElement<CIMTimelineLaneDrawingInfo>();
				return true;
			}

			// Returning false tells the caller that neither this type nor its base handled the
			// element.
			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Elements are written in declaration order, but ReadXmlElement matches them by name,
			// so reading this type's elements back does not depend on their order.
			writer.WriteElement(_xml_element_ID, _iD, false);
			writer.WriteElement(_xml_element_Alias, _alias, false);
			writer.WriteElement(_xml_element_Visibility, _visibility, false);
			writer.WriteElement(_xml_element_Expanded, _expanded, false);
			writer.WriteElement(_xml_element_SwimlaneExpanded, _swimlaneExpanded, false);
			writer.WriteArrayElement(_xml_element_Layers, _layers, false);
			writer.WriteElement(_xml_element_DrawingInfo, _drawingInfo, false);
		}

		#endregion

		#region JSON

		/// <summary>
		/// The JSON name keeps the field's casing, iD, rather than id or ID.
		/// </summary>
		private const string _json_property_iD = @"iD";
		private const string _json_property_alias = @"alias";
		private const string _json_property_visibility = @"visibility";
		private const string _json_property_expanded = @"expanded";
		private const string _json_property_swimlaneExpanded = @"swimlaneExpanded";
		private const string _json_property_layers = @"layers";
		private const string _json_property_drawingInfo = @"drawingInfo";

		/// <exclude/>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_iD, _iD);
			jObject.AddValueProperty(_json_property_alias, _alias);
			// The third argument mirrors the field initializers: true for visibility and expanded,
			// false for swimlaneExpanded.
			jObject.AddValueProperty(_json_property_visibility, _visibility, true, settings);
			jObject.AddValueProperty(_json_property_expanded, _expanded, true, settings);
			jObject.AddValueProperty(_json_property_swimlaneExpanded, _swimlaneExpanded, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layers, _layers, settings);
			jObject.AddCIMObjectProperty(_json_property_drawingInfo, _drawingInfo, settings);
		}

		/// <exclude/>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The simple members take strings and bools straight from the JSON; layers and drawing
			// info are rebuilt as CIM objects, with the settings passed down.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_iD, ref _iD);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_alias, ref _alias);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_visibility, ref _visibility);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_expanded, ref _expanded);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_swimlaneExpanded, ref _swimlaneExpanded);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_layers, ref _layers, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_drawingInfo, ref _drawingInfo, settings);
		}

		/// <exclude/>
		public static CIMTimelineSwimlane FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTimelineSwimlane>(json, settings);
		}

		/// <exclude/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMTimelineSwimlane Clone()
		{
			return ProJsonUtils.Clone<CIMTimelineSwimlane>(this);
		}

		#endregion

		#region Binary

		/// <exclude/>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Both strings are read with a character-count size prefix, matching the
			// CharacterCount used in Serialize.
			_iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The three flags are read in the order Serialize writes them (visibility, expanded,
			// swimlaneExpanded); changing the order on either side would put each value into the
			// wrong flag.
			_visibility = BinaryUtil.ReadVariantBool(reader, true);
			_expanded = BinaryUtil.ReadVariantBool(reader, true);
			_swimlaneExpanded = BinaryUtil.ReadVariantBool(reader, true);
			BinaryUtil.ReadCIMObjectArray(ref _layers, reader);
			// A stored object that is not a CIMTimelineLaneDrawingInfo leaves the field null
			// because of the as cast.
			_drawingInfo = BinaryUtil.ReadCIMObject(reader) as CIMTimelineLaneDrawingInfo;
		}

		/// <exclude/>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The Guid is written only on request, then the base data with writeCLSID false, then
			// the seven members in the sequence Deserialize expects.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_visibility, writer);
			BinaryUtil.WriteVariantBool(_expanded, writer);
			BinaryUtil.WriteVariantBool(_swimlaneExpanded, writer);
			// Layers are written as an array of CIM objects, which Deserialize reads back through
			// BinaryUtil.ReadCIMObjectArray by ref.
			BinaryUtil.WriteCIMObjectArray(_layers, writer);
			BinaryUtil.WriteCIMObject(_drawingInfo, writer);
		}

		#endregion

		#endregion
	}
}
