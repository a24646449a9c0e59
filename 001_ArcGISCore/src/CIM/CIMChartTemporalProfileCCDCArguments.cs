using ArcGIS.Shared.Internal.CIM;
using System;
using System.Xml;
using System.Runtime.Serialization.Json;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Settings for a change-detection run on a temporal profile: which bands take part, which band
	/// ids act as temporal masks, and three numeric tuning values.
	/// </summary>
	public class CIMChartTemporalProfileCCDCArguments : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_Bands = "Bands";
		private const string _xml_element_TemporalMaskBandIDs = "TemporalMaskBandIDs";
		private const string _xml_element_UpdatingFrequency = "UpdatingFrequency";
		private const string _xml_element_ChiSquaredThreshold = "ChiSquaredThreshold";
		private const string _xml_element_MinimumAnomaly = "MinimumAnomaly";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_bands = "bands";
		private const string _json_property_temporalMaskBandIDs = "temporalMaskBandIDs";
		private const string _json_property_updatingFrequency = "updatingFrequency";
		private const string _json_property_chiSquaredThreshold = "chiSquaredThreshold";
		private const string _json_property_minimumAnomaly = "minimumAnomaly";

		#endregion

		private CIMChartTemporalProfileBand[] _bands = null;
		private int[] _temporalMaskBandIDs = null;
		/// <summary>
		/// NaN marks an unset double. Serialize passes NaN as the default, so an unset value is
		/// left out of the JSON and is NaN again after reading.
		/// </summary>
		private double _updatingFrequency = double.NaN;
		private double _chiSquaredThreshold = double.NaN;
		/// <summary>
		/// Zero is both the unset value and the JSON default, so an explicit 0 is not written to
		/// JSON.
		/// </summary>
		private int _minimumAnomaly = 0;

		#region Public properties

		public CIMChartTemporalProfileBand[] Bands
		{
			get
			{
				return _bands;
			}
			set
			{
				_bands = value;
				RaisePropertyChanged(_xml_element_Bands);
			}
		}

		/// <summary>
		/// The setter keeps the caller's array reference rather than a copy.
		/// </summary>
		public int[] TemporalMaskBandIDs
		{
			get
			{
				return _temporalMaskBandIDs;
			}
			set
			{
				_temporalMaskBandIDs = value;
				RaisePropertyChanged(_xml_element_TemporalMaskBandIDs);
			}
		}

		public double UpdatingFrequency
		{
			get
			{
				return _updatingFrequency;
			}
			set
			{
				_updatingFrequency = value;
				RaisePropertyChanged(_xml_element_UpdatingFrequency);
			}
		}

		public double ChiSquaredThreshold
		{
			get
			{
				return _chiSquaredThreshold;
			}
			set
			{
				_chiSquaredThreshold = value;
				RaisePropertyChanged(_xml_element_ChiSquaredThreshold);
			}
		}

		public int MinimumAnomaly
		{
			get
			{
				return _minimumAnomaly;
			}
			set
			{
				_minimumAnomaly = value;
				RaisePropertyChanged(_xml_element_MinimumAnomaly);
			}
		}

		#endregion

		#region XML serialization methods

		/// <summary>
		/// Reads the element that is currently selected in the specified XmlReader. If this method
		/// does not handle the element, the base class implementation will ignore the element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_Bands)
			{
				_bands = reader.ReadCIMArrayElement<CIMChartTemporalProfileBand>();
				return true;
			}

			if (reader.Name == _xml_element_TemporalMaskBandIDs)
			{
				// Mask ids are read as a plain int array, not as band objects.
				_temporalMaskBandIDs = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_UpdatingFrequency)
			{
				_updatingFrequency = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ChiSquaredThreshold)
			{
				_chiSquaredThreshold = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumAnomaly)
			{
				_minimumAnomaly = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the child elements specific to this CIM type for this object to the specified XmlWriter. By default, the CIM 
		/// type element will be written as a child of the current element - if any other elements are to be written in the 
		/// context of the parent element, this is the method to use. 
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement(_xml_element_Bands, _bands);

			writer.WriteArrayElement(_xml_element_TemporalMaskBandIDs, _temporalMaskBandIDs);

			// XML writes the doubles even when they are NaN.
			writer.WriteElement(_xml_element_UpdatingFrequency, _updatingFrequency);

			writer.WriteElement(_xml_element_ChiSquaredThreshold, _chiSquaredThreshold);

			writer.WriteElement(_xml_element_MinimumAnomaly, _minimumAnomaly);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMChartTemporalProfileCCDCArguments FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileCCDCArguments>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileCCDCArguments>();
		}

		#endregion

		#region JSON serialization methods

		/// <summary>
		/// Serializes the current object into the specified JSON object.
		/// </summary>
		/// <param name="jObject">Empty JSON object to serialize this object into.</param>
		/// <param name="settings">
		/// The settings for this serialization operation. Use this
		/// parameter to further control how the JSON is created from
		/// the CIM object.
		/// </param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Call the base class version of this method to write
			// members it defines.

			base.Serialize(jObject, settings);

			// Serialize all the simple member values

			jObject.AddCIMObjectArrayProperty(_json_property_bands, _bands, settings);
			// Mask band ids go out as a plain number array, not as nested objects.
			jObject.AddSimpleArrayProperty(_json_property_temporalMaskBandIDs, _temporalMaskBandIDs);
			// Omitted when NaN; on read, a missing property leaves the field at NaN.
			jObject.AddValueProperty(_json_property_updatingFrequency, _updatingFrequency, double.NaN);
			jObject.AddValueProperty(_json_property_chiSquaredThreshold, _chiSquaredThreshold, double.NaN);
			jObject.AddValueProperty(_json_property_minimumAnomaly, _minimumAnomaly, 0);
		}

		/// <summary>
		/// Sets this object's members to the values held in the specified JSON object.
		/// </summary>
		/// <param name="jObject">The Json object from which to read the values. This paramater will not be null.</param>
		/// <param name="settings">
		/// The settings for this deserialization operation. Use this
		/// parameter to further control how the CIM object is created
		/// from the JSON.
		/// </param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Deserialize all the simple members.

			jObject.TrySetCIMObjectArrayMember(_json_property_bands, ref _bands, settings);
			jObject.TrySetSimpleArrayMember(_json_property_temporalMaskBandIDs, ref _temporalMaskBandIDs);
			jObject.TrySetSimpleMember(_json_property_updatingFrequency, ref _updatingFrequency);
			jObject.TrySetSimpleMember(_json_property_chiSquaredThreshold, ref _chiSquaredThreshold);
			jObject.TrySetSimpleMember(_json_property_minimumAnomaly, ref _minimumAnomaly);
		}

		/// <summary>
		/// Create a CIM object from JSON.
		/// </summary>
		/// <param name="json">JSON object to deserialize from.</param>
		/// <param name="settings">
		/// The settings for this deserialization operation. Use this
		/// parameter to specify how resources and URIs should be resolved
		/// and to further control how the CIM object is created from the 
		/// JSON.
		/// </param>
		/// <returns>
		/// Deserialized CIM object.
		/// </returns>
		public static new CIMChartTemporalProfileCCDCArguments FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileCCDCArguments>(json, settings);
		}

		/// <summary>
		/// Convert this CIM object to JSON.
		/// </summary>
		/// <param name="settings">
		/// The settings for this serialization operation. Use this
		/// parameter to further control how the JSON is created from
		/// the CIM object.
		/// </param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}
}
