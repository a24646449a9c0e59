/*
 * Describes one origin or destination entry of a filtered find-paths configuration: an ID of any
 * type, an entity type name and a property filter predicate. Setters store the value and raise a
 * change notification named after the XML element. ReadXmlElement and WriteXmlElements map element
 * names to fields after the base class, and Serialize and Deserialize do the same with camel-case
 * JSON keys.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFilteredFindPathsEntity : CIMObject
  {
    #region Private fields
    private const string _xml_element_ID = "ID";
    private const string _xml_element_EntityTypeName = "EntityTypeName";
    private const string _xml_element_PropertyFilterPredicate = "PropertyFilterPredicate";
    private const string _json_property_iD = "iD";
    private const string _json_property_entityTypeName = "entityTypeName";
    private const string _json_property_propertyFilterPredicate = "propertyFilterPredicate";

    /// <summary>
    /// Typed as object so the ID can hold any value; the XML and JSON code read and write it
    /// through object-typed helpers rather than a fixed type.
    /// </summary>
    private object _iD;
    private string _entityTypeName;
    private string _propertyFilterPredicate;
    #endregion

    #region Public properties
    public object ID
    {
      get
      {
        return _iD;
      }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    public string EntityTypeName
    {
      get
      {
        return _entityTypeName;
      }
      set
      {
        _entityTypeName = value;
        RaisePropertyChanged(_xml_element_EntityTypeName);
      }
    }

    public string PropertyFilterPredicate
    {
      get
      {
        return _propertyFilterPredicate;
      }
      set
      {
        _propertyFilterPredicate = value;
        RaisePropertyChanged(_xml_element_PropertyFilterPredicate);
      }
    }
    #endregion

    #region XML
    /// <summary>
    /// The base class gets first claim on each element; a false return means none of the three
    /// names matched.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ID)
      {
        // Read with object as the type argument, so the runtime type of the ID depends on
        // ReadBasicElement.
        _iD = reader.ReadBasicElement<object>();
        return true;
      }

      if (reader.Name == _xml_element_EntityTypeName)
      {
        _entityTypeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PropertyFilterPredicate)
      {
        _propertyFilterPredicate = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD);
      writer.WriteElement(_xml_element_EntityTypeName, _entityTypeName);
      writer.WriteElement(_xml_element_PropertyFilterPredicate, _propertyFilterPredicate);
    }
    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The object-valued ID goes through AddObjectProperty, while the two strings use
      // AddValueProperty with a true flag.
      jObject.AddObjectProperty(_json_property_iD, _iD);
      jObject.AddValueProperty(_json_property_entityTypeName, _entityTypeName, true);
      jObject.AddValueProperty(_json_property_propertyFilterPredicate, _propertyFilterPredicate, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each helper gets its field by ref; keys are read in the same order Serialize writes them.
      jObject.TrySetObjectMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_entityTypeName, ref _entityTypeName);
      jObject.TrySetSimpleMember(_json_property_propertyFilterPredicate, ref _propertyFilterPredicate);
    }

    public static CIMFilteredFindPathsEntity FromJson(
      string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFilteredFindPathsEntity>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// Returns a copy typed as this class through JsonUtils.Clone.
    /// </summary>
    public CIMFilteredFindPathsEntity Clone()
    {
      return JsonUtils.Clone(this);
    }
  }
}
