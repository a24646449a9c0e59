using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using sgd = ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// CIM element storage container for graphics stored in a private geodatabase. 
	/// </summary>
	public class CIMElementStorage : CIMObject
	{
		#region Fields

		// Xml tags:
		private const string _xml_element_Elements = "Elements";
		private const string _xml_element_SpatialReference = "SpatialReference";

		// Json tags:
		private const string _json_property_elements = "elements";
		private const string _json_property_spatialReference = "spatialReference";

		private CIMElement[] _elements;
		private sgd::SpatialReference _spatialReference;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the array of individual elements stored in this feature. 
		/// </summary>
		public CIMElement[] Elements
		{
			get { return _elements; }
			set
			{
				_elements = value;
				// The change notification uses the XML tag name, so renaming the tag also changes
				// the reported property name.
				RaisePropertyChanged(_xml_element_Elements);
			}
		}

		/// <summary>
		/// Gets or sets the spatial reference of this object. 
		/// </summary>
		public sgd::SpatialReference SpatialReference
		{
			get { return _spatialReference; }
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		#endregion

		#region Overrides

		/// <summary>Reads a member from XML.</summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the reader is positioned on a valid CIM XML member.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base members are tried first; a tag the base class recognizes is never read here.
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_Elements)
			{
				_elements = reader.ReadCIMArrayElement<CIMElement>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<sgd::SpatialReference>();
				return true;
			}
			return false;
		}

		/// <summary>Writes all members to XML.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The element order written here is the order readers of this XML will meet the
			// members in.
			writer.WriteArrayElement(_xml_element_Elements, _elements, false);
			writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference);
		}

		/// <summary>Reads a CIMElementStorage object from an XML string.</summary>
		public static new CIMElementStorage FromXml(string xml)
		{
			return xml.FromXml<CIMElementStorage>();
		}

		/// <summary>Saves this CIMElementStorage to an XML string.</summary>
		public override string ToXml()
		{
			return this.ToXml<CIMElementStorage>();
		}

		#endregion

		#region CIM serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_elements, _elements, settings);
			// The spatial reference is written as an external geometry object, not a CIM object,
			// so it goes through the external property helpers.
			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_elements, ref _elements, settings);
			// Members missing from the JSON leave the field as it was, so a fresh instance keeps
			// null for both.
			jObject.TrySetExternalObjectMember(_json_property_spatialReference, ref _spatialReference);
		}

		/// <summary>Deserializes an instance of CIMElementStorage from JSON.</summary>
		/// <param name="json">JSON encoded string for a CIMElementStorage</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>An arc gis. core. CIM element storage.</returns>
		public static new CIMElementStorage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMElementStorage>(json, settings);
		}

		/// <summary>Serializes this instance of CIMElementStorage to JSON.</summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>JSON encoded representation of this CIMElementStorage</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}
}
