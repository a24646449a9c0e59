/*
 * Holds the authoring settings of a 3D rendering filter: a visibility flag that starts true, and
 * an optional array of CIMObject3DRenderingFilterBlockAuthoringInfo entries. The same two fields
 * are read and written in three formats: XML elements, JSON properties and a binary stream. In
 * each format the base class's data is handled first and this type's fields follow. Every property
 * setter stores the value and then raises a change notice keyed by the XML element name.
 */
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using StringSizeType = ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType;
using ChartGeometryType = ArcGIS.Core.CIM.ChartGeometryType;
using EmptyChartDisplay = ArcGIS.Core.CIM.EmptyChartDisplay;
using VisualVariableType = ArcGIS.Core.CIM.VisualVariableType;
namespace ArcGIS.Core.CIM
{
	public class CIMObject3DRenderingFilterAuthoringInfo : CIMObject
	{

		#region Constructors

		public CIMObject3DRenderingFilterAuthoringInfo()
		{
		}

		/// <summary>
		/// Type tag written in front of the binary payload when Serialize is asked to write one. It
		/// identifies this concrete class in the stream.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1842398941, 14617, 18125, 164, 236, 125, 62, 100, 39, 195, 27);

		#endregion

		#region Public properties

		/// <summary>
		/// Whether the Rendering Filter is visible.
		/// </summary>
		public bool IsVisible
		{
			get { return _isVisible; }
			set { _isVisible = value; RaisePropertyChanged(_xml_element_IsVisible); }
		}

		/// <summary>
		/// Optional filters to be associated with the rendering.
		/// </summary>
		public CIMObject3DRenderingFilterBlockAuthoringInfo[] FilterBlocks
		{
			get { return _filterBlocks; }
			set { _filterBlocks = value; RaisePropertyChanged(_xml_element_FilterBlocks); }
		}

		#endregion

		#region Private Fields

		private const string _xml_element_IsVisible = "IsVisible";
		private const string _xml_element_FilterBlocks = "FilterBlocks";

		// Fields / backing properties
		private bool _isVisible = true;
		/// <summary>
		/// Null means the filter has no blocks. The XML, JSON and binary array helpers each receive
		/// the field exactly as it stands.
		/// </summary>
		private CIMObject3DRenderingFilterBlockAuthoringInfo[] _filterBlocks = null;

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Inherited element names are tried first. Returning true tells the caller the element
			// was consumed; false tells it that no level of this class knows that element.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_IsVisible)
			{
				_isVisible = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_FilterBlocks)
			{
				_filterBlocks = reader.ReadCIMArrayElement<CIMObject3DRenderingFilterBlockAuthoringInfo>();
				return true;
			}

			return false;
		}

		// override called by DataWriterImpl
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's own, matching the base-first order
			// used when reading.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_IsVisible, _isVisible);
			writer.WriteArrayElement(_xml_element_FilterBlocks, _filterBlocks);
		}

		#endregion

		#region Json Serialization

		private const string _json_property_isVisible = "isVisible";
		private const string _json_property_filterBlocks = "filterBlocks";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_filterBlocks, _filterBlocks, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Fields are passed by ref so the helpers can assign them in place.
			jObject.TrySetSimpleMember(_json_property_isVisible, ref _isVisible);
			jObject.TrySetCIMObjectArrayMember(_json_property_filterBlocks, ref _filterBlocks, settings);
		}

		public static CIMObject3DRenderingFilterAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMObject3DRenderingFilterAuthoringInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMObject3DRenderingFilterAuthoringInfo Clone()
		{
			return ProJsonUtils.Clone<CIMObject3DRenderingFilterAuthoringInfo>(this);
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The read order must mirror Serialize exactly: base data, then the flag, then the
			// array. The binary stream carries no field names to realign on, so reordering one
			// method without the other misreads every later field.
			_isVisible = BinaryUtil.ReadVariantBool(reader, true);
			BinaryUtil.ReadCIMObjectArray(ref _filterBlocks, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and base is called with false, so the
			// stream carries a single type tag. Deserialize reads no GUID, so the caller must
			// consume this tag before it dispatches to Deserialize.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_isVisible, writer);
			BinaryUtil.WriteCIMObjectArray(_filterBlocks, writer);
		}

		#endregion

	}
}
