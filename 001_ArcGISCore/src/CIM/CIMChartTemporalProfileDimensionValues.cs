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
	/// Ties a variable and a dimension name to the list of styled values along that dimension.
	/// </summary>
	public class CIMChartTemporalProfileDimensionValues : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_Dimension = "Dimension";
		private const string _xml_element_Values = "Values";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_variable = "variable";
		private const string _json_property_dimension = "dimension";
		private const string _json_property_values = "values";

		#endregion

		private string _variable = null;
		private string _dimension = null;
		/// <summary>
		/// A null array is the default; the setter stores the array without copying it.
		/// </summary>
		private CIMChartTemporalProfileDimensionValue[] _values = null;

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

		public CIMChartTemporalProfileDimensionValue[] Values
		{
			get
			{
				return _values;
			}
			set
			{
				_values = value;
				RaisePropertyChanged(_xml_element_Values);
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

			if (reader.Name == _xml_element_Dimension)
			{
				_dimension = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Values)
			{
				// Each entry is read as a full CIMChartTemporalProfileDimensionValue.
				_values = reader.ReadCIMArrayElement<CIMChartTemporalProfileDimensionValue>();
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

			writer.WriteElement(_xml_element_Dimension, _dimension);

			// Values are written as a CIM object array, which matches the read side.
			writer.WriteArrayElement(_xml_element_Values, _values);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMChartTemporalProfileDimensionValues FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileDimensionValues>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileDimensionValues>();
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
			// The true argument appears on every string member in these files.
			jObject.AddValueProperty(_json_property_dimension, _dimension, true);
			// Each value entry becomes a nested JSON object built with the same settings.
			jObject.AddCIMObjectArrayProperty(_json_property_values, _values, settings);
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
			jObject.TrySetSimpleMember(_json_property_dimension, ref _dimension);
			// A missing "values" property leaves the array null.
			jObject.TrySetCIMObjectArrayMember(_json_property_values, ref _values, settings);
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
		public static new CIMChartTemporalProfileDimensionValues FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileDimensionValues>(json, settings);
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
