/*
 * Holds a field name and a minimum and maximum value, with the minimum starting at zero and the
 * maximum at 255. It reads and writes these values through XML, JSON and a binary stream. Each
 * time the base class handles its own members first, and the three values follow in the order
 * field, minimum, maximum. The binary reader and writer rely on that shared order because the
 * stream carries no names.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMColorModulationInfo : CIMObject
  {
    /// <summary>
    /// Defaults
    /// 255
    /// </summary>
    private double _maxValue = 255d;
    /// <summary>
    /// The field initializer runs on construction, so a new instance starts with MaxValue 255 and
    /// MinValue 0 before any deserialization.
    /// </summary>
    public CIMColorModulationInfo() : base() { }
  public string Field
  {
    get {return _field;}
    // Like the other setters, this raises the notification on every assignment and uses the XML
    // element name as the property name.
    set{_field = value; RaisePropertyChanged(_xml_element_Field);}
  }
  public double MinValue
  {
    get {return _minValue;}
    set{_minValue = value; RaisePropertyChanged(_xml_element_MinValue);}
  }
  public double MaxValue
  {
    get {return _maxValue;}
    set{_maxValue = value; RaisePropertyChanged(_xml_element_MaxValue);}
  }
  #region Fields
    private const string _xml_element_Field = "Field";
    private const string _json_property_field = "field";
    private string _field;
    private const string _xml_element_MinValue = "MinValue";
    private const string _json_property_minValue = "minValue";
    private double _minValue;
    private const string _xml_element_MaxValue = "MaxValue";
    private const string _json_property_maxValue = "maxValue";
    #endregion

    #region Xml Serialization
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
          return true;

      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_MinValue)
      {
        _minValue = reader.ReadBasicElement<double>();
        return true;
      }
      
      if (reader.Name == _xml_element_MaxValue)
      {
        // Only matched elements assign a field. An XML document lacking MaxValue therefore leaves
        // the 255 set at construction.
        _maxValue = reader.ReadBasicElement<double>();
        return true;
      }
      
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Field, _field);
      writer.WriteElement(_xml_element_MinValue, _minValue);
      writer.WriteElement(_xml_element_MaxValue, _maxValue);
    }
    #endregion
    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
       base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_field, _field);
      jObject.AddValueProperty(_json_property_minValue, _minValue, 0d, settings);
      // The defaults passed, 0 and 255, match the values the fields hold on construction.
      jObject.AddValueProperty(_json_property_maxValue, _maxValue, 255d, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_field, ref _field);
      jObject.TrySetSimpleMember(_json_property_minValue, ref _minValue);
      // Passing by ref lets the helper keep the current value when it does not assign one. For a
      // new instance that value is 255.
      jObject.TrySetSimpleMember(_json_property_maxValue, ref _maxValue);
    }

    public static CIMColorModulationInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMColorModulationInfo>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMColorModulationInfo Clone()
    {
      return ProJsonUtils.Clone<CIMColorModulationInfo>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Identifier written before the fields when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(new byte[] { 0xe0, 0x1c, 0xee, 0x68, 0xd0, 0xac, 0x84, 0x4e, 0x84, 0x64, 0x7a, 0xa4, 0x35, 0xac, 0x25, 0x54 });

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _minValue = reader.ReadDouble();
      // Reads exactly two doubles after the string, mirroring Serialize. A new member must be
      // added to both methods at the same position.
      _maxValue = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base is told not to, so one identifier
      // precedes all fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_minValue);
      writer.Write(_maxValue);
    }
    #endregion
  }
}
