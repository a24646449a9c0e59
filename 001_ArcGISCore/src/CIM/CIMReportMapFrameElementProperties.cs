/*
 * Holds per-element report settings for a map frame, a spatial map series object and a
 * highlight-features flag, on top of CIMReportElementFieldProperties. XML, JSON and binary
 * handling each process the base class first and these two members after it, so the base data
 * always comes first. The public setters raise change notifications, but the readers assign the
 * fields directly and raise none. CIMReportSectionElement stores an array typed as the base class,
 * so instances of this type can sit in that array.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMReportMapFrameElementProperties : CIMReportElementFieldProperties
	{
		#region XmlElement_Names
		/// <summary>
		/// These XML element names are also the names the setters pass to RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_SpatialMapSeries = "SpatialMapSeries";
		private const string _xml_element_HighlightFeatures = "HighlightFeatures";
		#endregion

		#region Json_PropertyNames
		private const string _json_property_spatialMapSeries = "spatialMapSeries";
		private const string _json_property_highlightFeatures = "highlightFeatures";
		#endregion

		#region fields
		private CIMSpatialMapSeries _spatialMapSeries;
		private Boolean _highlightFeatures;
		#endregion

		#region Public Properties

		public CIMSpatialMapSeries SpatialMapSeries
		{
			get => _spatialMapSeries;
			set { _spatialMapSeries = value; RaisePropertyChanged(_xml_element_SpatialMapSeries); }
		}

		public Boolean HighlightFeatures
		{
			get => _highlightFeatures;
			set { _highlightFeatures = value; RaisePropertyChanged(_xml_element_HighlightFeatures); }
		}
		#endregion

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. Only names it declines are
			// tested here, and false is returned for a name that neither level knows.
			if (base.ReadXmlElement(reader))
				return true;

			else if (reader.Name == _xml_element_SpatialMapSeries)
			{
				_spatialMapSeries = reader.ReadCIMElement<CIMSpatialMapSeries>();
				return true;
			}

			else if (reader.Name == _xml_element_HighlightFeatures)
			{
				_highlightFeatures = reader.ReadBasicElement<Boolean>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<CIMSpatialMapSeries>(_xml_element_SpatialMapSeries, _spatialMapSeries);
			writer.WriteElement<Boolean>(_xml_element_HighlightFeatures, _highlightFeatures);
		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_spatialMapSeries, _spatialMapSeries, settings);
			jObject.AddValueProperty(_json_property_highlightFeatures, _highlightFeatures, false, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The ref arguments let the helpers write straight into the fields, which bypasses the
			// setters and their notifications.
			jObject.TrySetCIMObjectMember<CIMSpatialMapSeries>(_json_property_spatialMapSeries, ref _spatialMapSeries, settings);
			jObject.TrySetSimpleMember<Boolean>(_json_property_highlightFeatures, ref _highlightFeatures);
		}

		#endregion Json Serialization


		#region Public Methods

		public static CIMReportMapFrameElementProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReportMapFrameElementProperties>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMReportMapFrameElementProperties Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid("FDB591A3-0C31-4983-B8D7-248B8FDF9F9D");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as cast leaves the field null, rather than throwing, if the stored object is not
			// a CIMSpatialMapSeries. The reads must stay in the same order as the writes in
			// Serialize, because the binary stream carries no member names.
			_spatialMapSeries = BinaryUtil.ReadCIMObject(reader) as CIMSpatialMapSeries;
			_highlightFeatures = BinaryUtil.ReadVariantBool(reader);
		}

		internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
		{
			// Only the outermost call writes a CLSID. base.Serialize gets false, so
			// CIMReportElementFieldProperties puts no second GUID into the stream.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_spatialMapSeries, writer);
			BinaryUtil.WriteVariantBool(_highlightFeatures, writer);
		}

		#endregion
	}
}
