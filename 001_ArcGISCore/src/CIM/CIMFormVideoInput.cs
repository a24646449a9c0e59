namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a form input used for a video attachment which has been captured using the device camera or chosen from the device gallery.
  /// </summary>
  public class CIMFormVideoInput : CIMFormAttachmentInput
  {
    /// <summary>
    /// Class identifier for the binary form, written only when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x8ec1c98c, 0xd261, 0x4a8b, 0x90, 0xfe, 0xdb, 0x5d, 0x6e, 0x02, 0xa7, 0xd7);

    private const string _xml_element_InputMethod = "InputMethod";
    private const string _xml_element_MaxDuration = "MaxDuration";
    private FormElementInputMethod _inputMethod;
    /// <summary>
    /// Starts at -1; JSON output passes -1 as its default, and absent JSON or XML values keep it.
    /// </summary>
    private long _maxDuration = -1L;

    public FormElementInputMethod InputMethod
    {
      get
      {
        return _inputMethod;
      }
      set
      {
        _inputMethod = value;
        RaisePropertyChanged(_xml_element_InputMethod);
      }
    }

    public long MaxDuration
    {
      get
      {
        return _maxDuration;
      }
      set
      {
        _maxDuration = value;
        RaisePropertyChanged(_xml_element_MaxDuration);
      }
    }

    /// <summary>
    /// Base attachment-input elements are tried first; only InputMethod and MaxDuration are handled
    /// here.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) { return true; }

      if (reader.Name == _xml_element_InputMethod)
      {
        _inputMethod = XmlReaderExtensions.ReadBasicElement<FormElementInputMethod>(reader);
        return true;
      }
      if (reader.Name == _xml_element_MaxDuration)
      {
        _maxDuration = XmlReaderExtensions.ReadBasicElement<long>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<FormElementInputMethod>(writer, _xml_element_InputMethod, _inputMethod, false);
      XmlWriterExtensions.WriteElement<long>(writer, _xml_element_MaxDuration, _maxDuration, false);
    }

    #region Json

    private const string _json_property_inputMethod = "inputMethod";
    private const string _json_property_maxDuration = "maxDuration";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The input method is always written as its enum name.
      jObject[_json_property_inputMethod] = _inputMethod.ToString();
      // -1 is passed as the default value, matching the field initializer, so it may be omitted
      // from JSON output.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_maxDuration, _maxDuration, -1, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<FormElementInputMethod>(jObject, _json_property_inputMethod, ref _inputMethod);
      // A missing maxDuration key keeps the current value, -1 for a new instance.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<long>(jObject, _json_property_maxDuration, ref _maxDuration);
    }

    /// <summary>
    /// Create a CIMFormVideoInput from a json string.
    /// </summary>
    /// <param name="json">A json string.</param>
    /// <param name="settings">(optional) The CIM deserialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A CIMFormVideoInput object.</returns>
    public static CIMFormVideoInput FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormVideoInput>(json, settings);
    }

    /// <summary>
    /// Returns a json string containing the CIMFormVideoInput object.
    /// </summary>
    /// <param name="settings">(optional) The CIM serialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A json string containing the CIMFormVideoInput object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this CIMFormVideoInput.
    /// </summary>
    /// <returns>A clone of this CIMFormVideoInput</returns>
    public CIMFormVideoInput Clone()
    {
      return ProJsonUtils.Clone<CIMFormVideoInput>(this);
    }

    #endregion

    /// <summary>
    /// Reads the input method as Int32 and the duration as Int64, in the order Serialize writes
    /// them.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _inputMethod = (FormElementInputMethod)reader.ReadInt32();
      // Read as a full 64-bit value, so durations are not truncated.
      _maxDuration = reader.ReadInt64();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) { ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      // Enum stored as its Int32 value, so the enum numbering is part of the binary layout.
      writer.Write(System.Convert.ToInt32(_inputMethod));
      writer.Write(_maxDuration);
    }
  }
}
