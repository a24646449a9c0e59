using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization.Json;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Kept so older documents that still carry this rule can be read and written again; each
	/// member keeps its own XML element and JSON property name.
	/// </summary>
	[Obsolete("CIMSchematicRule is deprecated at 2.0. ")]
	public class CIMSchematicRule : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		/// <summary>
		/// XML element names also serve as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the stored format and the change notifications.
		/// </summary>
		private const string _xml_element_IsActive = "IsActive";
		private const string _xml_element_OrderNumber = "OrderNumber";
		private const string _xml_element_RuleCLSID = "RuleCLSID";
		private const string _xml_element_RulePropertySet = "RulePropertySet";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_isActive = "isActive";
		private const string _json_property_orderNumber = "orderNumber";
		private const string _json_property_ruleCLSID = "ruleCLSID";
		private const string _json_property_rulePropertySet = "rulePropertySet";

		#endregion

		/// <summary>
		/// These initial values match the defaults passed to AddValueProperty in Serialize, so a
		/// member still at its default is left out of the JSON; change both places together.
		/// </summary>
		private bool _isActive = true;
		/// <summary>
		/// -1 marks an order number that has not been set and is the value omitted from JSON.
		/// </summary>
		private int _orderNumber = -1;
		private string _ruleCLSID = null;
		private Dictionary<string, object> _rulePropertySet = null;

		#region Default Constructor

		/// <summary>
		/// Initializes a new instance with default values.
		/// </summary>
		public CIMSchematicRule()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Optional member indicating if the rule is active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				_isActive = value;
				RaisePropertyChanged(_xml_element_IsActive);
			}
		}

		/// <summary>
		/// Optional member indicating order in schematic rule lists.
		/// </summary>
		public int OrderNumber
		{
			get
			{
				return _orderNumber;
			}
			set
			{
				_orderNumber = value;
				RaisePropertyChanged(_xml_element_OrderNumber);
			}
		}

		/// <summary>
		/// Indicates the CLSID of the corresponding schematic rule type.
		/// </summary>
		public string RuleCLSID
		{
			get
			{
				return _ruleCLSID;
			}
			set
			{
				_ruleCLSID = value;
				RaisePropertyChanged(_xml_element_RuleCLSID);
			}
		}

		/// <summary>
		/// Generic property used for storing schematic layer rule properties.
		/// </summary>
		public IDictionary<string, object> RulePropertySet
		{
			get
			{
				return _rulePropertySet;
			}
			set
			{
				// Note that we can't make a CIMPropertySet out of this member, because it will be set when the
				// CIM object is being deserialized and a valid dictionary will have been created. We should just
				// copy the incoming data into a new dictionary

				_rulePropertySet = (value == null) ? null : new Dictionary<string, object>(value);
				RaisePropertyChanged(_xml_element_RulePropertySet);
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
			// The base class gets the first chance at each element; only names it declines are
			// matched against this type's members.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_IsActive)
			{
				// Reading assigns the fields directly, so loading XML raises no property change
				// notifications.
				_isActive = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_OrderNumber)
			{
				_orderNumber = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_RuleCLSID)
			{
				_ruleCLSID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RulePropertySet)
			{
				// The property set is read into the field directly, skipping the setter's copy.
				_rulePropertySet = reader.ReadCIMPropertySetElement();
				return true;
			}

			// Returning false leaves the element unhandled, and the base class ignores it.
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

			// XML always writes every member, defaults included, unlike the JSON path.
			writer.WriteElement(_xml_element_IsActive, _isActive);

			writer.WriteElement(_xml_element_OrderNumber, _orderNumber);

			writer.WriteElement(_xml_element_RuleCLSID, _ruleCLSID);

			writer.WritePropertySet(_xml_element_RulePropertySet, _rulePropertySet);
		}

		/// <summary>
		/// Static helper method to instantiate this type from specified XML.
		/// </summary>
		/// <param name="xml">The xml fragment containing the serialized object.</param>
		public static new CIMSchematicRule FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMSchematicRule>(xml);
		}

		/// <summary>
		/// Create an XML fragment representing this type and its members.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMSchematicRule>();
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

			jObject.AddValueProperty(_json_property_isActive, _isActive, true);
			// orderNumber is written only when it differs from -1, so a reader that finds it
			// missing keeps the field's own -1.
			jObject.AddValueProperty(_json_property_orderNumber, _orderNumber, -1);
			jObject.AddValueProperty(_json_property_ruleCLSID, _ruleCLSID, true);

			// Serialize the dictionary

			jObject.AddDictionaryProperty(_json_property_rulePropertySet, _rulePropertySet, settings);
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

			jObject.TrySetSimpleMember(_json_property_isActive, ref _isActive);
			// TrySetSimpleMember takes the field by ref; a missing property leaves the constructor
			// default in place, which matches what Serialize omitted.
			jObject.TrySetSimpleMember(_json_property_orderNumber, ref _orderNumber);
			jObject.TrySetSimpleMember(_json_property_ruleCLSID, ref _ruleCLSID);

			// Deserialize the dictionary

			jObject.TrySetDictionaryMember(_json_property_rulePropertySet, ref _rulePropertySet, settings);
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
		public static new CIMSchematicRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSchematicRule>(json, settings);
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
