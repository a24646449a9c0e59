using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// CIM object class defining schematic feature class metadata. Geometry is anchored with reference to the associated object class instances.
	/// </summary>
  [Obsolete("CIMSchematicFeatureClass is deprecated at 2.0. ")]
  public class CIMSchematicFeatureClass : CIMObject
  {
	#region Private members
	/// <summary>
	/// An ID of -2 is the default for every ID field here; JSON serialization omits any ID still
	/// equal to -2, so this initializer must stay in step with the -2 passed to AddValueProperty.
	/// </summary>
	private int _associatedObjectClassDataSourceID = -2;
	private int _associatedObjectClassID = -2;
	/// <summary>
	/// Starts at the enum's zero value, and JSON always writes it as a name string, so there is no
	/// default to leave out.
	/// </summary>
	private SchematicExternalQueryEvaluationMode _externalQueryEvaluationMode;
	/// <summary>
	/// Defaults to a point geometry; unlike the IDs, this value is written to JSON even when
	/// unchanged.
	/// </summary>
	private mitaDorType _geometryType = mitaDorType.mitaDorPoint;
	private int _featureClassID = -2;
	/// <summary>
	/// Null until set or read; a null array is passed as is to the writers, which decide how to
	/// emit it.
	/// </summary>
	private string[] _identifierFieldNames;
	private string _name;
	private string _parent;
	private string[] _predefinedAttributeNames;
	private string _queryString;
	/// <summary>
	/// Elements are CIM objects, so XML and JSON read and write each one through its own
	/// serializer.
	/// </summary>
	private CIMSchematicAttribute[] _schematicAttributes;
	private int _schematicDataSourceID = -2;
	private SchematicElementType _schematicElementType;
	/// <summary>
	/// Each element carries only a name and a textual flag, with no value; the pair is serialized
	/// through that class's own methods.
	/// </summary>
	private CIMSchematicQueryParameter[] _schematicQueryParameters;
	private CIMFieldDescription _shapeFieldDescription;
	private string _tableName;
	#endregion

    #region Public properties
    /// <summary>
	/// CIMSchematicFeatureClass property to access AssociatedObjectClassDataSourceID. ID of the data source containing the object classes associated with the schematic feature classes.
	/// </summary>
	public int AssociatedObjectClassDataSourceID
	{
	  get { return _associatedObjectClassDataSourceID; }
	  // Setters raise change notification, but ReadXmlElement and Deserialize assign the backing
	  // fields directly, so loading raises no notifications.
	  set { _associatedObjectClassDataSourceID = value; RaisePropertyChanged("AssociatedObjectClassDataSourceID"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access AssociatedObjectClassID. ID of the associated object class.
	/// </summary>
	public int AssociatedObjectClassID
	{
	  get { return _associatedObjectClassID; }
	  set { _associatedObjectClassID = value; RaisePropertyChanged("AssociatedObjectClassID"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access ExternalQueryEvaluationMode.  Evaluation mode for external queries.
	/// </summary>
	public SchematicExternalQueryEvaluationMode ExternalQueryEvaluationMode
	{
	  get { return _externalQueryEvaluationMode; }
	  set { _externalQueryEvaluationMode = value; RaisePropertyChanged("ExternalQueryEvaluationMode"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access GeometryType.  Geometry type.
	/// </summary>
	public mitaDorType GeometryType
	{
	  get { return _geometryType; }
	  set { _geometryType = value; RaisePropertyChanged("GeometryType"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access FeatureClassID. ID of this schematic feature class.
	/// </summary>
	public int FeatureClassID
	{
	  get { return _featureClassID; }
	  set { _featureClassID = value; RaisePropertyChanged("FeatureClassID"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access IdentifierFieldNames. List of identifier field names.
	/// </summary>
	public string[] IdentifierFieldNames
	{
	  get { return _identifierFieldNames; }
	  set { _identifierFieldNames = value; RaisePropertyChanged("IdentifierFieldNames"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access Name.  Name of this schematic feature class. This can be different than the table name (_tableName field). For example, the table name may be SWClassDef but the class name is SubstationBus.
	/// </summary>
	public string Name
	{
	  get { return _name; }
	  set { _name = value; RaisePropertyChanged("Name"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access Parent.  Schematic feature class parent.
	/// </summary>
	public string Parent
	{
	  get { return _parent; }
	  set { _parent = value; RaisePropertyChanged("Parent"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access PredefinedAttributeNames. Schematic feature class predefined attributes.
	/// </summary>
	public string[] PredefinedAttributeNames
	{
	  get { return _predefinedAttributeNames; }
	  set { _predefinedAttributeNames = value; RaisePropertyChanged("PredefinedAttributeNames"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access QueryString.  SQL clause representing how the schematic feature classes should be filtered from the source table.
	/// </summary>
	public string QueryString
	{
	  get { return _queryString; }
	  set { _queryString = value; RaisePropertyChanged("QueryString"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access SchematicAttributes.  Customizable attributes.
	/// </summary>
	public CIMSchematicAttribute[] SchematicAttributes
	{
	  get { return _schematicAttributes; }
	  set { _schematicAttributes = value; RaisePropertyChanged("SchematicAttributes"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access SchematicDataSourceID.  Data source ID (as assigned by the Data Source Manager (DSM)).
	/// </summary>
	public int SchematicDataSourceID
	{
	  get { return _schematicDataSourceID; }
	  set { _schematicDataSourceID = value; RaisePropertyChanged("SchematicDataSourceID"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access SchematicElementType.  Type of the schematic elements in this feature class.
	/// </summary>
	public SchematicElementType SchematicElementType
	{
	  get { return _schematicElementType; }
	  set { _schematicElementType = value; RaisePropertyChanged("SchematicElementType"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access SchematicQueryParameters.  Query parameter name-value pairs.
	/// </summary>
	public CIMSchematicQueryParameter[] SchematicQueryParameters
	{
	  get { return _schematicQueryParameters; }
	  set { _schematicQueryParameters = value; RaisePropertyChanged("SchematicQueryParameters"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access ShapeFieldDescription.  Type of the actual object class shape.
	/// </summary>
	public CIMFieldDescription ShapeFieldDescription
	{
	  get { return _shapeFieldDescription; }
	  set { _shapeFieldDescription = value; RaisePropertyChanged("ShapeFieldDescription"); }
	}

	/// <summary>
	/// CIMSchematicFeatureClass property to access TableName. Name of the source table.
	/// </summary>
	public string TableName
	{
	  get { return _tableName; }
	  set { _tableName = value; RaisePropertyChanged("TableName"); }
	}
    #endregion

    #region Xml (De)-Serialization
    // names of the xml elements and attributes used in the xml serialization
    private  const string _xml_element_AssociatedObjectClassDataSourceID = "AssociatedObjectClassDataSourceID";
	private const string _xml_element_AssociatedObjectClassID = "AssociatedObjectClassID";
	private const string _xml_element_ExternalQueryEvaluationMode = "ExternalQueryEvaluationMode";
	private const string _xml_element_GeometryType = "GeometryType";
	private const string _xml_element_FeatureClassID = "FeatureClassID";
	private const string _xml_element_IdentifierFieldNames = "IdentifierFieldNames";
	private const string _xml_element_Name = "Name";
	private const string _xml_element_Parent = "Parent";
	private const string _xml_element_PredefinedAttributeNames = "PredefinedAttributeNames";
	private const string _xml_element_QueryString = "QueryString";
	private const string _xml_element_SchematicAttributes = "SchematicAttributes";
	private const string _xml_element_SchematicDataSourceID = "SchematicDataSourceID";
	private const string _xml_element_SchematicElementType = "SchematicElementType";
	private const string _xml_element_SchematicQueryParameters = "SchematicQueryParameters";
	private const string _xml_element_ShapeFieldDescription = "ShapeFieldDescription";
	private const string _xml_element_TableName = "TableName";

	/// <summary>
	/// Attempt to read the current element node as a sub-element of this CIM class
	/// </summary>
    /// <param name="reader">The Xmlreader to read from - reader position must be at an element node</param>
    /// <returns>true if the element node was read as a sub-element of this class, false otherwise.</returns>
	protected override bool ReadXmlElement(XmlReader reader)
	{
        //try to read as an element in the parent class
        if (base.ReadXmlElement(reader))
            return true;


        // Element names are matched exactly and case-sensitively; the order of these checks does
        // not matter because each name is distinct and each branch returns.
        if (reader.Name == _xml_element_AssociatedObjectClassDataSourceID)
        {
          // ReadBasicElement consumes the element, so returning true tells the caller the reader
          // has already moved past it.
          _associatedObjectClassDataSourceID = reader.ReadBasicElement<int>();
          return true;
        }

        if (reader.Name == _xml_element_AssociatedObjectClassID)
        {
          _associatedObjectClassID = reader.ReadBasicElement<int>();
          return true;
        }

        if (reader.Name == _xml_element_ExternalQueryEvaluationMode)
        {
          _externalQueryEvaluationMode = reader.ReadBasicElement<SchematicExternalQueryEvaluationMode>();
          return true;
        }

        if (reader.Name == _xml_element_GeometryType)
        {
          _geometryType = reader.ReadBasicElement<mitaDorType>();
          return true;
        }

        if (reader.Name == _xml_element_FeatureClassID)
        {
          _featureClassID = reader.ReadBasicElement<int>();
          return true;
        }

        if (reader.Name == _xml_element_IdentifierFieldNames)
        {
          // An array element replaces the whole field; it does not merge with any existing
          // entries.
          _identifierFieldNames = reader.ReadCIMSimpleArrayElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_Name)
        {
          _name = reader.ReadBasicElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_Parent)
        {
          _parent = reader.ReadBasicElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_PredefinedAttributeNames)
        {
          _predefinedAttributeNames = reader.ReadCIMSimpleArrayElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_QueryString)
        {
          _queryString = reader.ReadBasicElement<string>();
          return true;
        }

        if (reader.Name == _xml_element_SchematicAttributes)
        {
          _schematicAttributes = reader.ReadCIMArrayElement<CIMSchematicAttribute>();
          return true;
        }

        if (reader.Name == _xml_element_SchematicDataSourceID)
        {
          _schematicDataSourceID = reader.ReadBasicElement<int>();
          return true;
        }

        if (reader.Name == _xml_element_SchematicElementType)
        {
          _schematicElementType = reader.ReadBasicElement<SchematicElementType>();
          return true;
        }

        if (reader.Name == _xml_element_SchematicQueryParameters)
        {
          _schematicQueryParameters = reader.ReadCIMArrayElement<CIMSchematicQueryParameter>();
          return true;
        }

        if (reader.Name == _xml_element_ShapeFieldDescription)
        {
          // A nested CIM element is read by its own type, so its sub-elements are parsed by
          // CIMFieldDescription rather than here.
          _shapeFieldDescription = reader.ReadCIMElement<CIMFieldDescription>();
          return true;
        }

        if (reader.Name == _xml_element_TableName)
        {
          _tableName = reader.ReadBasicElement<string>();
          return true;
        }


		//Catch all - not an element known to this schema
        return false;
	}

	/// <summary>
	/// write the CIM class contents to an XmlWriter
	/// </summary>
    /// <param name="writer">The XmlWriter to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
	{
        //Call the parent class to write its contents
        base.WriteXmlElements(writer);


        // Every field is written, defaults included; the false flag is passed the same way for all
        // of them, so XML output does not drop default values the way JSON output does.
        writer.WriteElement<int>(_xml_element_AssociatedObjectClassDataSourceID, this._associatedObjectClassDataSourceID, false);
        writer.WriteElement<int>(_xml_element_AssociatedObjectClassID, this._associatedObjectClassID, false);
        writer.WriteElement<SchematicExternalQueryEvaluationMode>(_xml_element_ExternalQueryEvaluationMode, this._externalQueryEvaluationMode, false);
        writer.WriteElement<mitaDorType>(_xml_element_GeometryType, this._geometryType, false);
        writer.WriteElement<int>(_xml_element_FeatureClassID, this._featureClassID, false);
        writer.WriteArrayElement<string>(_xml_element_IdentifierFieldNames, this._identifierFieldNames, false);
        writer.WriteElement<string>(_xml_element_Name, this._name, false);
        writer.WriteElement<string>(_xml_element_Parent, this._parent, false);
        writer.WriteArrayElement<string>(_xml_element_PredefinedAttributeNames, this._predefinedAttributeNames, false);
        writer.WriteElement<string>(_xml_element_QueryString, this._queryString, false);
        writer.WriteArrayElement<CIMSchematicAttribute>(_xml_element_SchematicAttributes, this._schematicAttributes, false);
        writer.WriteElement<int>(_xml_element_SchematicDataSourceID, this._schematicDataSourceID, false);
        writer.WriteElement<SchematicElementType>(_xml_element_SchematicElementType, this._schematicElementType, false);
        writer.WriteArrayElement<CIMSchematicQueryParameter>(_xml_element_SchematicQueryParameters, this._schematicQueryParameters, false);
        writer.WriteElement<CIMFieldDescription>(_xml_element_ShapeFieldDescription, this._shapeFieldDescription, false);
        writer.WriteElement<string>(_xml_element_TableName, this._tableName, false);
	}

	/// <summary>
	/// reads a CIMSchematicFeatureClass from an xml string representation
	/// </summary>
    /// <param name="xml">The xml string representation of the object</param>
    /// <returns>A CIMSchematicFeatureClass instance, null if the xml string representation does not deserialize to a CIMSchematicFeatureClass</returns>
    public static CIMSchematicFeatureClass FromXml(string xml)
	{
	  return XmlReaderExtensions.FromXml<CIMSchematicFeatureClass>(xml);
	}

	/// <summary>
	/// Gets the xml string representation of this CIM object
	/// </summary>
    /// <returns>xml representation of the CIMSchematicFeatureClass</returns>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }
    #endregion 


    #region Json (De)-Serialization
    // names of the xml elements and attributes used in the Json serialization
    private const string _json_property_associatedObjectClassDataSourceID = "associatedObjectClassDataSourceID";
	private const string _json_property_associatedObjectClassID = "associatedObjectClassID";
	private const string _json_property_externalQueryEvaluationMode = "externalQueryEvaluationMode";
	private const string _json_property_geometryType = "geometryType";
	private const string _json_property_featureClassID = "featureClassID";
	private const string _json_property_identifierFieldNames = "identifierFieldNames";
	private const string _json_property_name = "name";
	private const string _json_property_parent = "parent";
	private const string _json_property_predefinedAttributeNames = "predefinedAttributeNames";
	private const string _json_property_queryString = "queryString";
	private const string _json_property_schematicAttributes = "schematicAttributes";
	private const string _json_property_schematicDataSourceID = "schematicDataSourceID";
	private const string _json_property_schematicElementType = "schematicElementType";
	private const string _json_property_schematicQueryParameters = "schematicQueryParameters";
	private const string _json_property_shapeFieldDescription = "shapeFieldDescription";
	private const string _json_property_tableName = "tableName";

	/// <summary>
	/// Serialize the CIM class contents to a JObject
	/// </summary>
	/// <param name="jObject">The JObject to add serialized properties to.</param>
    /// <param name="settings">Serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

		// The -2 here is the value omitted from JSON; it must match the field initializer, or a
		// fresh object would round-trip with an explicit ID.
		jObject.AddValueProperty(_json_property_associatedObjectClassDataSourceID, this._associatedObjectClassDataSourceID, -2);
		jObject.AddValueProperty(_json_property_associatedObjectClassID, this._associatedObjectClassID, -2);
		// Enums are written as their names, so renaming an enum member changes the JSON and breaks
		// reading older output.
		jObject[_json_property_externalQueryEvaluationMode] = this._externalQueryEvaluationMode.ToString();
		jObject[_json_property_geometryType] = this._geometryType.ToString();
		jObject.AddValueProperty(_json_property_featureClassID, this._featureClassID, -2);
		jObject.AddSimpleArrayProperty(_json_property_identifierFieldNames, this._identifierFieldNames);
		// Strings use the boolean overload; the JSON property names are camelCase while the XML
		// element names are PascalCase.
		jObject.AddValueProperty(_json_property_name, this._name, true);
		jObject.AddValueProperty(_json_property_parent, this._parent, true);
		jObject.AddSimpleArrayProperty(_json_property_predefinedAttributeNames, this._predefinedAttributeNames);
		jObject.AddValueProperty(_json_property_queryString, this._queryString, true);
		// Nested objects receive the same settings so child serialization follows the caller's
		// options.
		jObject.AddCIMObjectArrayProperty(_json_property_schematicAttributes,  this._schematicAttributes, settings);
		jObject.AddValueProperty(_json_property_schematicDataSourceID, this._schematicDataSourceID, -2);
		jObject[_json_property_schematicElementType] = this._schematicElementType.ToString();
		jObject.AddCIMObjectArrayProperty(_json_property_schematicQueryParameters,  this._schematicQueryParameters, settings);
		jObject.AddCIMObjectProperty(_json_property_shapeFieldDescription, this._shapeFieldDescription, settings);
		jObject.AddValueProperty(_json_property_tableName, this._tableName, true);
	}

	/// <summary>
	/// Deserialize the current CIM class contents from a JObject
	/// </summary>
	/// <param name="jObject">JObject the build the values from</param>
    /// <param name="settings">Deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

		// Each TrySet call leaves the field unchanged when the property is absent, so a missing ID
		// keeps -2 and matches what Serialize omitted.
		jObject.TrySetSimpleMember<int>(_json_property_associatedObjectClassDataSourceID, ref this._associatedObjectClassDataSourceID);
		jObject.TrySetSimpleMember<int>(_json_property_associatedObjectClassID, ref this._associatedObjectClassID);
		// Enum members are parsed from the name strings that Serialize writes.
		jObject.TrySetEnumMember<SchematicExternalQueryEvaluationMode>(_json_property_externalQueryEvaluationMode, ref this._externalQueryEvaluationMode);
		jObject.TrySetEnumMember<mitaDorType>(_json_property_geometryType, ref this._geometryType);
		jObject.TrySetSimpleMember<int>(_json_property_featureClassID, ref this._featureClassID);
		jObject.TrySetSimpleArrayMember<string>(_json_property_identifierFieldNames, ref this._identifierFieldNames);
		jObject.TrySetSimpleMember<string>(_json_property_name, ref this._name);
		jObject.TrySetSimpleMember<string>(_json_property_parent, ref this._parent);
		jObject.TrySetSimpleArrayMember<string>(_json_property_predefinedAttributeNames, ref this._predefinedAttributeNames);
		jObject.TrySetSimpleMember<string>(_json_property_queryString, ref this._queryString);
        jObject.TrySetCIMObjectArrayMember<CIMSchematicAttribute>(_json_property_schematicAttributes, ref this._schematicAttributes, settings);
        jObject.TrySetSimpleMember<int>(_json_property_schematicDataSourceID, ref this._schematicDataSourceID);
		jObject.TrySetEnumMember<SchematicElementType>(_json_property_schematicElementType, ref this._schematicElementType);
        jObject.TrySetCIMObjectArrayMember<CIMSchematicQueryParameter>(_json_property_schematicQueryParameters, ref this._schematicQueryParameters, settings);
        jObject.TrySetCIMObjectMember<CIMFieldDescription>(_json_property_shapeFieldDescription, ref this._shapeFieldDescription, settings);
		jObject.TrySetSimpleMember<string>(_json_property_tableName, ref this._tableName);
    }

	/// <summary>
	/// Converts a Json string representation to a CIMSchematicFeatureClass
	/// </summary>
	/// <param name="json">Json representation of the CIMSchematicFeatureClass class</param>
    /// <param name="settings">Deserialization settings</param>
    /// <returns>CIMSchematicFeatureClass class instance from the Json string</returns>
    public static CIMSchematicFeatureClass FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMSchematicFeatureClass>(json, settings);
	}

	/// <summary>
	/// Converts this class instance to a Json string representation
	/// </summary>
    /// <param name="settings">Json serialization settings</param>
    /// <returns>Json string representation of the class instance</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
	  return JsonUtils.ToJson(this, settings);
	}
    #endregion 

  }
}
