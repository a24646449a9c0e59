/*
 * Stores a water flow schedule, an array of rate and duration entries, plus a transition time, and
 * carries both through XML, JSON and binary round trips on top of whatever the base class stores.
 * Every reader and writer here hands off to the base class first and then handles its own two
 * members, so the base data comes before them in each format. The setters raise change
 * notifications named after the XML element. The read paths assign the fields directly and so
 * raise no notifications while loading.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>Abstract class for core flood simulation objects representing water.</summary>
	public abstract class CIMFloodSimulationWaterObject : CIMFloodSimulationObject
	{
		private const string _xml_element_WaterFlowRate = @"WaterFlowRate";
		private const string _xml_element_WaterRateTransitionTime = @"WaterRateTransitionTime";
		private const string _json_property_waterFlowRate = @"waterFlowRate";
		private const string _json_property_waterRateTransitionTime = @"waterRateTransitionTime";

		/// <summary>Property. Rate and times representing the flow of water.</summary>
		public CIMRateDuration[] WaterFlowRate {
			get {
				return _waterFlowRate;
			}

			set {
				_waterFlowRate = value;
				RaisePropertyChanged(_xml_element_WaterFlowRate);
			}
		}

		/// <summary>
		/// Stays null until assigned or read, and is passed as is to every writer.
		/// </summary>
		private CIMRateDuration[] _waterFlowRate;

		/// <summary>Property. Time in hours to transition between the constant WaterFlowRate and zero.</summary>
		public double WaterRateTransitionTime {
			get {
				return _waterRateTransitionTime;
			}

			set {
				_waterRateTransitionTime = value;
				RaisePropertyChanged(_xml_element_WaterRateTransitionTime);
			}
		}

		/// <summary>
		/// Defaults to 0.0, the same default value passed to the JSON writer below.
		/// </summary>
		private double _waterRateTransitionTime;

		/// <summary>Read a CIM object from XML (XML Deserialization).</summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
			// The base class gets first claim on each element; returning false means neither it
			// nor this class recognized the element.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_WaterFlowRate) {
				_waterFlowRate = reader.ReadCIMArrayElement<CIMRateDuration>();
				return true;
			}

			if (reader.Name == _xml_element_WaterRateTransitionTime) {
				_waterRateTransitionTime = reader.ReadBasicElement<System.Double>();
				return true;
			}

			return false;
		}

		/// <summary>Write a CIM object to XML (XML Serialization).</summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteArrayElement<CIMRateDuration>(_xml_element_WaterFlowRate, _waterFlowRate, false);

			writer.WriteElement<System.Double>(_xml_element_WaterRateTransitionTime, _waterRateTransitionTime, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_waterFlowRate, _waterFlowRate, settings);

			jObject.AddValueProperty(_json_property_waterRateTransitionTime, _waterRateTransitionTime, 0.0, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMRateDuration>(jObject, _json_property_waterFlowRate, ref _waterFlowRate, settings);

			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_waterRateTransitionTime, ref _waterRateTransitionTime);
		}

		internal override void Deserialize(System.IO.BinaryReader reader) {
			base.Deserialize(reader);
			// The read order must mirror Serialize below: base data, then the array, then the
			// double. Reordering either side misreads the stream.
			BinaryUtil.ReadCIMObjectArray<CIMRateDuration>(ref _waterFlowRate, reader);
			_waterRateTransitionTime = reader.ReadDouble();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
			// Passing false stops the base from writing an identifier mid-stream. Concrete
			// subclasses such as the sink area write their own CLSID before calling down here.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray<CIMRateDuration>(_waterFlowRate, writer);
			writer.Write(_waterRateTransitionTime);
		}
	}
}
