using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  #region CIMKnowledgeGraphList
  /// <summary>A container for a named query, many queries use a list name to disambiguate queries.</summary>
  public class CIMKnowledgeGraphList : CIMObject
  {
    /// <summary>Defines the Name tag name.</summary>
    private const string _xml_element_Name = "Name";
    /// <summary>Defines the GlobalIdSetURI tag name.</summary>
    private const string _xml_element_GlobalIdSetURI = "GlobalIdSetURI";

    /// <summary>The serialized JSON property name for the Name value.</summary>
    private const string _json_property_name = "name";
    /// <summary>The serialized JSON property name for the GlobalIdSetURI value.</summary>
    private const string _json_property_globalIdSetURI = "globalIdSetURI";

    /// <summary>The private field backing the Name property.</summary>
    private string _name = default(string);
    /// <summary>The private field backing the GlobalIdSetURI property.</summary>
    private string _globalIdSetURI = default(string);
    /// <summary>The unique list name.</summary>
    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        // The notification name is the XML tag constant, not nameof. Renaming the property without
        // renaming the constant would report a stale name.
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    /// <summary>An optional URI identifying the globalIdSet for this list.</summary>
    public string GlobalIdSetURI
    {
      get => _globalIdSetURI;
      set
      {
        _globalIdSetURI = value;
        RaisePropertyChanged(_xml_element_GlobalIdSetURI);
      }
    }

    /// <summary>Reads a child XML element of known name.</summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        // Reading bypasses the Name setter, so deserializing does not notify listeners.
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_GlobalIdSetURI)
      {
        _globalIdSetURI = reader.ReadBasicElement<string>();
        return true;
      }
      // An unknown element returns false, so the caller decides how to treat it.
      return false;
    }

    /// <summary>Writes child XML elements.</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements are written in the order Name, GlobalIdSetURI, after the base elements. Reading
      // matches by tag name, so the order is not required for reading.
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_GlobalIdSetURI, _globalIdSetURI);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphList"/> and all its members from an XML string.</summary>
    public static new CIMKnowledgeGraphList FromXml(string xml) => xml.FromXml<CIMKnowledgeGraphList>();
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphList"/> instance and all its members as an XML string.</summary>
    public override string ToXml() => this.ToXml<CIMKnowledgeGraphList>();

    #region JSON

    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphList"/> instance as a JSON Object.</summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The name is written as a plain value. How a null value is written is left to
      // AddValueProperty.
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_globalIdSetURI, _globalIdSetURI, true);
    }

    /// <summary>Deserializes the JSON into the target instance.</summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing key leaves the field at its current value, which is null for a new instance.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_globalIdSetURI, ref _globalIdSetURI);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphList"/> and all its members from a JSON string.</summary>
    public static new CIMKnowledgeGraphList FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMKnowledgeGraphList>(settings);
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphList"/> instance as a JSON string.</summary>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    #endregion
  }
  #endregion

  #region CIMKnowledgeGraphQuery
  /// <summary>A container for a named query, lists of queries use a common list name to disambiguate.</summary>
  public class CIMKnowledgeGraphQuery : CIMObject
  {
    /// <summary>Defines the Name tag name.</summary>
    private const string _xml_element_Name = "Name";
    /// <summary>Defines the Query tag name.</summary>
    private const string _xml_element_Query = "Query";

    /// <summary>The serialized JSON property name for the Name value.</summary>
    private const string _json_property_name = "name";
    /// <summary>The serialized JSON property name for the Query value.</summary>
    private const string _json_property_query = "query";

    /// <summary>The private field backing the Name property.</summary>
    private string _name = default(string);
    /// <summary>The private field backing the Query property.</summary>
    private string _query = default(string);
    /// <summary>The name for a query within a common list or disambiguation.</summary>
    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        // This uses the same notification scheme as the other classes, naming the change with the
        // XML tag constant.
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    /// <summary>An individual query.</summary>
    public string Query
    {
      get => _query;
      set
      {
        _query = value;
        RaisePropertyChanged(_xml_element_Query);
      }
    }

    /// <summary>Reads a child XML element of known name.</summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        // The query text is stored as read. It is not parsed or validated here.
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Query)
      {
        _query = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    /// <summary>Writes child XML elements.</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Query, _query);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphQuery"/> and all its members from an XML string.</summary>
    public static new CIMKnowledgeGraphQuery FromXml(string xml) => xml.FromXml<CIMKnowledgeGraphQuery>();
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphQuery"/> instance and all its members as an XML string.</summary>
    public override string ToXml() => this.ToXml<CIMKnowledgeGraphQuery>();

    #region JSON

    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphQuery"/> instance as a JSON Object.</summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The query string is written as one plain value, with no escaping beyond what JSON itself
      // requires.
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_query, _query, true);
    }

    /// <summary>Deserializes the JSON into the target instance.</summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing key leaves the field unchanged instead of clearing it.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_query, ref _query);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphQuery"/> and all its members from a JSON string.</summary>
    public static new CIMKnowledgeGraphQuery FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMKnowledgeGraphQuery>(settings);
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMKnowledgeGraphQuery"/> instance as a JSON string.</summary>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    #endregion
  }
  #endregion

  #region CIMBaseComparison
  /// <summary>The base for a comparison that is joined to the next comparison by an operator.</summary>
  public abstract class CIMBaseComparison : CIMObject
  {
    /// <summary>Defines the JoinOperator tag name.</summary>
    private const string _xml_element_JoinOperator = "JoinOperator";

    /// <summary>The serialized JSON property name for the JoinOperator value.</summary>
    private const string _json_property_joinOperator = "joinOperator";

    /// <summary>The private field backing the JoinOperator property.</summary>
    private JoinOperator _joinOperator = JoinOperator.None;
    /// <summary>The operator to be used between this comparison and the next.</summary>
    public JoinOperator JoinOperator
    {
      get => _joinOperator;
      set
      {
        // No equality check is made, so assigning the current value still raises a notification.
        _joinOperator = value;
        // The notification uses the XML tag name, which here is the same as the property name, so
        // listeners can match it against the property.
        RaisePropertyChanged(_xml_element_JoinOperator);
      }
    }

    /// <summary>Reads a child XML element of known name.</summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at every element, so a base element with the same tag
      // name is never read into this class.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_JoinOperator)
      {
        // The field is set directly instead of through the setter, so reading XML raises no change
        // notification.
        _joinOperator = reader.ReadBasicElement<JoinOperator>();
        return true;
      }
      // Returning false marks the element as unknown and leaves it to the caller, instead of
      // failing the read.
      return false;
    }

    /// <summary>Writes child XML elements.</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Base elements are written before this one, which matches the order ReadXmlElement checks
      // them.
      writer.WriteElement(_xml_element_JoinOperator, _joinOperator);
    }

    #region JSON

    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMBaseComparison"/> instance as a JSON Object.</summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enum is written by member name, so renaming a JoinOperator member changes the JSON
      // text and stops older documents from matching on read.
      jObject[_json_property_joinOperator] = _joinOperator.ToString();
    }

    /// <summary>Deserializes the JSON into the target instance.</summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // If the property is absent, the field keeps its current value, which for a new instance is
      // JoinOperator.None.
      JsonUtils.TrySetEnumMember(jObject, _json_property_joinOperator, ref _joinOperator);
    }

    #endregion
  }
  #endregion

  #region CIMElevationSource
  /// <summary>An elevation model includes a vertical surface model with z-values relative to the vertical datum associated with the reference system definition.</summary>
  public class CIMElevationSource : CIMObject
  {
    /// <summary>Defines the DataConnection tag name.</summary>
    private const string _xml_element_DataConnection = "DataConnection";
    /// <summary>Defines the VerticalUnit tag name.</summary>
    private const string _xml_element_VerticalUnit = "VerticalUnit";
    /// <summary>Defines the Visibility tag name.</summary>
    private const string _xml_element_Visibility = "Visibility";
    /// <summary>Defines the Name tag name.</summary>
    private const string _xml_element_Name = "Name";
    /// <summary>Defines the MetadataURI tag name.</summary>
    private const string _xml_element_MetadataURI = "MetadataURI";
    /// <summary>Defines the ElevationSourceID tag name.</summary>
    private const string _xml_element_ElevationSourceID = "ElevationSourceID";

    /// <summary>The serialized JSON property name for the DataConnection value.</summary>
    private const string _json_property_dataConnection = "dataConnection";
    /// <summary>The serialized JSON property name for the VerticalUnit value.</summary>
    private const string _json_property_verticalUnit = "verticalUnit";
    /// <summary>The serialized JSON property name for the Visibility value.</summary>
    private const string _json_property_visibility = "visibility";
    /// <summary>The serialized JSON property name for the Name value.</summary>
    private const string _json_property_name = "name";
    /// <summary>The serialized JSON property name for the MetadataURI value.</summary>
    private const string _json_property_metadataURI = "metadataURI";
    /// <summary>The serialized JSON property name for the ElevationSourceID value.</summary>
    private const string _json_property_elevationSourceID = "elevationSourceID";

    /// <summary>The private field backing the DataConnection property.</summary>
    private CIMDataConnection _dataConnection = default(CIMDataConnection);
    /// <summary>The private field backing the VerticalUnit property.</summary>
    private ArcGIS.Core.Geometry.Unit _verticalUnit = default(ArcGIS.Core.Geometry.Unit);
    /// <summary>The private field backing the Visibility property.</summary>
    private bool _visibility = true;
    /// <summary>The private field backing the Name property.</summary>
    private string _name = default(string);
    /// <summary>The private field backing the MetadataURI property.</summary>
    private string _metadataURI = default(string);
    /// <summary>The private field backing the ElevationSourceID property.</summary>
    private string _elevationSourceID = default(string);
    /// <summary>Specifies the data connection to files such as TIFF, raster dataset, or Esri Grid.</summary>
    public CIMDataConnection DataConnection
    {
      get => _dataConnection;
      set
      {
        _dataConnection = value;
        // Reading XML or JSON writes the field directly, so this notification only fires for
        // assignments made in code.
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    /// <summary>The unit of measure used to calculate height over terrain for features with this elevation source.</summary>
    public ArcGIS.Core.Geometry.Unit VerticalUnit
    {
      get => _verticalUnit;
      set
      {
        // Null is accepted, and the serialization helpers receive whatever value is stored here.
        _verticalUnit = value;
        RaisePropertyChanged(_xml_element_VerticalUnit);
      }
    }
    /// <summary>Specifies whether the elevation service is visible when the Visibility of the item is set to true.</summary>
    /// <remarks>
    /// <para>This is deprecated.</para>
    /// </remarks>
    [System.Obsolete("DO NOT USE")]
    public bool Visibility
    {
      get => _visibility;
      set
      {
        _visibility = value;
        RaisePropertyChanged(_xml_element_Visibility);
      }
    }
    /// <summary>Specifies the service name for ArcGIS Server Image Services.</summary>
    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    /// <summary>Specifies the URI if the elevation source is referenced with metadata.</summary>
    /// <remarks>
    /// <para>This is deprecated.</para>
    /// </remarks>
    [System.Obsolete("DO NOT USE")]
    public string MetadataURI
    {
      get => _metadataURI;
      set
      {
        _metadataURI = value;
        RaisePropertyChanged(_xml_element_MetadataURI);
      }
    }
    /// <summary>The unique identifier for the elevation service.</summary>
    public string ElevationSourceID
    {
      get => _elevationSourceID;
      set
      {
        _elevationSourceID = value;
        RaisePropertyChanged(_xml_element_ElevationSourceID);
      }
    }

    /// <summary>Reads a child XML element of known name.</summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_DataConnection)
      {
        // The data connection is read as a nested CIM object. Its concrete type comes from the
        // element, not from this class.
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      else if (reader.Name == _xml_element_VerticalUnit)
      {
        // The unit is read as a geometry element, not a CIM object, so it has its own read and
        // write pair.
        _verticalUnit = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
        return true;
      }
      else if (reader.Name == _xml_element_Visibility)
      {
        // The field defaults to true, so a document without a Visibility element keeps the object
        // visible.
        _visibility = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_MetadataURI)
      {
        _metadataURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ElevationSourceID)
      {
        _elevationSourceID = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    /// <summary>Writes child XML elements.</summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection);
      // This write pairs with ReadGeometryElement. Writing the unit with WriteElement would not
      // round-trip.
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.Unit>(_xml_element_VerticalUnit, _verticalUnit);
      // Obsolete members are still written, so documents that carry them keep their values on a
      // round trip.
      writer.WriteElement(_xml_element_Visibility, _visibility);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_MetadataURI, _metadataURI);
      writer.WriteElement(_xml_element_ElevationSourceID, _elevationSourceID);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMElevationSource"/> and all its members from an XML string.</summary>
    public static new CIMElevationSource FromXml(string xml) => xml.FromXml<CIMElevationSource>();
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMElevationSource"/> instance and all its members as an XML string.</summary>
    public override string ToXml() => this.ToXml<CIMElevationSource>();

    #region JSON

    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMElevationSource"/> instance as a JSON Object.</summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // The base properties are added to the object first, then this class's members are added to
      // the same JObject.
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      // The unit is an external, non-CIM object and uses its own JSON helper. Its reader on the
      // Deserialize side must stay in step with this.
      jObject.AddExternalObjectProperty(_json_property_verticalUnit, _verticalUnit, settings);
      jObject.AddValueProperty(_json_property_visibility, _visibility, true);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_metadataURI, _metadataURI, true);
      jObject.AddValueProperty(_json_property_elevationSourceID, _elevationSourceID, true);
    }

    /// <summary>Deserializes the JSON into the target instance.</summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // The base members are read first, so a member of the same name in this class is set
      // afterward and takes its value.
      base.Deserialize(jObject, settings);
      // Each member reads into its backing field by ref. A missing key leaves the default in
      // place, such as Visibility staying true.
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);
      JsonUtils.TrySetExternalObjectMember(jObject, _json_property_verticalUnit, ref _verticalUnit);
      // Visibility is read like any other member, even though the property is obsolete, so stored
      // values are kept.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_visibility, ref _visibility);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_metadataURI, ref _metadataURI);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_elevationSourceID, ref _elevationSourceID);
    }

    /// <summary>Deserializes a new instance of <see cref="ArcGIS.Core.CIM.CIMElevationSource"/> and all its members from a JSON string.</summary>
    public static new CIMElevationSource FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMElevationSource>(settings);
    /// <summary>Serializes the current <see cref="ArcGIS.Core.CIM.CIMElevationSource"/> instance as a JSON string.</summary>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    #endregion
  }
  #endregion
}
