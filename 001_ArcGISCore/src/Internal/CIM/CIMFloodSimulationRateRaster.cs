using ArcGIS.Core.CIM;
namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>Rate raster for flooding summarized at specified time interval. Typically, this raster is managed internally in Pro, or created as the result of specific geoennabling operations. There is normally no need to for externally defined clients to construct or access this object.</summary>
	public class CIMFloodSimulationRateRaster : CIMFloodSimulationDepthRaster
	{
		private const string _xml_element_TimeUnit = @"TimeUnit";
		private const string _json_property_timeUnit = @"timeUnit";

		/// <summary>Property. Name of the time element represented.</summary>
		public ArcGIS.Core.CIM.esriTimeUnits TimeUnit {
			get {
				return _timeUnit;
			}

			set {
				_timeUnit = value;
				RaisePropertyChanged(_xml_element_TimeUnit);
			}
		}

		/// <summary>
		/// Hours is the value used when neither XML, JSON nor binary data supplies a unit.
		/// </summary>
		private ArcGIS.Core.CIM.esriTimeUnits _timeUnit = ArcGIS.Core.CIM.esriTimeUnits.esriTimeUnitsHours;

		/// <summary>Read a CIM object from XML (XML Deserialization).</summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
			// The base type gets the first chance at each element; only names it rejects are
			// matched here, and false tells the caller that the element is unknown.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_TimeUnit) {
				_timeUnit = reader.ReadBasicElement<ArcGIS.Core.CIM.esriTimeUnits>();
				return true;
			}

			return false;
		}

		/// <summary>Write a CIM object to XML (XML Serialization).</summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteElement<ArcGIS.Core.CIM.esriTimeUnits>(_xml_element_TimeUnit, _timeUnit, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Stored as the enum member name rather than its number, so the JSON stays readable
			// when the underlying values change.
			jObject[_json_property_timeUnit] = _timeUnit.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing or unparsable timeUnit leaves the field unchanged, so the hours default
			// set at construction survives.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember(jObject, _json_property_timeUnit, ref _timeUnit);
		}

		/// <summary>
		/// Deserialize a CIM object from JSON.
		/// </summary>
		public static CIMFloodSimulationRateRaster FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFloodSimulationRateRaster>(json, settings);
		}

		/// <summary>
		/// Serialize a CIM object to JSON.
		/// </summary>
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationRateRaster Clone() {
			return ArcGIS.Core.CIM.JsonUtils.Clone<CIMFloodSimulationRateRaster>(this);
		}
		internal static readonly System.Guid CLSID = new System.Guid(2101452558, 7559, 16794, 143, 188, 166, 79, 173, 0, 135, 69);

		internal override void Deserialize(System.IO.BinaryReader reader) {
			base.Deserialize(reader);
			// Reads the Int32 that Serialize writes, so this must stay the last read after the
			// base fields; the value is cast without checking that it names a defined member.
			_timeUnit = (ArcGIS.Core.CIM.esriTimeUnits) reader.ReadInt32();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
			// The GUID comes first and only when this is the outermost type; the base call passes
			// false so that no ancestor writes its own GUID inside the stream.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Written after the base fields to match the read order in the binary Deserialize;
			// moving it shifts every later read.
			writer.Write(System.Convert.ToInt32(_timeUnit));
		}
	}
}
