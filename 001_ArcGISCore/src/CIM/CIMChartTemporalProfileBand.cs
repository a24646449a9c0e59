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
	/// One band of a temporal profile chart: an id, symbol, label, location id, and a dimension
	/// with its values. Numeric ids default to -1, references default to null.
	/// </summary>
	public class CIMChartTemporalProfileBand : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_BandID = "BandID";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_LocationID = "LocationID";
		private const string _xml_element_Dimension = "Dimension";
		private const string _xml_element_DimensionValues = "DimensionValues";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_bandID = "bandID";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_label = "label";
		private const string _json_property_locationID = "locationID";
		private const string _json_property_dimension = "dimension";
		private const string _json_property_dimensionValues = "dimensionValues";

		#endregion

		/// <summary>
		/// Defaults here must stay in step with Serialize: -1 for the int ids is the value left out
		/// of JSON.
		/// </summary>
		private int _bandID = -1;
		private CIMSymbolReference _symbol = null;
		private string _label = null;
		private int _locationID = -1;
		private string _dimension = null;
		private double[] _dimensionValues = null;

		#region Public properties

		public int BandID
		{
			get
			{
				return _bandID;
			}
			set
			{
				_bandID = value;
				RaisePropertyChanged(_xml_element_BandID);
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

		public string Dimension
		{
			get
			{
				return _dimension;
			}
			set
			{
				_dimension = value;
				RaisePropertyChanged(_xml_element_Dimension);
			}
		}

		public double[] DimensionValues
		{
			get
			{
				return _dimensionValues;
			}
			set
			{
				_dimensionValues = value;
				RaisePropertyChanged(_xml_element_DimensionValues);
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

			if (reader.Name == _xml_element_BandID)
			{
				_bandID = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_Symbol)
			{
				// The symbol is read as a nested CIM object, not a basic value.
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

			if (reader.Name == _xml_element_Dimension)
			{
				_dimension = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DimensionValues)
			{
				// Dimension values come from a simple array element; with no such element the
				// field stays null.
				_dimensionValues = reader.ReadCIMSimpleArrayElement<double>();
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

			// Every member is written to XML whatever its value; only JSON drops defaults.
			writer.WriteElement(_xml_element_BandID, _bandID);

			writer.WriteElement(_xml_element_Symbol, _symbol);

			writer.WriteElement(_xml_element_Label, _label);

			writer.WriteElement(_xml_element_LocationID, _locationID);

			writer.WriteElement(_xml_element_Dimension, _dimension);

			// The array element is written through WriteArrayElement, not WriteElement, so it is
			// stored as a list of items.
			writer.WriteArrayElement(_xml_element_DimensionValues, _dimensionValues);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMChartTemporalProfileBand FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileBand>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileBand>();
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

			jObject.AddValueProperty(_json_property_bandID, _bandID, -1);
			// The symbol goes out as a nested JSON object built with the same settings.
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
			// locationID is written only when it differs from -1.
			jObject.AddValueProperty(_json_property_locationID, _locationID, -1);
			jObject.AddValueProperty(_json_property_dimension, _dimension, true);
			// dimensionValues uses the simple array form, matching TrySetSimpleArrayMember in
			// Deserialize.
			jObject.AddSimpleArrayProperty(_json_property_dimensionValues, _dimensionValues);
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

			jObject.TrySetSimpleMember(_json_property_bandID, ref _bandID);
			// The settings are passed on so the nested symbol is read the same way as this object.
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_locationID, ref _locationID);
			jObject.TrySetSimpleMember(_json_property_dimension, ref _dimension);
			jObject.TrySetSimpleArrayMember(_json_property_dimensionValues, ref _dimensionValues);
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
		public static new CIMChartTemporalProfileBand FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileBand>(json, settings);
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
