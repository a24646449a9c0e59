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
	/// One value along a chart dimension with its own symbol, label and location id; Value defaults
	/// to NaN and LocationID to -1.
	/// </summary>
	public class CIMChartTemporalProfileDimensionValue : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_Value = "Value";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_LocationID = "LocationID";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_value = "value";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_label = "label";
		private const string _json_property_locationID = "locationID";

		#endregion

		/// <summary>
		/// NaN is both the initial value and the JSON default, so an unset value is left out of the
		/// JSON.
		/// </summary>
		private double _value = double.NaN;
		private CIMSymbolReference _symbol = null;
		private string _label = null;
		private int _locationID = -1;

		#region Public properties

		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				RaisePropertyChanged(_xml_element_Value);
			}
		}

		public CIMSymbolReference Symbol
		{
			get
			{
				return _symbol;
			}
			set
			{
				_symbol = value;
				RaisePropertyChanged(_xml_element_Symbol);
			}
		}

		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
				RaisePropertyChanged(_xml_element_Label);
			}
		}

		public int LocationID
		{
			get
			{
				return _locationID;
			}
			set
			{
				_locationID = value;
				RaisePropertyChanged(_xml_element_LocationID);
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

			if (reader.Name == _xml_element_Value)
			{
				// The value is read as a double; an element holding NaN gives the same state as no
				// element.
				_value = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Symbol)
			{
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_Label)
			{
				_label = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_LocationID)
			{
				_locationID = reader.ReadBasicElement<int>();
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

			// Written to XML even when NaN, unlike the JSON path, which leaves it out.
			writer.WriteElement(_xml_element_Value, _value);

			writer.WriteElement(_xml_element_Symbol, _symbol);

			writer.WriteElement(_xml_element_Label, _label);

			writer.WriteElement(_xml_element_LocationID, _locationID);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMChartTemporalProfileDimensionValue FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileDimensionValue>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileDimensionValue>();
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

			jObject.AddValueProperty(_json_property_value, _value, double.NaN);
			// The symbol is written as a nested object; the call takes the serialization settings.
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
			// -1 is the unset location id and is left out of JSON.
			jObject.AddValueProperty(_json_property_locationID, _locationID, -1);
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

			jObject.TrySetSimpleMember(_json_property_value, ref _value);
			// The settings are passed on so the nested symbol is built the same way as this
			// object.
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_locationID, ref _locationID);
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
		public static new CIMChartTemporalProfileDimensionValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileDimensionValue>(json, settings);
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
