/*
 * Holds three values, a table URI string, a name string and an integer relationship ID, and
 * persists them as XML elements, JSON properties and a binary stream; FromJson, ToJson and Clone
 * go through the JSON helpers. Every persistence method first delegates to the base CIMObject, so
 * inherited members are read or written before the three local fields. Setters raise a change
 * notification named by the matching XML element constant, while every read path assigns the
 * backing fields directly, so loading raises no per-field notifications. The binary reader and
 * writer must keep one field order: table URI, name, relationship ID.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMEditingTemplateRelationship : 
    CIMObject
  {
    /// <summary>
    /// The XML element names also serve as the property-changed names raised by the setters, so
    /// renaming a constant changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_TableURI = "TableURI";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_RelationshipID = "RelationshipID";

    /// <summary>
    /// JSON names are camel-cased and kept separate from the XML names; editing them changes the
    /// JSON format without touching XML.
    /// </summary>
    private const string _json_property_tableURI = "tableURI";
    private const string _json_property_name = "name";
    private const string _json_property_relationshipID = "relationshipID";

    #region Properties

    private string _tableURI;
    public string TableURI
    {
      get
      {
        return _tableURI;
      }
      set
      {
        _tableURI = value;
        RaisePropertyChanged(_xml_element_TableURI);
      }
    }

    private string _name;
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

    private int _relationshipID;
    public int RelationshipID
    {
      get
      {
        return _relationshipID;
      }
      set
      {
        _relationshipID = value;
        RaisePropertyChanged(_xml_element_RelationshipID);
      }
    }
    #endregion

    #region Xml
    /// <summary>
    /// Called once per child element; returns true when the base class or one of the three name
    /// checks consumed the element, and false for an unknown name so the caller can deal with it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_TableURI)
      {
        _tableURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipID)
      {
        _relationshipID = reader.ReadBasicElement<int>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes inherited elements first, then the three fields in a fixed order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_TableURI, _tableURI);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_RelationshipID, _relationshipID);
    }
    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_tableURI, _tableURI);
      jObject.AddValueProperty(_json_property_name, _name);
      // Only the integer member is passed a 0 argument and the settings, which the two string
      // members are not given.
      jObject.AddValueProperty(_json_property_relationshipID, _relationshipID, 0, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_tableURI, ref _tableURI);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_relationshipID, ref _relationshipID);
    }

    /// <summary>
    /// Static entry point that builds a new instance from JSON text; settings may be left null.
    /// </summary>
    public static CIMEditingTemplateRelationship FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMEditingTemplateRelationship>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMEditingTemplateRelationship Clone()
    {
      return ProJsonUtils.Clone<CIMEditingTemplateRelationship>(this);
    }
    #endregion

/// <summary>CLSID used to persist an instance of this class.</summary>
    internal static Guid CLSID { get; } = new Guid(new byte[16] { 144, 72, 90, 175, 101, 234, 255, 69, 146, 128, 62, 142, 213, 11, 32, 203 });

    #region Binary

    /// <summary>
    /// Reads inherited state, then two character-count-prefixed strings and a 32-bit integer, in
    /// exactly the order Serialize writes them; reordering either side shifts every later value.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // 'TableURI'
      _tableURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'Name'
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'RelationshipID'
      _relationshipID = reader.ReadInt32();
    }

    /// <summary>
    /// The GUID is written only when writeCLSID is true, and the base call passes false, so the
    /// stream carries this type's GUID once, ahead of the inherited fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // 'TableURI'
      BinaryUtil.WriteString(_tableURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'Name'
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'RelationshipID'
      writer.Write(_relationshipID);
    }
    #endregion
  }
}
