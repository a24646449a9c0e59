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
	/// Groups bands under one variable name; the band array holds full CIMChartTemporalProfileBand
	/// objects.
	/// </summary>
	public class CIMChartTemporalProfileBands : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_Bands = "Bands";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_variable = "variable";
		private const string _json_property_bands = "bands";

		#endregion

		private string _variable = null;
		/// <summary>
		/// The setter stores the array it is given without copying, so changing its elements
		/// afterwards raises no notification.
		/// </summary>
		private CIMChartTemporalProfileBand[] _bands = null;

		#region Public properties

		public string Variable
		{
			get
			{
				return _variable;
			}
			set
			{
				_variable = value;
				RaisePropertyChanged(_xml_element_Variable);
			}
		}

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

			if (reader.Name == _xml_element_Variable)
			{
				_variable = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Bands)
			{
				// Each band is read as its own CIM object through ReadCIMArrayElement.
				_bands = reader.ReadCIMArrayElement<CIMChartTemporalProfileBand>();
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

			writer.WriteElement(_xml_element_Variable, _variable);

			// Bands are written as a CIM object array, which matches ReadCIMArrayElement above.
			writer.WriteArrayElement(_xml_element_Bands, _bands);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMChartTemporalProfileBands FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileBands>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileBands>();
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

			jObject.AddValueProperty(_json_property_variable, _variable, true);
			// Each band is serialized as a nested JSON object with the same settings.
			jObject.AddCIMObjectArrayProperty(_json_property_bands, _bands, settings);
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

			jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
			// A missing "bands" property leaves the array at its default of null.
			jObject.TrySetCIMObjectArrayMember(_json_property_bands, ref _bands, settings);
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
		public static new CIMChartTemporalProfileBands FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileBands>(json, settings);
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
