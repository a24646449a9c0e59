/*
 * Holds the minimum, maximum and resolution settings of a form input for a time-of-day value, and
 * moves them through three formats: XML, JSON and a binary stream. Each setter stores the value
 * and then raises a change notification under the same name used for the XML element. Every read
 * and write method calls the base class first, so the inherited fields always come before the
 * three fields declared here. The binary pair in particular must read Max, Min and TimeResolution
 * in exactly the order they are written.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a form input used for a timestamp which consists only of the time portion of a DateTime.
  /// </summary>
  public class CIMFormTimeInput : CIMFormInput
  {
    /// <summary>
    /// Type identifier that is written ahead of the binary payload only when Serialize is called
    /// with writeCLSID true. It is a static get-only property, so one value is created for the type
    /// and shared by every instance.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0xaf27de27, 0xbc41, 0x412e, 0x94, 0xfc, 0x21, 0x8b, 0xb0, 0x23, 0x70, 0x16);

    private const string _xml_element_Max = "Max";
    private const string _xml_element_Min = "Min";
    private const string _xml_element_TimeResolution = "TimeResolution";
    /// <summary>
    /// Max and Min hold references to TimestampOffset objects and start as null. Nothing here
    /// checks that Min comes before Max.
    /// </summary>
    private TimestampOffset _max;
    private TimestampOffset _min;
    private FormTimeInputResolution _timeResolution;

    public TimestampOffset Max
    {
      get
      {
        return _max;
      }
      set
      {
        _max = value;
        RaisePropertyChanged(_xml_element_Max);
      }
    }

    public TimestampOffset Min
    {
      get
      {
        return _min;
      }
      set
      {
        _min = value;
        RaisePropertyChanged(_xml_element_Min);
      }
    }

    public FormTimeInputResolution TimeResolution
    {
      get
      {
        return _timeResolution;
      }
      set
      {
        _timeResolution = value;
        RaisePropertyChanged(_xml_element_TimeResolution);
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at the element. Only if it declines are this class's
      // three names tried, and false tells the caller that neither level consumed the element.
      if (base.ReadXmlElement(reader)) { return true; }

      if (reader.Name == _xml_element_Max)
      {
        _max = XmlReaderExtensions.ReadExternalElement<TimestampOffset>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Min)
      {
        _min = XmlReaderExtensions.ReadExternalElement<TimestampOffset>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TimeResolution)
      {
        _timeResolution = XmlReaderExtensions.ReadBasicElement<FormTimeInputResolution>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<TimestampOffset>(writer, _xml_element_Max, _max, false);
      XmlWriterExtensions.WriteElement<TimestampOffset>(writer, _xml_element_Min, _min, false);
      XmlWriterExtensions.WriteElement<FormTimeInputResolution>(writer, _xml_element_TimeResolution, _timeResolution, false);
    }

    #region Json

    private const string _json_property_max = "max";
    private const string _json_property_min = "min";
    private const string _json_property_timeResolution = "timeResolution";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_max, _max, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_min, _min, settings);
      // TimeResolution is stored as the enum member's name rather than its number, so renaming an
      // enum member changes the JSON output. The read side hands that name to TrySetEnumMember.
      jObject[_json_property_timeResolution] = _timeResolution.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<TimestampOffset>(jObject, _json_property_max, ref _max, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<TimestampOffset>(jObject, _json_property_min, ref _min, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<FormTimeInputResolution>(jObject, _json_property_timeResolution, ref _timeResolution);
    }

    /// <summary>
    /// Create a CIMFormTimeInput from a json string.
    /// </summary>
    /// <param name="json">A json string.</param>
    /// <param name="settings">(optional) The CIM deserialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A CIMFormTimeInput object.</returns>
    public static CIMFormTimeInput FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormTimeInput>(json, settings);
    }

    /// <summary>
    /// Returns a json string containing the CIMFormTimeInput object.
    /// </summary>
    /// <param name="settings">(optional) The CIM serialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A json string containing the CIMFormTimeInput object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this CIMFormTimeInput.
    /// </summary>
    /// <returns>A clone of this CIMFormTimeInput</returns>
    public CIMFormTimeInput Clone()
    {
      return ProJsonUtils.Clone<CIMFormTimeInput>(this);
    }

    #endregion

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The `as` cast yields null instead of throwing when the object read is null or is not a
      // TimestampOffset. A mismatched stream therefore leaves Max null here rather than failing.
      _max = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
      _min = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
      // The enum is read as a 32-bit integer and cast back to FormTimeInputResolution, matching
      // the Convert.ToInt32 write. A number with no named member is still accepted by the cast.
      _timeResolution = (FormTimeInputResolution)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // At top level the GUID leads the stream, and the base call passes false so the inherited
      // part adds no second identifier. Deserialize reads no GUID, so the identifier is consumed
      // before that method runs.
      if (writeCLSID) { ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_max, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_min, writer);
      writer.Write(System.Convert.ToInt32(_timeResolution));
    }
  }
}
