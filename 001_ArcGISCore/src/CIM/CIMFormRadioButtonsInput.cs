/*
 * Describes a radio-button form input with an optional no-value choice: a label for that choice
 * and a flag that shows it, which defaults to true. Both fields pass through XML, JSON and binary
 * after the base data, label first and then flag. Setters raise change notifications, and the
 * readers set the fields directly.
 */
namespace ArcGIS.Core.CIM
{
  public  class CIMFormRadioButtonsInput : CIMFormInput
  {
    internal static System.Guid CLSID => new System.Guid(0x3D5D1524, (short) 0x2A28, (short) 0x41DF, (byte) 0x83, (byte) 0x70, (byte) 0x91, (byte) 0x36, (byte) 0x07, (byte) 0xD1, (byte) 0xF9, (byte) 0xA6);
    private const string _xml_element_NoValueOptionLabel = @"NoValueOptionLabel";
    private const string _xml_element_ShowNoValueOption = @"ShowNoValueOption";
private const string _json_property_noValueOptionLabel = @"noValueOptionLabel";
private const string _json_property_showNoValueOption = @"showNoValueOption";
private string _noValueOptionLabel;
/// <summary>
/// Starts as true, so a new instance, and XML loaded without this element, both show the no-value
/// option.
/// </summary>
private bool _showNoValueOption = true;

    /// <summary>
    /// Setters store the value and notify without comparing it to the old one, so assigning the
    /// current value still raises the event.
    /// </summary>
    public string NoValueOptionLabel
    {
      get => _noValueOptionLabel;
      set
      {
        _noValueOptionLabel = value;
        RaisePropertyChanged("NoValueOptionLabel");
      }
    }

    public bool ShowNoValueOption
    {
      get => _showNoValueOption;
      set
      {
        _showNoValueOption = value;
        RaisePropertyChanged("ShowNoValueOption");
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_NoValueOptionLabel)
      {
        _noValueOptionLabel = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ShowNoValueOption)
      {
        // An element present in the XML replaces the true default, including when its value is
        // false.
        _showNoValueOption = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_NoValueOptionLabel, _noValueOptionLabel);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowNoValueOption, _showNoValueOption);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_noValueOptionLabel, _noValueOptionLabel, true);
      // The true passed here equals the field's initializer.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showNoValueOption, _showNoValueOption, true, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_noValueOptionLabel, ref _noValueOptionLabel);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showNoValueOption, ref _showNoValueOption);
    }

    public static CIMFormRadioButtonsInput FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormRadioButtonsInput>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    /// <returns></returns>
    public CIMFormRadioButtonsInput Clone()
    {
      return ProJsonUtils.Clone<CIMFormRadioButtonsInput>(this);
    }

    /// <summary>
    /// Reads the label and then the flag, the exact order Serialize writes them; if either side
    /// swapped the order, every byte after them would be misread.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _noValueOptionLabel = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _showNoValueOption = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// Writes this type's GUID only when asked, then the base data with the base told to skip its
    /// own GUID, then the label and the flag.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_noValueOptionLabel, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showNoValueOption, writer);
    }

    public CIMFormRadioButtonsInput()
    {
    }

  }

}
