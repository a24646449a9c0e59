/*
 * Holds a configuration name plus arrays of entity types and relationship types, and serializes
 * them to XML, JSON and binary. Each reader and writer handles the base CIMObject state first,
 * then the name, the entity types and the relationship types. The getters hand out the stored
 * array references, so changing an array slot in place alters this object without a setter and
 * without a change notification.
 */
using System;
using System.Xml;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKGDataModelVisualization : CIMObject
  {	
		private const string _xml_element_ConfigurationName = "ConfigurationName";
		private const string _xml_element_EntityTypes = "EntityTypes";
		private const string _xml_element_RelationshipTypes = "RelationshipTypes";
		private const string _json_property_configurationName = "configurationName";
		private const string _json_property_entityTypes = "entityTypes";
		private const string _json_property_relationshipTypes = "relationshipTypes";

    /// <summary>
    /// All three fields are null until a setter or reader assigns them.
    /// </summary>
    private string _configurationName;
		private CIMKGEntityType[] _entityTypes;
		private CIMKGRelationshipType[] _relationshipTypes;

    public string ConfigurationName 
    {
      get 
      {
        return _configurationName;
      }
      set 
      {
        _configurationName = value;
        RaisePropertyChanged(_xml_element_ConfigurationName);
      }
    }


    /// <summary>
    /// The setter stores the caller's array reference itself, so later edits the caller makes to
    /// that array show up here.
    /// </summary>
    public CIMKGEntityType[] EntityTypes 
    {
      get 
      {
        return _entityTypes;
      }
      set 
      {
        _entityTypes = value;
        RaisePropertyChanged(_xml_element_EntityTypes);
      }
    }


    public CIMKGRelationshipType[] RelationshipTypes 
    {
      get 
      {
        return _relationshipTypes;
      }
      set 
      {
        _relationshipTypes = value;
        RaisePropertyChanged(_xml_element_RelationshipTypes);
      }
    }

    /// <summary>
    /// Returns true when the element was consumed by the base class or by one of the checks below,
    /// and false for any other name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ConfigurationName)
      {
        _configurationName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_EntityTypes)
      {
        // Replaces the whole array with the one built from this element rather than appending to
        // the current one.
        _entityTypes = reader.ReadCIMArrayElement<CIMKGEntityType>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipTypes)
      {
        _relationshipTypes = reader.ReadCIMArrayElement<CIMKGRelationshipType>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ConfigurationName, _configurationName, false); //propertyType='String'
      // Arrays are written as whole array elements, in the same order the binary form uses.
      writer.WriteArrayElement(_xml_element_EntityTypes, _entityTypes, false); //propertyType='CIMKGEntityType'
      writer.WriteArrayElement(_xml_element_RelationshipTypes, _relationshipTypes, false); //propertyType='CIMKGRelationshipType'
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_configurationName, _configurationName, true);
      jObject.AddCIMObjectArrayProperty(_json_property_entityTypes, _entityTypes, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_relationshipTypes, _relationshipTypes, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_configurationName, ref _configurationName);
      // The arrays are passed by ref, so the helper decides whether the current array is replaced.
      jObject.TrySetCIMObjectArrayMember(_json_property_entityTypes, ref _entityTypes, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_relationshipTypes, ref _relationshipTypes, settings);
    }


    /// <summary>
    /// Deserialize an CIM object from a JSON string using the provided deserialization settings
    /// </summary>
    /// <param name="json"> The CIM object as a JSON string </param>
    /// <param name="settings"> JSON deserialization settings </param>
    public static CIMKGDataModelVisualization FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGDataModelVisualization>(json, settings);
    }

    /// <summary>
    /// Serialize this CIM object as a JSON string using the provided serialization settings.
    /// </summary>
    /// <param name="settings"> JSON serialization settings </param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKGDataModelVisualization Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed type identifier, written first by the binary Serialize when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("c98d425d-805f-4e6a-96f6-b64b1a5f4307");
    /// <summary>
    /// Reads no GUID, so the stream must already be past it, and reads the three fields in the
    /// order Serialize writes them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The name is read with a character-count length prefix, matching the WriteString call in
      // Serialize. Changing the size type on one side only would misplace every later read.
      _configurationName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // Each array read consumes its part of the stream, so the entity types must come before the
      // relationship types here and in Serialize.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _entityTypes, reader);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _relationshipTypes, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      // The base call gets false, so only this type's GUID, if any, comes before the inherited
      // fields.
      base.Serialize(writer, false);
      writer.WriteString(_configurationName, BinaryUtil.StringSizeType.CharacterCount);
      writer.WriteCIMObjectArray(_entityTypes);
      writer.WriteCIMObjectArray(_relationshipTypes);
    }
  }
}
