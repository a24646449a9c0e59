using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Variable font setting.
  /// </summary>
  public class CIMFontVariation : CIMObject
  {
    /// <summary>
    /// Tag name for the variable axis.
    /// </summary>
    public string TagName
    {
      get { return _tagName; }
      set
      {
        _tagName = value;
        RaisePropertyChanged(_xml_element_TagName);
      }
    }

    /// <summary>
    /// Value of the variable axis.
    /// </summary>
    public double Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_TagName = "TagName";  // string
    private const string _xml_element_Value = "Value";  // double
    #endregion

    #region JSON Serialization properties

    private const string _json_property_tagName = "tagName";  // string
    private const string _json_property_value = "value";  // double
    #endregion

    private string _tagName = default(string);
    private double _value = default(double);

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_TagName) { _tagName = reader.ReadBasicElement<string>(); return true; }
      if (reader.Name == _xml_element_Value) { _value = reader.ReadBasicElement<double>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_TagName, _tagName, false);
      writer.WriteElement(_xml_element_Value, _value, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_tagName, _tagName, true);
      jObject.AddValueProperty(_json_property_value, _value, 0d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<string>(_json_property_tagName, ref _tagName);
      jObject.TrySetSimpleMember<double>(_json_property_value, ref _value);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMFontVariation"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMFontVariation"/> object.</returns>
    public static CIMFontVariation FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMFontVariation>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMFontVariation"/> into JSON.
    /// </summary>
    /// <param name="settings"><see cref="JsonSerializationSettings"/> that specify optional serialization settings.</param> 
    /// <returns>The JSON representation of this CIM object.</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object.
    /// </summary>
    /// <returns>The cloned <see cref="CIMFontVariation"/>.</returns>
    public CIMFontVariation Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _tagName = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _value = reader.ReadDouble();
    }

    internal static Guid CLSID { get; } = new Guid(0x3660bda3, 0xff57, 0x4284, 0xaf, 0xa4, 0x97, 0xd6, 0xa6, 0x32, 0x8, 0x13); // {3660BDA3-FF57-4284-AFA4-97D6A6320813}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      Core.Internal.CIM.BinaryUtil.WriteString(_tagName, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_value);
    }
    #endregion

  }
}
