using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapulates a condition that must be met - all vertex angles must be less than the min angle.</summary>
	public class CIMCutbacksRule : CIMReviewerIndependentValidationRule
	{
		#region Constants
		/// <summary>
		/// This name is also the property-change name raised by the MinAngle setter, so renaming it
		/// changes both the XML element and the notification name listeners match on.
		/// </summary>
		private const string _xml_element_MinAngle = "MinAngle";

		/// <summary>
		/// The JSON key is camel-cased and kept separate from the XML element name, so either
		/// format can change without touching the other.
		/// </summary>
		private const string _json_property_minAngle = "minAngle";
		#endregion

		#region Private members
		/// <summary>
		/// No range is enforced on this value. Negative numbers, zero and NaN are stored and
		/// serialized as given.
		/// </summary>
		private double _minAngle;
		#endregion

		#region Public properties
		///<summary>Min angle</summary>
		public double MinAngle
		{
			get { return _minAngle; }
			// The change notification is raised on every assignment, even when the new value
			// equals the old one.
			set 
			{
				_minAngle = value;
				RaisePropertyChanged(_xml_element_MinAngle); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at every element, so its fields are read before
			// this class looks at the name. Returning true here skips the checks below.
			if (base.ReadXmlElement(reader))
				return true;
			// Elements are matched by name, not by position, so they can arrive in any order
			// within the parent element.
			if (reader.Name == _xml_element_MinAngle)
			{
				this._minAngle = reader.ReadBasicElement<double>();
				return true;
			}
			// Returning false for an unknown name leaves the element to the caller, so new
			// elements added in the XML do not throw here.
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// The base fields are written first so the output lists inherited elements ahead of
			// this class's own elements.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MinAngle, this._minAngle);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMCutbacksRule FromXml(string xml)
		{
			// The static method is declared with "new", which hides the base version so callers
			// get a CIMCutbacksRule back without a cast.
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMCutbacksRule>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The third argument is the default value that goes with this property (0 here).
			jObject.AddValueProperty(_json_property_minAngle, this._minAngle, 0d);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// When the key is missing, the field keeps whatever value it already had. The empty
			// branch only discards the result.
			if ( jObject.TrySetSimpleMember(_json_property_minAngle, ref this._minAngle) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMCutbacksRule.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMCutbacksRule instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMCutbacksRule instance.</returns>
		public static new CIMCutbacksRule FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMCutbacksRule>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMCutbacksRule instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMCutbacksRule serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapsulates parameters and messages for a domain rule type.</summary>
	public class CIMDomainRule : CIMReviewerIndependentValidationRule
	{
		#region Constants
		/// <summary>
		/// This name is also passed to RaisePropertyChanged by the CheckNulls setter, so it must
		/// match the property name for bindings to update.
		/// </summary>
		private const string _xml_element_CheckNulls = "CheckNulls";
		private const string _xml_element_DomainFieldsToInclude = "DomainFieldsToInclude";

		private const string _json_property_checkNulls = "checkNulls";
		private const string _json_property_domainFieldsToInclude = "domainFieldsToInclude";
		#endregion

		#region Private members
		private bool _checkNulls;
		/// <summary>
		/// The array is held by reference. Changing an element in place raises no change
		/// notification; only assigning a new array does.
		/// </summary>
		private string[] _domainFieldsToInclude;
		#endregion

		#region Public properties
		///<summary>True if the rule requires that the attribute's domain contain coded value domain values identical to the NULL_INVALID_DOMAIN_CODE or NULL_VALID_DOMAIN_CODE constants</summary>
		public bool CheckNulls
		{
			get { return _checkNulls; }
			set 
			{
				_checkNulls = value;
				RaisePropertyChanged(_xml_element_CheckNulls); 
			}
		}

		///<summary>Names of fields that contained assigned domains to include in error reporting and validation action</summary>
		public string[] DomainFieldsToInclude
		{
			get { return _domainFieldsToInclude; }
			set 
			{
				// The setter stores the caller's array as-is, so later edits the caller makes to
				// that array are seen by this rule.
				_domainFieldsToInclude = value;
				RaisePropertyChanged(_xml_element_DomainFieldsToInclude); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_CheckNulls)
			{
				this._checkNulls = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_DomainFieldsToInclude)
			{
				// The whole array is replaced by what is read. It is not merged with any existing
				// contents.
				this._domainFieldsToInclude = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_CheckNulls, this._checkNulls);
			// Both the element name and the array contents come from the current field, which may
			// be null.
			writer.WriteArrayElement(_xml_element_DomainFieldsToInclude, this._domainFieldsToInclude);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMDomainRule FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMDomainRule>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Each value property gets its own default: false for booleans, 0 for doubles, and
			// true for strings.
			jObject.AddValueProperty(_json_property_checkNulls, this._checkNulls, false);
			jObject.AddSimpleArrayProperty(_json_property_domainFieldsToInclude, this._domainFieldsToInclude);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			if ( jObject.TrySetSimpleMember(_json_property_checkNulls, ref this._checkNulls) ) { }
			// If the key is absent, the previous array stays in place, including a null one.
			if ( jObject.TrySetSimpleArrayMember(_json_property_domainFieldsToInclude, ref this._domainFieldsToInclude) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMDomainRule.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMDomainRule instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMDomainRule instance.</returns>
		public static new CIMDomainRule FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMDomainRule>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMDomainRule instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMDomainRule serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapsulates the parameters and messages for a duplicate feature rule type.</summary>
	public class CIMDuplicateFeatureRule : CIMReviewerDependentValidationRule
	{
		#region Constants
		/// <summary>
		/// This constant doubles as the change-notification name used by the FieldsToCompare
		/// setter.
		/// </summary>
		private const string _xml_element_FieldsToCompare = "FieldsToCompare";

		private const string _json_property_fieldsToCompare = "fieldsToCompare";
		#endregion

		#region Private members
		/// <summary>
		/// Only the field names listed here take part in the duplicate comparison. The order and
		/// any repeated names are kept exactly as assigned.
		/// </summary>
		private string[] _fieldsToCompare;
		#endregion

		#region Public properties
		///<summary>The fields to include in comparing features for duplicates</summary>
		public string[] FieldsToCompare
		{
			get { return _fieldsToCompare; }
			set 
			{
				_fieldsToCompare = value;
				RaisePropertyChanged(_xml_element_FieldsToCompare); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_FieldsToCompare)
			{
				// A read replaces the current array with a new one built from the element's
				// children.
				this._fieldsToCompare = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_FieldsToCompare, this._fieldsToCompare);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMDuplicateFeatureRule FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMDuplicateFeatureRule>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddSimpleArrayProperty(_json_property_fieldsToCompare, this._fieldsToCompare);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// A missing key leaves the existing array unchanged, so a JSON object without this key
			// does not clear it.
			if ( jObject.TrySetSimpleArrayMember(_json_property_fieldsToCompare, ref this._fieldsToCompare) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMDuplicateFeatureRule.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMDuplicateFeatureRule instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMDuplicateFeatureRule instance.</returns>
		public static new CIMDuplicateFeatureRule FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMDuplicateFeatureRule>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMDuplicateFeatureRule instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMDuplicateFeatureRule serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapsulates a condition that must be met - if an event exists at the from or to point of a line event, the overlay event must also exist at that position.</summary>
	public class CIMEventOnEventRule : CIMReviewerDependentValidationRule
	{
		#region Constants
		/// <summary>
		/// The element name must stay equal to the property name because the setter raises it as
		/// the change notification.
		/// </summary>
		private const string _xml_element_OverlayEventsWhereClause = "OverlayEventsWhereClause";
		private const string _xml_element_NotQuery = "NotQuery";

		private const string _json_property_overlayEventsWhereClause = "overlayEventsWhereClause";
		private const string _json_property_notQuery = "notQuery";
		#endregion

		#region Private members
		/// <summary>
		/// The where clause is stored as raw text. Nothing here checks that it is valid SQL.
		/// </summary>
		private string _overlayEventsWhereClause;
		/// <summary>
		/// This flag is stored and serialized separately from the where clause, and nothing here
		/// combines the two.
		/// </summary>
		private bool _notQuery;
		#endregion

		#region Public properties
		///<summary>SQL where clause to filter overlay events.</summary>
		public string OverlayEventsWhereClause
		{
			get { return _overlayEventsWhereClause; }
			set 
			{
				_overlayEventsWhereClause = value;
				RaisePropertyChanged(_xml_element_OverlayEventsWhereClause); 
			}
		}

		///<summary>True if the where clause is a NOT query.</summary>
		public bool NotQuery
		{
			get { return _notQuery; }
			set 
			{
				_notQuery = value;
				RaisePropertyChanged(_xml_element_NotQuery); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_OverlayEventsWhereClause)
			{
				this._overlayEventsWhereClause = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_NotQuery)
			{
				this._notQuery = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_OverlayEventsWhereClause, this._overlayEventsWhereClause);
			writer.WriteElement(_xml_element_NotQuery, this._notQuery);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMEventOnEventRule FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMEventOnEventRule>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// For string properties the third argument is true, which differs from the false and 0
			// passed for value types.
			jObject.AddValueProperty(_json_property_overlayEventsWhereClause, this._overlayEventsWhereClause, true);
			jObject.AddValueProperty(_json_property_notQuery, this._notQuery, false);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			if ( jObject.TrySetSimpleMember(_json_property_overlayEventsWhereClause, ref this._overlayEventsWhereClause) ) { }
			// Each key is read on its own, so a JSON object may carry either one, both, or
			// neither.
			if ( jObject.TrySetSimpleMember(_json_property_notQuery, ref this._notQuery) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMEventOnEventRule.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMEventOnEventRule instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMEventOnEventRule instance.</returns>
		public static new CIMEventOnEventRule FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMEventOnEventRule>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMEventOnEventRule instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMEventOnEventRule serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapsulates a rule requiring that features not intersect a target feature.</summary>
	public class CIMFeatureOnFeatureRule : CIMReviewerDependentValidationRule
	{
		#region Constants
		/// <summary>
		/// All XML element names in this class are also used as property-change names by the
		/// matching setters.
		/// </summary>
		private const string _xml_element_SpatialRelationship = "SpatialRelationship";
		private const string _xml_element_CustomSpatialRelation = "CustomSpatialRelation";
		private const string _xml_element_CheckAttributes = "CheckAttributes";
		private const string _xml_element_Tolerance = "Tolerance";
		private const string _xml_element_ToleranceUnits = "ToleranceUnits";
		private const string _xml_element_NotQuery = "NotQuery";
		private const string _xml_element_MergeFeatures = "MergeFeatures";
		private const string _xml_element_AttributeComparisons = "AttributeComparisons";

		private const string _json_property_spatialRelationship = "spatialRelationship";
		private const string _json_property_customSpatialRelation = "customSpatialRelation";
		private const string _json_property_checkAttributes = "checkAttributes";
		private const string _json_property_tolerance = "tolerance";
		private const string _json_property_toleranceUnits = "toleranceUnits";
		private const string _json_property_notQuery = "notQuery";
		private const string _json_property_mergeFeatures = "mergeFeatures";
		private const string _json_property_attributeComparisons = "attributeComparisons";
		#endregion

		#region Private members
		/// <summary>
		/// The field starts as esriSpatialRelIntersects. Any reader that skips this element or key
		/// keeps that value rather than the enum's zero value.
		/// </summary>
		private esriSpatialRelEnum _spatialRelationship = esriSpatialRelEnum.esriSpatialRelIntersects;
		private string _customSpatialRelation;
		private bool _checkAttributes;
		private double _tolerance;
		/// <summary>
		/// The unit is read and written through the geometry element and external-object helpers
		/// rather than the CIM helpers, because Unit is not a CIM object.
		/// </summary>
		private ArcGIS.Core.Geometry.Unit _toleranceUnits;
		private bool _notQuery;
		private bool _mergeFeatures;
		/// <summary>
		/// The expression is a nested CIM object, and it may itself hold further expressions
		/// through its Comparisons array.
		/// </summary>
		private CIMFieldComparisonExpression _attributeComparisons;
		#endregion

		#region Public properties
		/// <summary>
		/// Assigning this does not clear CustomSpatialRelation. Both are kept and serialized
		/// independently.
		/// </summary>
		public esriSpatialRelEnum SpatialRelationship
		{
			get { return _spatialRelationship; }
			set 
			{
				_spatialRelationship = value;
				RaisePropertyChanged(_xml_element_SpatialRelationship); 
			}
		}

		///<summary>Custom spatial relationship type written as a DE-9IM string</summary>
		public string CustomSpatialRelation
		{
			// The DE-9IM string is stored without checking its length or characters.
			get { return _customSpatialRelation; }
			set 
			{
				_customSpatialRelation = value;
				RaisePropertyChanged(_xml_element_CustomSpatialRelation); 
			}
		}

		///<summary>True if differences in attributes should be reported.</summary>
		public bool CheckAttributes
		{
			get { return _checkAttributes; }
			set 
			{
				_checkAttributes = value;
				RaisePropertyChanged(_xml_element_CheckAttributes); 
			}
		}

		///<summary>Required for linear referencing systems: Only measures within Tolerance of distance units are used to cut the line.</summary>
		public double Tolerance
		{
			// No sign or range check is made, so negative values are stored as given.
			get { return _tolerance; }
			set 
			{
				_tolerance = value;
				RaisePropertyChanged(_xml_element_Tolerance); 
			}
		}

		///<summary>Required for linear referencing systems: The linear unit used to find measures for cutting.</summary>
		public ArcGIS.Core.Geometry.Unit ToleranceUnits
		{
			get { return _toleranceUnits; }
			set 
			{
				_toleranceUnits = value;
				RaisePropertyChanged(_xml_element_ToleranceUnits); 
			}
		}

		///<summary>True if this rule should flag features that do not meet the criteria</summary>
		public bool NotQuery
		{
			get { return _notQuery; }
			set 
			{
				_notQuery = value;
				RaisePropertyChanged(_xml_element_NotQuery); 
			}
		}

		///<summary>True if the validation should treat multilinestrings that intersect holes in target multipolygons as a polygon.</summary>
		public bool MergeFeatures
		{
			get { return _mergeFeatures; }
			set 
			{
				_mergeFeatures = value;
				RaisePropertyChanged(_xml_element_MergeFeatures); 
			}
		}

		///<summary>The attribute condition to apply to attribute comparison.</summary>
		public CIMFieldComparisonExpression AttributeComparisons
		{
			get { return _attributeComparisons; }
			set 
			{
				_attributeComparisons = value;
				RaisePropertyChanged(_xml_element_AttributeComparisons); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_SpatialRelationship)
			{
				// The enum is read from its text form in XML, so renaming an enum member makes
				// stored XML with the old name unreadable.
				this._spatialRelationship = reader.ReadBasicElement<esriSpatialRelEnum>();
				return true;
			}
			else if (reader.Name == _xml_element_CustomSpatialRelation)
			{
				this._customSpatialRelation = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_CheckAttributes)
			{
				this._checkAttributes = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_Tolerance)
			{
				this._tolerance = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_ToleranceUnits)
			{
				// Unit uses the geometry reader because it sits outside the CIM type hierarchy.
				this._toleranceUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
				return true;
			}
			else if (reader.Name == _xml_element_NotQuery)
			{
				this._notQuery = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_MergeFeatures)
			{
				this._mergeFeatures = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_AttributeComparisons)
			{
				// The nested expression is read as a full CIM element, so it goes through its own
				// ReadXmlElement overrides.
				this._attributeComparisons = reader.ReadCIMElement<CIMFieldComparisonExpression>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_SpatialRelationship, this._spatialRelationship);
			writer.WriteElement(_xml_element_CustomSpatialRelation, this._customSpatialRelation);
			writer.WriteElement(_xml_element_CheckAttributes, this._checkAttributes);
			writer.WriteElement(_xml_element_Tolerance, this._tolerance);
			// Unit goes through WriteGeometryElement to mirror how it is read back.
			writer.WriteGeometryElement(_xml_element_ToleranceUnits, this._toleranceUnits);
			writer.WriteElement(_xml_element_NotQuery, this._notQuery);
			writer.WriteElement(_xml_element_MergeFeatures, this._mergeFeatures);
			// The nested expression is written with its own elements inside this one, so its shape
			// depends on CIMFieldComparisonExpression's WriteXmlElements.
			writer.WriteElement(_xml_element_AttributeComparisons, this._attributeComparisons);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMFeatureOnFeatureRule FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMFeatureOnFeatureRule>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enum is written by name through ToString, not as a number. Stored JSON therefore
			// depends on member names, and TrySetEnumMember must be able to parse them back.
			jObject[_json_property_spatialRelationship] = this._spatialRelationship.ToString();
			// CustomSpatialRelation uses true as its third argument, the same as the other string
			// properties.
			jObject.AddValueProperty(_json_property_customSpatialRelation, this._customSpatialRelation, true);
			jObject.AddValueProperty(_json_property_checkAttributes, this._checkAttributes, false);
			jObject.AddValueProperty(_json_property_tolerance, this._tolerance, 0d);
			// The settings object is passed on so the external Unit object is serialized under the
			// same options as this rule.
			jObject.AddExternalObjectProperty(_json_property_toleranceUnits, this._toleranceUnits, settings);
			jObject.AddValueProperty(_json_property_notQuery, this._notQuery, false);
			jObject.AddValueProperty(_json_property_mergeFeatures, this._mergeFeatures, false);
			// The nested expression is serialized with the same settings, so any settings-driven
			// choices reach it too.
			jObject.AddCIMObjectProperty(_json_property_attributeComparisons, this._attributeComparisons, settings);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The enum is parsed from the name written by Serialize. If the key is missing, the
			// field stays esriSpatialRelIntersects.
			if ( jObject.TrySetEnumMember(_json_property_spatialRelationship, ref this._spatialRelationship) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_customSpatialRelation, ref this._customSpatialRelation) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_checkAttributes, ref this._checkAttributes) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_tolerance, ref this._tolerance) ) { }
			// A missing key leaves the current Unit reference in place, which may be null.
			if ( jObject.TrySetExternalObjectMember(_json_property_toleranceUnits, ref this._toleranceUnits) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_notQuery, ref this._notQuery) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_mergeFeatures, ref this._mergeFeatures) ) { }
			// The type argument fixes the expected nested type, and the settings are passed down
			// for its own members.
			if ( jObject.TrySetCIMObjectMember<CIMFieldComparisonExpression>(_json_property_attributeComparisons, ref this._attributeComparisons, settings) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMFeatureOnFeatureRule.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMFeatureOnFeatureRule instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMFeatureOnFeatureRule instance.</returns>
		public static new CIMFeatureOnFeatureRule FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMFeatureOnFeatureRule>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMFeatureOnFeatureRule instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMFeatureOnFeatureRule serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapsulates an attribute comparison between a field in the features of the primary class or dataset and the field in the features of the secondary class or dataset.</summary>
	public class CIMFieldComparison : CIMBaseComparison
	{
		#region Constants
		/// <summary>
		/// These names also serve as the change-notification names raised by the setters below.
		/// </summary>
		private const string _xml_element_SearchFieldName = "SearchFieldName";
		private const string _xml_element_ValueFieldName = "ValueFieldName";
		private const string _xml_element_ComparisonOperator = "ComparisonOperator";

		private const string _json_property_searchFieldName = "searchFieldName";
		private const string _json_property_valueFieldName = "valueFieldName";
		private const string _json_property_comparisonOperator = "comparisonOperator";
		#endregion

		#region Private members
		/// <summary>
		/// The search field belongs to the primary class or dataset, and the value field to the
		/// secondary one. Swapping them reverses the sides being compared.
		/// </summary>
		private string _searchFieldName;
		private string _valueFieldName;
		/// <summary>
		/// The operator starts as IsEqual, so input that lacks the element or key compares for
		/// equality.
		/// </summary>
		private ComparisonOperator _comparisonOperator = ComparisonOperator.IsEqual;
		#endregion

		#region Public properties
		///<summary>The primary class or dataset field on which to search</summary>
		public string SearchFieldName
		{
			get { return _searchFieldName; }
			set 
			{
				_searchFieldName = value;
				RaisePropertyChanged(_xml_element_SearchFieldName); 
			}
		}

		///<summary>The field to compare against in the features of the secondary class or dataset</summary>
		public string ValueFieldName
		{
			get { return _valueFieldName; }
			set 
			{
				_valueFieldName = value;
				RaisePropertyChanged(_xml_element_ValueFieldName); 
			}
		}

		///<summary>The attribute comparison to use</summary>
		public ComparisonOperator ComparisonOperator
		{
			get { return _comparisonOperator; }
			set 
			{
				_comparisonOperator = value;
				RaisePropertyChanged(_xml_element_ComparisonOperator); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_SearchFieldName)
			{
				this._searchFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_ValueFieldName)
			{
				this._valueFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_ComparisonOperator)
			{
				// The operator is read from its XML name, so renaming members of
				// ComparisonOperator breaks existing XML.
				this._comparisonOperator = reader.ReadBasicElement<ComparisonOperator>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_SearchFieldName, this._searchFieldName);
			writer.WriteElement(_xml_element_ValueFieldName, this._valueFieldName);
			writer.WriteElement(_xml_element_ComparisonOperator, this._comparisonOperator);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMFieldComparison FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMFieldComparison>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_searchFieldName, this._searchFieldName, true);
			jObject.AddValueProperty(_json_property_valueFieldName, this._valueFieldName, true);
			// The operator is written as its name through ToString, and TrySetEnumMember reads it
			// back the same way.
			jObject[_json_property_comparisonOperator] = this._comparisonOperator.ToString();
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			if ( jObject.TrySetSimpleMember(_json_property_searchFieldName, ref this._searchFieldName) ) { }
			if ( jObject.TrySetSimpleMember(_json_property_valueFieldName, ref this._valueFieldName) ) { }
			// A missing key keeps IsEqual, or whatever value was set before deserialization.
			if ( jObject.TrySetEnumMember(_json_property_comparisonOperator, ref this._comparisonOperator) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMFieldComparison.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMFieldComparison instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMFieldComparison instance.</returns>
		public static new CIMFieldComparison FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMFieldComparison>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMFieldComparison instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMFieldComparison serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Encapulates a set of logical expressions involving field comparisons.</summary>
	public class CIMFieldComparisonExpression : CIMBaseComparison
	{
		#region Constants
		/// <summary>
		/// This is also the notification name raised when the Comparisons array is reassigned.
		/// </summary>
		private const string _xml_element_Comparisons = "Comparisons";

		private const string _json_property_comparisons = "comparisons";
		#endregion

		#region Private members
		/// <summary>
		/// The elements are typed as the base comparison. Because this class derives from
		/// CIMBaseComparison too, an expression can hold both field comparisons and nested
		/// expressions to any depth.
		/// </summary>
		private CIMBaseComparison[] _comparisons;
		#endregion

		#region Public properties
		///<summary>The field comparisons</summary>
		public CIMBaseComparison[] Comparisons
		{
			get { return _comparisons; }
			set 
			{
				_comparisons = value;
				RaisePropertyChanged(_xml_element_Comparisons); 
			}
		}
		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Internal: Reads a CIMObject from a XmlReader positioned at the beginning of an element.
		/// </summary>
		/// <param name="reader">XmlReader from which the CIMObject should be read.</param>
		/// <returns>true if the element name has been recognised and deserialized, false otherwise.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Comparisons)
			{
				// The CIM array reader builds each element as its concrete type. A nested
				// expression therefore reads its own Comparisons recursively.
				this._comparisons = reader.ReadCIMArrayElement<CIMBaseComparison>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the CIMObject to a XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to which the CIMObject should be written</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Each element is written through its own overrides, so nested expressions are written
			// recursively. A cycle of expressions that refer to each other would not stop.
			writer.WriteArrayElement(_xml_element_Comparisons, this._comparisons);
		}    
		#endregion Protected methods

		#region Public XmlSerialization methods
		/// <summary>
		/// Reads a XML string containing the serialized CIMObject.
		/// </summary>
		/// <param name="xml">A xml string containing a serialized CIMObject</param>
		/// <returns>The deserialized CIMObject.</returns>
		public static new CIMFieldComparisonExpression FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMFieldComparisonExpression>(xml);
		}
        
		/// <summary>
		/// Serializes the CIMObject into a XML string.
		/// </summary>
		/// <returns>XML string.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
		}
		#endregion Public XmlSerialization methods

		#region Serialization

		/// <summary>
		/// Serializes the object into a JSON object.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Serialization settings</param>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The settings are passed to every element so nested comparisons serialize under the
			// same options.
			jObject.AddCIMObjectArrayProperty(_json_property_comparisons, this._comparisons, settings);
		}

		/// <summary>
		/// Deserializes the JSON into the current instance.
		/// </summary>
		/// <param name="jObject">JSON object</param>
		/// <param name="settings">Deserialization settings</param>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The type argument is the base comparison, so the element types are resolved from the
			// JSON rather than fixed to a single derived class.
			if ( jObject.TrySetCIMObjectArrayMember<CIMBaseComparison>(_json_property_comparisons, ref this._comparisons, settings) ) { }
		}

		/// <summary>
		/// Deserializes a JSON into a new instance of a CIMFieldComparisonExpression.
		/// </summary>
		/// <param name="json">JSON encoded string of a CIMFieldComparisonExpression instance.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>Deserialized CIMFieldComparisonExpression instance.</returns>
		public static new CIMFieldComparisonExpression FromJson(string json, JsonDeserializationSettings settings=null)
		{
			return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMFieldComparisonExpression>(json, settings);
		}

		/// <summary>
		/// Serializes a CIMFieldComparisonExpression instance to JSON.
		/// </summary>
		/// <param name="settings">An optional JSON serialization settings.</param>
		/// <returns>CIMFieldComparisonExpression serialized to a JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion
	}
}
