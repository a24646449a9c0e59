/*
 * Holds the data of a procedurally generated symbol layer: an array of CGA attributes, a rule
 * package string and its name. It persists them after the inherited symbol-layer state in XML,
 * JSON and binary form. Every format handles the base state first and then these three members in
 * the same order: attributes, rule package, rule package name. That order must match between each
 * writer and its reader, most of all in the binary stream, which carries no names to realign on.
 * Each setter stores the value and raises a change notice keyed by the XML element name.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary> Describes a symbol layer that creates geometry using a procedural scheme. </summary>
  public class CIMProceduralSymbolLayer : CIMSymbolLayer
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier ahead of the fields, so a reader of
    /// the binary stream can tell which class to build.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("6f5e72ca-0cd4-4168-9860-33c2e511faea");

    private const string _xml_element_Attributes = "Attributes";
    private const string _xml_element_RulePackage = "RulePackage";
    private const string _xml_element_RulePackageName = "RulePackageName";

    private const string _json_property_attributes = "attributes";
    private const string _json_property_rulePackage = "rulePackage";
    private const string _json_property_rulePackageName = "rulePackageName";

    /// <summary>
    /// Null until set or read. The setter keeps the array reference it is given, so later changes
    /// to the array's elements raise no change notice.
    /// </summary>
    private CIMCGAAttribute[] _attributes;
    private string _rulePackage;
    private string _rulePackageName;

    ///<summary>An array of CGA attributes associated with a procedural symbol. </summary>
    public CIMCGAAttribute[] Attributes
    {
      get { return _attributes; }
      set
      {
        _attributes = value;
        RaisePropertyChanged(_xml_element_Attributes);
      }
    }

    ///<summary>Encoded CGA rules package that associates with the symbol. </summary>
    public string RulePackage
    {
      get { return _rulePackage; }
      set
      {
        _rulePackage = value;
        RaisePropertyChanged(_xml_element_RulePackage);
      }
    }

    ///<summary>The rule package name. </summary>
    public string RulePackageName
    {
      get { return _rulePackageName; }
      set
      {
        _rulePackageName = value;
        RaisePropertyChanged(_xml_element_RulePackageName);
      }
    }



    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base gets the first chance at each element, so an inherited element name is never
      // taken by the branches below.
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch claims one element name. Any other name falls through to false so the caller
      // can handle or skip it.
      if (reader.Name == _xml_element_Attributes)
      {
        _attributes = reader.ReadCIMArrayElement<CIMCGAAttribute>();
        return true;
      }
      else if (reader.Name == _xml_element_RulePackage)
      {
        _rulePackage = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_RulePackageName)
      {
        _rulePackageName = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Child elements go out in this order after the base elements, but the reader matches by
      // name and does not depend on that order.
      writer.WriteArrayElement<CIMCGAAttribute>(_xml_element_Attributes, _attributes);
      writer.WriteElement<string>(_xml_element_RulePackage, _rulePackage);
      writer.WriteElement<string>(_xml_element_RulePackageName, _rulePackageName);
    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_attributes, _attributes, settings);
      jObject.AddValueProperty(_json_property_rulePackage, _rulePackage, true);
      jObject.AddValueProperty(_json_property_rulePackageName, _rulePackageName, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref so its helper assigns it in place.
      jObject.TrySetCIMObjectArrayMember<CIMCGAAttribute>(_json_property_attributes, ref _attributes, settings);
      jObject.TrySetSimpleMember(_json_property_rulePackage, ref _rulePackage);
      jObject.TrySetSimpleMember(_json_property_rulePackageName, ref _rulePackageName);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMProceduralSymbolLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMProceduralSymbolLayer>(json, settings);
    }

    /// <summary> 
    /// Serializes the instance to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary> 
    /// Creates a clone of the instance.
    /// </summary>
    public new CIMProceduralSymbolLayer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // This must read exactly what Serialize writes and in the same order: the attribute array,
      // then the two strings, both using the character-count size mode.
      BinaryUtil.ReadCIMObjectArray<CIMCGAAttribute>(ref _attributes, reader);
      _rulePackage = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _rulePackageName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // False keeps the base from writing a second GUID after this class's own.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObjectArray<CIMCGAAttribute>(_attributes, writer);
      // Both strings must use the same size mode on the write and read sides; if only one side
      // changes, the strings and every later field would be misread.
      BinaryUtil.WriteString(_rulePackage, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_rulePackageName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

  }
}
