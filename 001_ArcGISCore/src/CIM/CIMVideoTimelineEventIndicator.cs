/*
 * Models a timeline indicator at a single instant, stored as a long Time that starts at -1. It
 * extends the label-carrying base class, and in each format it writes the base content first and
 * Time after it: an XML Time element, a JSON time property, or an Int64 in binary. The binary
 * reader must read in that same order. The type's CLSID is written ahead of everything only when
 * the caller asks for it.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A timeline indicator marking a single point in time.
  /// </summary>
  public class CIMVideoTimelineEventIndicator : CIMVideoTimelineIndicator
  {
    #region XML Declarations
    private const string _xml_element_Time = "Time";
    private long _time = -1L;

    /// <summary>
    /// Point in time.
    /// </summary>
    public long Time
    {
      get { return _time; }
      set
      {
        _time = value;
        // The XML element name doubles as the property name in the change notification.
        RaisePropertyChanged(_xml_element_Time);
      }
    }

    /// <summary>
    /// Base elements are tried first; the method returns false for any element that neither level
    /// recognises, so the caller can handle it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Time)
      {
        _time = reader.ReadBasicElement<long>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Time, _time);
    }
    #endregion
    #region Json Declarations
    private const string _json_property_time = "time";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // -1 is passed as the default, the same value the field starts with.
      jObject.AddValueProperty(_json_property_time, this._time, -1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_time, ref _time);
    }

    public new static CIMVideoTimelineEventIndicator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoTimelineEventIndicator>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMVideoTimelineEventIndicator Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #region Core Declarations
    internal new static System.Guid CLSID { get; } = new Guid(2085511187U, 44456, 16430, 152, 252, 109, 201, 177, 72, 48, 116);

    /// <summary>
    /// Parameterless constructor.
    /// </summary>
    public CIMVideoTimelineEventIndicator() { }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Read after the base fields because Serialize writes Time last.
      _time = reader.ReadInt64();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID precedes the base fields, and false is passed below so it appears only once.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_time);
    }
    #endregion
  }
}
