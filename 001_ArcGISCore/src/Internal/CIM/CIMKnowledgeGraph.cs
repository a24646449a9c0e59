/*
 * Defines three CIM model classes for knowledge graph settings: a coordinate property value, a
 * data loading configuration, and a data loading entity. The coordinate value names the fields
 * that hold a position and carries a spatial reference and an axis-order flag. The configuration
 * holds a name and arrays of entity and relationship settings, and its Entities array holds
 * instances of the entity class defined last here. Each class keeps its values in private fields
 * behind properties whose setters raise a change notification. Each mirrors those fields in XML
 * through ReadXmlElement and WriteXmlElements, and in JSON through Serialize and Deserialize,
 * always calling the base override first.
 */
namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Geographic position.
  /// </summary>
  public class CIMKnowledgeGraphCoordinatePropertyValue : CIMKnowledgeGraphPropertyValue
  {
    #region Xml Constants

    /// <summary>
    /// XML element names are PascalCase and match the public property names. Each constant is used
    /// both as the element tag and as the name passed to RaisePropertyChanged, so renaming one
    /// changes the XML format and the notification together.
    /// </summary>
    private const string _xml_element_FieldNames = "FieldNames";
    private const string _xml_element_SpatialReference = "SpatialReference";
    private const string _xml_element_InterpretAsLongitudeLatitude = "InterpretAsLongitudeLatitude";

    #endregion

    #region Json Constants

    /// <summary>
    /// JSON property names are the camelCase forms of the XML names and are used only by Serialize
    /// and Deserialize. Changing one means JSON written under the old key is no longer matched when
    /// read.
    /// </summary>
    private const string _json_property_fieldNames = "fieldNames";
    private const string _json_property_spatialReference = "spatialReference";
    private const string _json_property_interpretAsLongitudeLatitude = "interpretAsLongitudeLatitude";

    #endregion

    #region Member Variables

    /// <summary>
    /// The read methods assign these fields directly and bypass the setters, so loading from XML or
    /// JSON raises no change notifications.
    /// </summary>
    private string[] _fieldNames;
    private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
    private bool _interpretAsLongitudeLatitude;

    #endregion

    #region Public Properties

    /// <summary>
    /// The field names that specify the longitude (optional) and latitude.
    /// </summary>
    public string[] FieldNames
    {
      // Returns the stored array itself, not a copy. Writing to its elements changes this object
      // without going through the setter and without a notification.
      get
      {
        return _fieldNames;
      }
      // Stores the reference as given and notifies even when the value is unchanged. Neither the
      // array length nor the names are checked, so the documented one- or two-field shape is not
      // enforced here.
      set
      {
        _fieldNames = value;
        RaisePropertyChanged(_xml_element_FieldNames);
      }
    }
    
    /// <summary>
    /// The geometry spatial reference, if applicable.
    /// </summary>
    public ArcGIS.Core.Geometry.SpatialReference SpatialReference
    {
      get
      {
        return _spatialReference;
      }
      // Starts as null on a new instance and the setter accepts null. The XML and JSON writers
      // receive whatever is stored.
      set
      {
        _spatialReference = value;
        RaisePropertyChanged(_xml_element_SpatialReference);
      }
    }
    
    /// <summary>
    /// True to specify the first value as longitude, false to specify the first value as latitude.
    /// </summary>
    public bool InterpretAsLongitudeLatitude
    {
      get
      {
        return _interpretAsLongitudeLatitude;
      }
      // Only records the axis order; nothing in this class reads the named fields or reorders
      // values. For example, with FieldNames {"X","Y"} and true, the property documentation reads
      // X as longitude; with false, X is latitude.
      set
      {
        _interpretAsLongitudeLatitude = value;
        RaisePropertyChanged(_xml_element_InterpretAsLongitudeLatitude);
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Deserialize an XmlReader into the CIMKnowledgeGraphCoordinatePropertyValue object
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at each element, and if it consumes it this class's
      // checks are skipped. Returning true tells the caller the element was consumed.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_FieldNames)
      {
        // FieldNames is read as a simple array of strings, not through ReadCIMArrayElement, which
        // is used in this file for arrays of CIM objects.
        _fieldNames =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_SpatialReference)
      {
        // The spatial reference goes through the geometry reader rather than a CIM object reader,
        // matching WriteGeometryElement in WriteXmlElements.
        _spatialReference =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(reader);
        return true;
      }

      if (reader.Name == _xml_element_InterpretAsLongitudeLatitude)
      {
        _interpretAsLongitudeLatitude =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      // False means neither the base nor this class recognized the element name. The checks above
      // test distinct names, so their order does not affect which branch matches.
      return false;
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphCoordinatePropertyValue object into an XmlWriter
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this class's three elements, in a fixed order. The reader
      // above dispatches by name, so it does not rely on that order.
      base.WriteXmlElements(writer);

      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_FieldNames, _fieldNames, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(writer, _xml_element_SpatialReference, _spatialReference, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_InterpretAsLongitudeLatitude, _interpretAsLongitudeLatitude, false);
    }

    #endregion

    #region Json Serialization

    /// <summary>
    /// Serialize the CIMKnowledgeGraphCoordinatePropertyValue object into a JSON object
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      // The base properties are added to the same JObject first, then the three properties of this
      // class.
      base.Serialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, _json_property_fieldNames, _fieldNames);
      // The spatial reference uses the external-object path and is the only property here that
      // receives the settings object.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_spatialReference, _spatialReference, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_interpretAsLongitudeLatitude, _interpretAsLongitudeLatitude, false);
    }

    /// <summary>
    /// Deserialize a JSON object into the CIMKnowledgeGraphCoordinatePropertyValue object
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref so the helper can assign it in place, looked up by its
      // camelCase key.
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_fieldNames, ref _fieldNames);
      ArcGIS.Core.CIM.JsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(jObject, _json_property_spatialReference, ref _spatialReference);
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_interpretAsLongitudeLatitude, ref _interpretAsLongitudeLatitude);
    }

    /// <summary>
    /// Deserialize a JSON string into the CIMKnowledgeGraphCoordinatePropertyValue object
    /// </summary>
    public static CIMKnowledgeGraphCoordinatePropertyValue FromJson(string json,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      // The generic argument fixes the result type to this class, and settings, which defaults to
      // null, is passed through unchanged.
      return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphCoordinatePropertyValue>(json, settings);
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphCoordinatePropertyValue object into a JSON string
    /// </summary>
    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      // Overrides the base ToJson, so a call through a base-typed reference still runs this method
      // with the runtime instance.
      return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone the CIMKnowledgeGraphCoordinatePropertyValue object.
    /// </summary>
    public CIMKnowledgeGraphCoordinatePropertyValue Clone()
    {
      // Not an override: it returns this class's type, so callers need no cast.
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphCoordinatePropertyValue>(this);
    }

    #endregion
  }

  /// <summary>
  /// Groups a configuration name with the entity and relationship loading settings. It follows the
  /// same field, property and serialization pattern as the class above.
  /// </summary>
  public class CIMKnowledgeGraphDataLoadingConfiguration : ArcGIS.Core.CIM.CIMObject
  {
    #region Xml Constants

    private const string _xml_element_Name = "Name";
    private const string _xml_element_Entities = "Entities";
    private const string _xml_element_Relationships = "Relationships";

    #endregion

    #region Json Constants

    private const string _json_property_name = "name";
    private const string _json_property_entities = "entities";
    private const string _json_property_relationships = "relationships";

    #endregion

    #region Member Variables

    /// <summary>
    /// Both arrays are null on a new instance until a setter, the XML reader or the JSON reader
    /// assigns them.
    /// </summary>
    private string _name;
    private CIMKnowledgeGraphDataLoadingEntity[] _entities;
    private CIMKnowledgeGraphDataLoadingRelationship[] _relationships;

    #endregion

    #region Public Properties

    /// <summary>
    /// Name of the configuration.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    
    /// <summary>
    /// Configuration for each entity in the knowledge graph.
    /// </summary>
    public CIMKnowledgeGraphDataLoadingEntity[] Entities
    {
      get
      {
        return _entities;
      }
      // Replaces the whole array and notifies. Arrays are fixed-size, so adding or removing an
      // entity means assigning a new array. Editing an entity's own properties raises the
      // notification on that entity, not on this configuration.
      set
      {
        _entities = value;
        RaisePropertyChanged(_xml_element_Entities);
      }
    }
    
    /// <summary>
    /// Configuration for each relationship in the knowledge graph.
    /// </summary>
    public CIMKnowledgeGraphDataLoadingRelationship[] Relationships
    {
      get
      {
        return _relationships;
      }
      set
      {
        _relationships = value;
        RaisePropertyChanged(_xml_element_Relationships);
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Deserialize an XmlReader into the CIMKnowledgeGraphDataLoadingConfiguration object
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class reads first, as in the coordinate class. Only the three names below are
      // handled here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Entities)
      {
        // The type argument selects the element class, so each Entities element is read as a
        // CIMKnowledgeGraphDataLoadingEntity.
        _entities =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMKnowledgeGraphDataLoadingEntity>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Relationships)
      {
        // Relationships are read the same way as Entities, with their own element type as the type
        // argument.
        _relationships =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMKnowledgeGraphDataLoadingRelationship>(reader);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingConfiguration object into an XmlWriter
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Name is written as a plain string element, followed by the two arrays in their declaration
      // order.
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMKnowledgeGraphDataLoadingEntity>(writer, _xml_element_Entities, _entities, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMKnowledgeGraphDataLoadingRelationship>(writer, _xml_element_Relationships, _relationships, false);
    }

    #endregion

    #region Json Serialization

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingConfiguration object into a JSON object
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      // The settings object is forwarded with each array, unlike the plain Name value above.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_entities, _entities, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_relationships, _relationships, settings);
    }

    /// <summary>
    /// Deserialize a JSON object into the CIMKnowledgeGraphDataLoadingConfiguration object
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
      // The settings object is forwarded here as well, and the type argument fixes each array's
      // element class.
      ArcGIS.Core.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMKnowledgeGraphDataLoadingEntity>(jObject, _json_property_entities, ref _entities, settings);
      ArcGIS.Core.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMKnowledgeGraphDataLoadingRelationship>(jObject, _json_property_relationships, ref _relationships, settings);
    }

    /// <summary>
    /// Deserialize a JSON string into the CIMKnowledgeGraphDataLoadingConfiguration object
    /// </summary>
    public static CIMKnowledgeGraphDataLoadingConfiguration FromJson(string json,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingConfiguration>(json, settings);
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingConfiguration object into a JSON string
    /// </summary>
    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone the CIMKnowledgeGraphDataLoadingConfiguration object.
    /// </summary>
    public CIMKnowledgeGraphDataLoadingConfiguration Clone()
    {
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphDataLoadingConfiguration>(this);
    }

    #endregion
  }

  /// <summary>
  /// Describes how one entity is loaded: its name, its type, whether that type is a field name, its
  /// property list and a merge flag.
  /// </summary>
  public class CIMKnowledgeGraphDataLoadingEntity : ArcGIS.Core.CIM.CIMObject
  {
    #region Xml Constants

    private const string _xml_element_Name = "Name";
    private const string _xml_element_EntityType = "EntityType";
    private const string _xml_element_TypeIsFieldName = "TypeIsFieldName";
    private const string _xml_element_Properties = "Properties";
    private const string _xml_element_Merge = "Merge";

    #endregion

    #region Json Constants

    private const string _json_property_name = "name";
    private const string _json_property_entityType = "entityType";
    private const string _json_property_typeIsFieldName = "typeIsFieldName";
    private const string _json_property_properties = "properties";
    private const string _json_property_merge = "merge";

    #endregion

    #region Member Variables

    private string _name;
    /// <summary>
    /// EntityType and TypeIsFieldName are independent fields. Nothing here checks that EntityType
    /// is set when TypeIsFieldName is true, or that Name contains a wildcard.
    /// </summary>
    private string _entityType;
    private bool _typeIsFieldName;
    private CIMKnowledgeGraphProperty[] _properties;
    private bool _merge;

    #endregion

    #region Public Properties

    /// <summary>
    /// Name of the entity in SQL.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    
    /// <summary>
    /// Entity type if name contains a wild card character '*' or '?' or if type is specified by a field name.
    /// </summary>
    public string EntityType
    {
      get
      {
        return _entityType;
      }
      set
      {
        _entityType = value;
        RaisePropertyChanged(_xml_element_EntityType);
      }
    }
    
    /// <summary>
    /// True to use the EntityType as a field name.
    /// </summary>
    public bool TypeIsFieldName
    {
      get
      {
        return _typeIsFieldName;
      }
      // Stored as given. Changing the flag does not alter EntityType, so the two must be kept
      // consistent by whoever sets them.
      set
      {
        _typeIsFieldName = value;
        RaisePropertyChanged(_xml_element_TypeIsFieldName);
      }
    }
    
    /// <summary>
    /// Properties of the entity.
    /// </summary>
    public CIMKnowledgeGraphProperty[] Properties
    {
      get
      {
        return _properties;
      }
      // Replaces the property array and notifies. As with Entities, changes inside individual
      // properties do not notify this entity.
      set
      {
        _properties = value;
        RaisePropertyChanged(_xml_element_Properties);
      }
    }
    
    /// <summary>
    /// True to merge all properties.
    /// </summary>
    public bool Merge
    {
      get
      {
        return _merge;
      }
      // Stored as given with a notification. No logic in this class depends on the flag.
      set
      {
        _merge = value;
        RaisePropertyChanged(_xml_element_Merge);
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Deserialize an XmlReader into the CIMKnowledgeGraphDataLoadingEntity object
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class reads first, then the five names below are checked in turn.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_EntityType)
      {
        _entityType =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_TypeIsFieldName)
      {
        _typeIsFieldName =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Properties)
      {
        // The type argument makes each Properties element a CIMKnowledgeGraphProperty.
        _properties =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMKnowledgeGraphProperty>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Merge)
      {
        _merge =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingEntity object into an XmlWriter
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The base elements come first, then all five fields in declaration order, each with the
      // same trailing false argument.
      base.WriteXmlElements(writer);

      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_EntityType, _entityType, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_TypeIsFieldName, _typeIsFieldName, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMKnowledgeGraphProperty>(writer, _xml_element_Properties, _properties, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Merge, _merge, false);
    }

    #endregion

    #region Json Serialization

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingEntity object into a JSON object
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Strings pass true and booleans pass false as the last argument, the same pairing used for
      // the configuration's Name. New fields should follow the pattern of their type.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_entityType, _entityType, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_typeIsFieldName, _typeIsFieldName, false);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_properties, _properties, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_merge, _merge, false);
    }

    /// <summary>
    /// Deserialize a JSON object into the CIMKnowledgeGraphDataLoadingEntity object
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is set by its camelCase key. Properties also receives the settings object,
      // like the other CIM object arrays in this file.
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_entityType, ref _entityType);
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_typeIsFieldName, ref _typeIsFieldName);
      ArcGIS.Core.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMKnowledgeGraphProperty>(jObject, _json_property_properties, ref _properties, settings);
      ArcGIS.Core.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_merge, ref _merge);
    }

    /// <summary>
    /// Deserialize a JSON string into the CIMKnowledgeGraphDataLoadingEntity object
    /// </summary>
    public static CIMKnowledgeGraphDataLoadingEntity FromJson(string json,
        ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      // Same typed wrapper as the other FromJson methods, returning this class with settings
      // passed through unchanged.
      return ArcGIS.Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingEntity>(json, settings);
    }

    /// <summary>
    /// Serialize the CIMKnowledgeGraphDataLoadingEntity object into a JSON string
    /// </summary>
    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      // Overrides the base ToJson, so calls through a CIMObject reference still run this method.
      return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone the CIMKnowledgeGraphDataLoadingEntity object.
    /// </summary>
    public CIMKnowledgeGraphDataLoadingEntity Clone()
    {
      // Returns the helper's result typed as this class, so callers need no cast.
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphDataLoadingEntity>(this);
    }

    #endregion
  }
}
