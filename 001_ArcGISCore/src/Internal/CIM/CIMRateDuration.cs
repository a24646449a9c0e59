/*
 * Pairs two doubles, Duration and Rate, which start at 3600 and 8, and carries them through XML,
 * JSON and binary forms. Each setter raises a change notification named after its XML element. In
 * every format both values follow the base class's members, with Duration before Rate.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMRateDuration : CIMObject
  {
    #region Constructors
    public CIMRateDuration()
    {
    }
    #endregion


    #region Members, Properties, Accessors
    private const string _xml_element_Duration = "Duration";
    private const string _xml_element_Rate = "Rate";
    /// <summary>
    /// The initializer 3600 is repeated as the default argument to AddValueProperty in Serialize,
    /// so keep the two in step.
    /// </summary>
    private double _duration = 3600d;

    public double Duration
    {
      get { return _duration; }
      set
      {
        _duration = value;
        RaisePropertyChanged(_xml_element_Duration);
      }
    }
    /// <summary>
    /// The initializer 8 is likewise repeated in the Serialize call for the rate property.
    /// </summary>
    private double _rate = 8d;

    public double Rate
    {
      get { return _rate; }
      set
      {
        _rate = value;
        RaisePropertyChanged(_xml_element_Rate);
      }
    }
    #endregion

    #region Xml Serialization Methods

    /// <summary>
    /// Each field is assigned only when its element is found. For example, XML holding only a Rate
    /// element with value 2 leaves Duration at 3600 and sets Rate to 2.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Duration)
      {
        _duration = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Rate)
      {
        _rate = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Duration, _duration, false);
      writer.WriteElement(_xml_element_Rate, _rate, false);
    }

    #endregion

    #region Json Serialization Methods

    private const string _json_property_duration = "duration";
    private const string _json_property_rate = "rate";

    /// <summary>
    /// The third argument of each AddValueProperty call repeats that field's initializer value.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_duration, _duration, 3600d, settings);
      jObject.AddValueProperty(_json_property_rate, _rate, 8d, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_duration, ref _duration);
      jObject.TrySetSimpleMember(_json_property_rate, ref _rate);
    }
    public static CIMRateDuration FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRateDuration>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMRateDuration Clone()
    {
      return ProJsonUtils.Clone<CIMRateDuration>(this);
    }
    #endregion

    #region Binary Serialization Methods
    internal static Guid CLSID { get; } = new Guid("{3e13e318-1440-409c-856b-6f5d8afdb1b7}");


    /// <summary>
    /// Reads two raw doubles with no tag or length, 8 bytes each, so the payload after the base
    /// members is 16 bytes. Duration comes first, and swapping the order here or in Serialize would
    /// silently exchange the two values.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _duration = reader.ReadDouble();
      _rate = reader.ReadDouble();
    }

    /// <summary>
    /// BinaryWriter.Write(double) emits 8 bytes per value, matching the two ReadDouble calls in
    /// Deserialize and their order.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_duration);
      writer.Write(_rate);
    }

    #endregion

  }
}
