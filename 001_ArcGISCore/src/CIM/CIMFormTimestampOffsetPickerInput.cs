/*
 * Holds the settings of a form input that picks a date, time and offset value: whether the offset
 * is included, optional minimum and maximum TimestampOffset limits, and a time resolution. The
 * same four fields move through XML, JSON and a binary stream, and each path calls the base class
 * first so inherited data comes before them. Setters raise a change notification named after the
 * XML element. The binary methods depend on a fixed order (IncludeTimeOffset, Max, Min,
 * TimeResolution), so a new field must sit in the same place in both Serialize and Deserialize.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a form input used for a timestamp offset which contains the date, time and timezone offset values.
  /// </summary>
  public class CIMFormTimestampOffsetPickerInput : CIMFormInput
  {
    /// <summary>
    /// Identifier of this concrete type, distinct from the one in the time-only input. It is
    /// written before the binary payload only when Serialize receives writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x3e419ab5, 0x3808, 0x42af, 0x97, 0x28, 0x29, 0xd5, 0xc6, 0x81, 0xad, 0xa4);

    /// <summary>
    /// Starts as true, so a new picker includes the offset until it is set otherwise. The JSON
    /// writer and the binary reader also pass true alongside this field.
    /// </summary>
    private bool _includeTimeOffset = true;
    private const string _xml_element_IncludeTimeOffset = "IncludeTimeOffset";
    private const string _xml_element_Max = "Max";
    private const string _xml_element_Min = "Min";
    private const string _xml_element_TimeResolution = "TimeResolution";
    private TimestampOffset _max;
    private TimestampOffset _min;
    private FormTimeInputResolution _timeResolution;

    public bool IncludeTimeOffset
    {
      get
      {
        return _includeTimeOffset;
      }
      set
      {
        _includeTimeOffset = value;
        RaisePropertyChanged(_xml_element_IncludeTimeOffset);
      }
    }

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
      if (base.ReadXmlElement(reader)) { return true; }

      // Names are compared one at a time after the base declines. Because the four names differ,
      // the order of these checks does not matter, and XML input may list the elements in any
      // order.
      if (reader.Name == _xml_element_IncludeTimeOffset)
      {
        _includeTimeOffset = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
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

      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IncludeTimeOffset, _includeTimeOffset, false);
      XmlWriterExtensions.WriteElement<TimestampOffset>(writer, _xml_element_Max, _max, false);
      XmlWriterExtensions.WriteElement<TimestampOffset>(writer, _xml_element_Min, _min, false);
      XmlWriterExtensions.WriteElement<FormTimeInputResolution>(writer, _xml_element_TimeResolution, _timeResolution, false);
    }

    #region Json

    private const string _json_property_includeTimeOffset = "includeTimeOffset";
    private const string _json_property_max = "max";
    private const string _json_property_min = "min";
    private const string _json_property_timeResolution = "timeResolution";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The fourth argument, true, equals the field initializer. Unlike the string properties
      // written elsewhere in this document, this call also forwards the settings.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_includeTimeOffset, _includeTimeOffset, true, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_max, _max, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_min, _min, settings);
      jObject[_json_property_timeResolution] = _timeResolution.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The field is passed by ref, so if the helper does not assign it the current value stays.
      // For a freshly constructed object that value is the initial true.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_includeTimeOffset, ref _includeTimeOffset);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<TimestampOffset>(jObject, _json_property_max, ref _max, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<TimestampOffset>(jObject, _json_property_min, ref _min, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<FormTimeInputResolution>(jObject, _json_property_timeResolution, ref _timeResolution);
    }

    /// <summary>
    /// Create a CIMFormTimestampOffsetPickerInput from a json string.
    /// </summary>
    /// <param name="json">A json string.</param>
    /// <param name="settings">(optional) The CIM deserialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A CIMFormTimestampOffsetPickerInput object.</returns>
    public static CIMFormTimestampOffsetPickerInput FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormTimestampOffsetPickerInput>(json, settings);
    }

    /// <summary>
    /// Returns a json string containing the CIMFormTimestampOffsetPickerInput object.
    /// </summary>
    /// <param name="settings">(optional) The CIM serialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A json string containing the CIMFormTimestampOffsetPickerInput object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this CIMFormTimestampOffsetPickerInput.
    /// </summary>
    /// <returns>A clone of this CIMFormTimestampOffsetPickerInput</returns>
    public CIMFormTimestampOffsetPickerInput Clone()
    {
      return ProJsonUtils.Clone<CIMFormTimestampOffsetPickerInput>(this);
    }

    #endregion

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // ReadVariantBool receives true, the field's initial value, and pairs with WriteVariantBool
      // in Serialize. The boolean is read first because it is written first.
      _includeTimeOffset = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _max = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
      _min = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
      // Cast from the 32-bit integer that Serialize produces with Convert.ToInt32. Out-of-range
      // numbers still pass the cast.
      _timeResolution = (FormTimeInputResolution)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; passing false to the base keeps the inherited
      // part from adding its own.
      if (writeCLSID) { ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_includeTimeOffset, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_max, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_min, writer);
      // TimeResolution is the last value written, matching the last read in Deserialize.
      writer.Write(System.Convert.ToInt32(_timeResolution));
    }
  }
}
