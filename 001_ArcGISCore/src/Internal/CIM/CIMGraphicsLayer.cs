using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// CIM graphics layer references a CIMElementStorage graphic reference store.
	/// </summary>
	public class CIMGraphicsLayer : CIMBaseLayer
	{
		#region Fields

		// Xml tags:
		private const string _xml_element_ElementStorageURI = "ElementStorageURI";
		private const string _xml_element_ReferenceScale = "ReferenceScale";
		private const string _xml_element_BarrierWeight = "BarrierWeight";

		// Json tags:
		private const string _json_property_elementStorageURI = "elementStorageURI";
		private const string _json_property_referenceScale = "referenceScale";
		private const string _json_property_barrierWeight = "barrierWeight";

		private string _elementStorageURI;
		private double _referenceScale;

		// Default values:
		private BarrierWeight _barrierWeight = BarrierWeight.High;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the URI to a CIMElementStorage. 
		/// </summary>
		public string ElementStorageURI
		{
			get { return _elementStorageURI; }
			set
			{
				_elementStorageURI = value;
				RaisePropertyChanged(_xml_element_ElementStorageURI);
			}
		}

		/// <summary>
		/// Gets or sets the reference scale. Graphics which have a zero symbol reference scale will be treated as if they had a symbol reference scale equal to the graphics layer's referencescale when being displayed. 
		/// </summary>
		public double ReferenceScale
		{
			get { return _referenceScale; }
			set
			{
				_referenceScale = value;
				RaisePropertyChanged(_xml_element_ReferenceScale);
			}
		}

		/// <summary>
		/// Gets or sets the barrier weight of this graphic layer in label placement. 
		/// </summary>
		public global::ArcGIS.Core.CIM.BarrierWeight BarrierWeight
		{
			get { return _barrierWeight; }
			set
			{
				_barrierWeight = value;
				RaisePropertyChanged(_xml_element_BarrierWeight);
			}
		}

		#endregion

		#region Overrides

		/// <summary>Reads a member from XML.</summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the reader is positioned on a valid CIM XML member.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_ElementStorageURI)
			{
				_elementStorageURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ReferenceScale)
			{
				_referenceScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BarrierWeight)
			{
				_barrierWeight = reader.ReadBasicElement<global::ArcGIS.Core.CIM.BarrierWeight>();
				return true;
			}
			return false;
		}

		/// <summary>Writes all members to XML.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ElementStorageURI, _elementStorageURI, false);
			writer.WriteElement(_xml_element_ReferenceScale, _referenceScale, false);
			writer.WriteElement(_xml_element_BarrierWeight, _barrierWeight, false);
		}

		/// <summary>Reads a CIMGraphicsLayer object from an XML string.</summary>
		public static new CIMGraphicsLayer FromXml(string xml)
		{
			return xml.FromXml<CIMGraphicsLayer>();
		}

		/// <summary>Saves this CIMGraphicsLayer to an XML string.</summary>
		public override string ToXml()
		{
			return this.ToXml<CIMGraphicsLayer>();
		}

		#endregion

		#region CIM serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The true argument for the string is used here where the numeric members pass a
			// default value instead.
			jObject.AddValueProperty(_json_property_elementStorageURI, _elementStorageURI, true);
			// Passing 0.0 as the default ties the reference scale to zero when the member is
			// absent.
			jObject.AddValueProperty(_json_property_referenceScale, _referenceScale, 0.0);
			// The barrier weight is always written as its enum name, never as a number and never
			// skipped, so readers must accept the name form.
			jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_elementStorageURI, ref _elementStorageURI);
			jObject.TrySetSimpleMember(_json_property_referenceScale, ref _referenceScale);
			// Parses the enum back from the name written above; a missing member keeps the High
			// default.
			jObject.TrySetEnumMember(_json_property_barrierWeight, ref _barrierWeight);
		}

		/// <summary>Deserializes an instance of CIMGraphicsLayer from JSON.</summary>
		/// <param name="json">JSON encoded string for a CIMGraphicsLayer</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>An arc gis. core. CIM graphics layer.</returns>
		public static new CIMGraphicsLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGraphicsLayer>(json, settings);
		}

		/// <summary>Serializes this instance of CIMGraphicsLayer to JSON.</summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>JSON encoded representation of this CIMGraphicsLayer</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}
}
