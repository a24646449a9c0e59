/*
 * Models a timeline indicator spanning a stretch of time, held as two longs, Minimum and Maximum,
 * both starting at -1. The setters store any value without comparing the two, and each raises a
 * change notification named after its XML element. Persistence follows the base pattern: the
 * inherited Label first, then Minimum, then Maximum, as XML elements, JSON properties or Int64
 * values. Binary reads consume the two values in exactly the written order, so reordering lines in
 * either method would silently exchange the bounds.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A timeline indicator marking a range in time.
  /// </summary>
  public class CIMVideoTimelineRangeIndicator : CIMVideoTimelineIndicator
  {
    #region XML Declarations
    private const string _xml_element_Minimum = "Minimum";
    private const string _xml_element_Maximum = "Maximum";
    private long _minimum = -1L;
    private long _maximum = -1L;

    /// <summary>
    /// The start of the time range.
    /// </summary>
    public long Minimum
    {
      get { return _minimum; }
      set
      {
        _minimum = value;
        RaisePropertyChanged(_xml_element_Minimum);
      }
    }

    /// <summary>
    /// The end of the time range.
    /// </summary>
    public long Maximum
    {
      get { return _maximum; }
      set
      {
        _maximum = value;
        RaisePropertyChanged(_xml_element_Maximum);
      }
    }

    /// <summary>
    /// Base elements are checked first. Minimum and Maximum are each matched by name, so in XML
    /// they may appear in either order; unknown elements return false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Minimum)
      {
        _minimum = reader.ReadBasicElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_Maximum)
      {
        _maximum = reader.ReadBasicElement<long>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Minimum, _minimum);
      writer.WriteElement(_xml_element_Maximum, _maximum);
    }
    #endregion
    #region Json Declarations
    private const string _json_property_minimum = "minimum";
    private const string _json_property_maximum = "maximum";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // -1 is given as each property's default, matching the initial field values.
      jObject.AddValueProperty(_json_property_minimum, this._minimum, -1, settings);
      jObject.AddValueProperty(_json_property_maximum, this._maximum, -1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_minimum, ref _minimum);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_maximum, ref _maximum);
    }

    public new static CIMVideoTimelineRangeIndicator FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoTimelineRangeIndicator>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMVideoTimelineRangeIndicator Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #region Core Declarations
    /// <summary>
    /// Fixed type identifier, written before the fields when writeCLSID is true.
    /// </summary>
    internal new static System.Guid CLSID { get; } = new Guid(2749977064U, 37597, 18233, 191, 30, 230, 247, 190, 51, 85, 220);

    /// <summary>
    /// Parameterless constructor.
    /// </summary>
    public CIMVideoTimelineRangeIndicator() { }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // For example, a range written as 100 then 250 must be read back as Minimum 100 and Maximum
      // 250, so these reads mirror the writes in Serialize.
      _minimum = reader.ReadInt64();
      _maximum = reader.ReadInt64();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // false keeps the base classes from writing a second GUID after this one.
      base.Serialize(writer, false);
      writer.Write(_minimum);
      writer.Write(_maximum);
    }
    #endregion
  }
}
