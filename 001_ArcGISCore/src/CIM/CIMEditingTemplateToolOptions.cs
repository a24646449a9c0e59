/*
 * Stores a tool identifier string and a string-keyed dictionary of option values, and persists
 * both as XML, JSON and binary, with FromJson, ToJson and Clone built on the JSON path. Every
 * serializer handles inherited CIMObject members first, then the identifier, then the options. The
 * Options setter copies the incoming dictionary, so later changes to the caller's dictionary do
 * not reach this object, but the getter hands out the stored dictionary itself. Readers assign
 * _options directly from the property-set helpers, without raising a change notification.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMEditingTemplateToolOptions : 
    CIMObject
  {
    private const string _xml_element_ToolProgID = "ToolProgID";
    private const string _xml_element_Options = "Options";

    private const string _json_property_toolProgID = "toolProgID";
    private const string _json_property_options = "options";

    #region Properties

    private string _toolProgID;
    public string ToolProgID
    {
      get
      {
        return _toolProgID;
      }
      set
      {
        _toolProgID = value;
        RaisePropertyChanged(_xml_element_ToolProgID);
      }
    }

    /// <summary>
    /// Kept as a concrete Dictionary while exposed as IDictionary; because the getter returns this
    /// instance, a caller editing it changes this object without any PropertyChanged event.
    /// </summary>
    private Dictionary<string, Object> _options;
    public IDictionary<string, Object> Options
    {
      get
      {
        return _options;
      }
      set
      {
        // Null clears the options; any other value is copied entry by entry into a new Dictionary,
        // so keys are independent but reference-type values stay shared with the source.
        _options = (value == null) ? null : new Dictionary<string, Object>(value) ;
        RaisePropertyChanged(_xml_element_Options);
      }
    }
    #endregion

    #region Xml
    /// <summary>
    /// Returns true when the base class or one of the two name checks consumed the element, false
    /// otherwise.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_ToolProgID)
      {
        _toolProgID = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Options)
      {
        // Options come from a property-set element rather than a basic value, matching
        // WritePropertySet on the write side.
        _options = reader.ReadCIMPropertySetElement();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ToolProgID, _toolProgID);
      writer.WritePropertySet(_xml_element_Options, _options);
    }
    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_toolProgID, _toolProgID);
      jObject.AddDictionaryProperty(_json_property_options, _options, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_toolProgID, ref _toolProgID);
      // The dictionary member, unlike the identifier, is read with the deserialization settings
      // passed through.
      JsonUtils.TrySetDictionaryMember(jObject, _json_property_options, ref _options, settings);
    }

    public static CIMEditingTemplateToolOptions FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMEditingTemplateToolOptions>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMEditingTemplateToolOptions Clone()
    {
      return ProJsonUtils.Clone<CIMEditingTemplateToolOptions>(this);
    }
    #endregion

/// <summary>CLSID used to persist an instance of this class.</summary>
    internal static Guid CLSID { get; } = new Guid(new byte[16] { 116, 27, 169, 209, 212, 170, 171, 79, 141, 178, 228, 225, 225, 103, 240, 2 });

    #region Binary

    /// <summary>
    /// Reads inherited state, then the identifier string and the property set, mirroring the order
    /// in Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // 'ToolProgID'
      _toolProgID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // 'Options'
      _options = BinaryUtil.ReadPropertySet(reader);
    }

    /// <summary>
    /// The GUID is written only for the outermost call; the base call passes false so it appears
    /// once, before the inherited fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // 'ToolProgID'
      BinaryUtil.WriteString(_toolProgID, writer, BinaryUtil.StringSizeType.CharacterCount);
      // 'Options'
      BinaryUtil.WritePropertySet(_options, writer);
    }
    #endregion
  }
}
