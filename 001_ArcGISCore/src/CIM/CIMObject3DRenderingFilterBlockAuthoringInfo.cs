/*
 * Wraps the interactive part of a filter block: an optional array of
 * CIMObject3DRenderingFilterState entries. The array moves through XML, JSON and binary in the
 * same base-first pattern as the other CIM types. Each element's own encoding is left to the CIM
 * object-array helpers, which call into CIMObject3DRenderingFilterState. Setting the property
 * raises a change notice named after the XML element.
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
	public class CIMObject3DRenderingFilterBlockAuthoringInfo : CIMObject
	{

		#region Constructors

		public CIMObject3DRenderingFilterBlockAuthoringInfo()
		{
		}

		/// <summary>
		/// Type tag written before the binary payload when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3142662781u, 22419, 18363, 189, 171, 79, 9, 149, 249, 135, 58);

		#endregion

		#region Public properties

		/// <summary>
		/// Any state in this block that an end user should be able to interact with.
		/// </summary>
		public CIMObject3DRenderingFilterState[] FilterStates
		{
			get { return _filterStates; }
			set { _filterStates = value; RaisePropertyChanged(_xml_element_FilterStates); }
		}

		#endregion

		#region Private Fields

		private const string _xml_element_FilterStates = "FilterStates";

		// Fields / backing properties
		private CIMObject3DRenderingFilterState[] _filterStates = null;

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base element names are matched first. This class claims only FilterStates, so any
			// other name returns false to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FilterStates)
			{
				_filterStates = reader.ReadCIMArrayElement<CIMObject3DRenderingFilterState>();
				return true;
			}

			return false;
		}

		// override called by DataWriterImpl
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base data is written first, mirroring the base-first order on read.
			base.WriteXmlElements(writer);

			writer.WriteArrayElement(_xml_element_FilterStates, _filterStates);
		}

		#endregion

		#region Json Serialization

		private const string _json_property_filterStates = "filterStates";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_filterStates, _filterStates, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The array field is passed by ref so the helper can replace it with the deserialized
			// states.
			jObject.TrySetCIMObjectArrayMember(_json_property_filterStates, ref _filterStates, settings);
		}

		public static CIMObject3DRenderingFilterBlockAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMObject3DRenderingFilterBlockAuthoringInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMObject3DRenderingFilterBlockAuthoringInfo Clone()
		{
			return ProJsonUtils.Clone<CIMObject3DRenderingFilterBlockAuthoringInfo>(this);
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// After the base data, the binary layout holds only this array, so Serialize must
			// write nothing else after its base call.
			BinaryUtil.ReadCIMObjectArray(ref _filterStates, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and base gets false, so exactly one type
			// tag precedes the data. Deserialize expects the caller to have consumed that tag
			// already.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObjectArray(_filterStates, writer);
		}

		#endregion

	}
}
