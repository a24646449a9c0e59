/*
 * Pairs a relationship type name with a traversal direction, forming one entry of the find-paths
 * configuration's TraversalDirections array. Both properties raise a change notification named
 * after their XML element. The two fields are read and written under matching XML element names
 * and camel-case JSON keys, always after the base class has handled its own.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMKGTraversalDirection : CIMObject
  {
    #region Private fields
    private const string _xml_element_RelationshipTypeName = "RelationshipTypeName";
    private const string _xml_element_TraversalDirectionType = "TraversalDirectionType";
    private const string _json_property_relationshipTypeName = "relationshipTypeName";
    private const string _json_property_traversalDirectionType = "traversalDirectionType";

    private string _relationshipTypeName;
    /// <summary>
    /// With no initializer, the direction starts at the enum's zero value until it is set or read.
    /// </summary>
    private KGTraversalDirectionType _traversalDirectionType;
    #endregion

    #region Public properties
    public string RelationshipTypeName
    {
      get
      {
        return _relationshipTypeName;
      }
      set
      {
        _relationshipTypeName = value;
        RaisePropertyChanged(_xml_element_RelationshipTypeName);
      }
    }

    public KGTraversalDirectionType TraversalDirectionType
    {
      get
      {
        return _traversalDirectionType;
      }
      set
      {
        _traversalDirectionType = value;
        RaisePropertyChanged(_xml_element_TraversalDirectionType);
      }
    }
    #endregion

    #region XML
    /// <summary>
    /// Returns true for an element this class or its base consumed; the base is asked first, and
    /// false leaves the element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RelationshipTypeName)
      {
        _relationshipTypeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_TraversalDirectionType)
      {
        _traversalDirectionType = reader.ReadBasicElement<KGTraversalDirectionType>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The write order matches the order ReadXmlElement checks, though reading dispatches by name
      // and does not depend on it.
      writer.WriteElement(_xml_element_RelationshipTypeName, _relationshipTypeName);
      writer.WriteElement(_xml_element_TraversalDirectionType, _traversalDirectionType);
    }
    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_relationshipTypeName, _relationshipTypeName, true);
      // Stored in JSON as the enum member's name, which TrySetEnumMember reads back as
      // KGTraversalDirectionType.
      jObject[_json_property_traversalDirectionType] = _traversalDirectionType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Fields are passed by ref so each helper can assign them in place.
      jObject.TrySetSimpleMember(_json_property_relationshipTypeName, ref _relationshipTypeName);
      jObject.TrySetEnumMember<KGTraversalDirectionType>(_json_property_traversalDirectionType,
        ref _traversalDirectionType);
    }

    public static CIMKGTraversalDirection FromJson(
      string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGTraversalDirection>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// Returns a copy typed as this class through JsonUtils.Clone.
    /// </summary>
    public CIMKGTraversalDirection Clone()
    {
      return JsonUtils.Clone(this);
    }
  }
}
