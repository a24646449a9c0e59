/*
 * Groups how aggregated features are drawn and labelled: a renderer, a label class and a flag for
 * showing labels. Renderer and label class are nested CIM objects, so each format hands them to
 * helpers that read or write whole CIM objects. The flag goes through the plain value helpers.
 * Every format handles the CIMObject base part first and then these three members in the same
 * order.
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
	public class CIMAggregateVisualization : CIMObject
	{
		internal static Guid CLSID { get; } = new Guid("09536F7F-8C54-4592-B2B6-0B7961A57735");

		#region Xml Element Name Constants

		private const string _xml_element_Renderer = @"Renderer";
		private const string _xml_element_LabelClass = @"LabelClass";
		private const string _xml_element_ShowLabels = @"ShowLabels";

		#endregion

		#region Private Fields

		private CIMRenderer _renderer;
		private CIMLabelClass _labelClass;
		private bool _showLabels;
		#endregion

		#region Constructor

		public CIMAggregateVisualization() { }

		#endregion

		#region Public Properties

		/// <exclude/>
		public CIMRenderer Renderer
		{
			get { return _renderer; }
			// Setters raise change notification, but the readers below assign the backing fields
			// directly, so deserialization raises none.
			set { _renderer = value; RaisePropertyChanged(_xml_element_Renderer); }
		}

		/// <exclude/>
		public CIMLabelClass LabelClass
		{
			get { return _labelClass; }
			set { _labelClass = value; RaisePropertyChanged(_xml_element_LabelClass); }
		}

		/// <exclude/>
		public bool ShowLabels
		{
			get { return _showLabels; }
			set { _showLabels = value; RaisePropertyChanged(_xml_element_ShowLabels); }
		}

		#endregion

		#region DataContract Serialization


		#region XML

		/// <exclude/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			// Matching is by exact element name, one member per element; a name that no branch
			// knows falls through to false.
			if (reader.Name == _xml_element_Renderer)
			{
				_renderer = reader.ReadCIMElement<CIMRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_LabelClass)
			{
				_labelClass = reader.ReadCIMElement<CIMLabelClass>();
				return true;
			}
			if (reader.Name == _xml_element_ShowLabels)
			{
				_showLabels = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Renderer, _renderer, false);
			writer.WriteElement(_xml_element_LabelClass, _labelClass, false);
			writer.WriteElement(_xml_element_ShowLabels, _showLabels, false);
		}

		#endregion

		#region JSON

		private const string _json_property_renderer = @"renderer";
		private const string _json_property_labelClass = @"labelClass";
		private const string _json_property_showLabels = @"showLabels";

		/// <exclude/>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
			jObject.AddCIMObjectProperty(_json_property_labelClass, _labelClass, settings);
			// The third argument, false, matches the field's default value; CIMTimelineSwimlane
			// passes true for its fields that start as true.
			jObject.AddValueProperty(_json_property_showLabels, _showLabels, false, settings);
		}

		/// <exclude/>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Nested objects are rebuilt from their JSON sub-objects, and the same settings are
			// passed down to the renderer and the label class.
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_renderer, ref _renderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_labelClass, ref _labelClass, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_showLabels, ref _showLabels);
		}

		/// <exclude/>
		public static CIMAggregateVisualization FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMAggregateVisualization>(json, settings);
		}

		/// <exclude/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMAggregateVisualization Clone()
		{
			return ProJsonUtils.Clone<CIMAggregateVisualization>(this);
		}

		#endregion

		#region Binary

		/// <exclude/>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Because of the as cast, a stored object of another type leaves the field null
			// instead of throwing.
			_renderer = BinaryUtil.ReadCIMObject(reader) as CIMRenderer;
			_labelClass = BinaryUtil.ReadCIMObject(reader) as CIMLabelClass;
			_showLabels = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <exclude/>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The write order (Guid, base data, renderer, label class, flag) must mirror
			// Deserialize, which reads the values back by position with no names to match on.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_renderer, writer);
			BinaryUtil.WriteCIMObject(_labelClass, writer);
			BinaryUtil.WriteVariantBool(_showLabels, writer);
		}

		#endregion

		#endregion
	}
}
