/*
 * Describes a map series stepped through time by a time extent, an interval length and the units
 * of that interval. It serializes these to XML, JSON and binary on top of the base map-series
 * members. In every path the base class goes first and the three members follow in the same order.
 * The readers set backing fields directly, so no property-change events fire while loading.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMTemporalMapSeries : CIMMapSeries
  {
    #region Constructors
    public CIMTemporalMapSeries() { }
    #endregion

    #region CLSID
    internal static Guid CLSID { get; } = new Guid(0xD7E3F775, 0x7E65, 0x4E6C, 0x86, 0x89, 0xC7, 0x77, 0x1A, 0x9A, 0xD5, 0xF2);
    #endregion

    #region CIM Properties
    private const string _xml_element_TimeExtent = "TimeExtent";
    private const string _xml_element_Interval = "Interval";
    private const string _xml_element_IntervalUnits = "IntervalUnits";

    private const string _json_property_timeExtent = "timeExtent";
    private const string _json_property_interval = "interval";
    private const string _json_property_intervalUnits = "intervalUnits";

    private TimeExtent _timeExtent;
    public TimeExtent TimeExtent
    {
      get { return _timeExtent; }
      set { 
           _timeExtent = value; 
           RaisePropertyChanged(_xml_element_TimeExtent);
      }
    }
    private double _interval;
    public double Interval
    {
      get { return _interval; }
      set { 
           _interval = value; 
           RaisePropertyChanged(_xml_element_Interval);
      }
    }
    /// <summary>
    /// Defaults to milliseconds, so an XML document lacking IntervalUnits keeps that unit while
    /// Interval stays 0.
    /// </summary>
    private esriTimeUnits _intervalUnits = esriTimeUnits.esriTimeUnitsMilliseconds;
    public esriTimeUnits IntervalUnits
    {
      get { return _intervalUnits; }
      set { 
           _intervalUnits = value; 
           RaisePropertyChanged(_xml_element_IntervalUnits);
      }
    }
    #endregion

    #region XML Serialization
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
        return true;

      if (reader.Name == _xml_element_TimeExtent)
      {
         // The time extent is a nested object, so it is read as a whole element rather than as a
         // basic value.
         _timeExtent = reader.ReadExternalElement<TimeExtent>();
         return true;
      }
      if (reader.Name == _xml_element_Interval)
      {
         _interval = reader.ReadBasicElement<double>();
         return true;
      }
      if (reader.Name == _xml_element_IntervalUnits)
      {
         _intervalUnits = reader.ReadBasicElement<esriTimeUnits>();
         return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_TimeExtent,_timeExtent,false);
      writer.WriteElement(_xml_element_Interval,_interval,false);
      writer.WriteElement(_xml_element_IntervalUnits,_intervalUnits,false);
    }
    #endregion

    #region JSON Serialization
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The nested time extent becomes a child JSON object under timeExtent.
      jObject.AddCIMObjectProperty(_json_property_timeExtent, _timeExtent, settings);
      jObject.AddValueProperty(_json_property_interval, _interval, 0, settings);
      // Units are stored by enum member name, for example "esriTimeUnitsMilliseconds", which
      // TrySetEnumMember parses back. Renaming an enum member therefore changes the JSON.
      jObject[_json_property_intervalUnits] = _intervalUnits.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_timeExtent, ref _timeExtent, settings);
      jObject.TrySetSimpleMember(_json_property_interval, ref _interval);
      jObject.TrySetEnumMember(_json_property_intervalUnits, ref _intervalUnits);
    }

    public static CIMTemporalMapSeries FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMTemporalMapSeries>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    public CIMTemporalMapSeries Clone() => this.Clone<CIMTemporalMapSeries>();
    #endregion

    #region Binary Serialization

    /// <summary>
    /// The read order must mirror Serialize: base data, then the time extent object, an 8-byte
    /// double, and a 4-byte int for the units.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize (reader);
         // The "as" cast yields null instead of throwing when the object read is not a TimeExtent.
         _timeExtent = BinaryUtil.ReadCIMObject(reader) as TimeExtent;
         _interval = reader.ReadDouble();
         // Casting an int to an enum does not check membership, so an unknown number is kept as an
         // undefined esriTimeUnits value.
         _intervalUnits = (esriTimeUnits)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) 
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize (writer, false);
      BinaryUtil.WriteCIMObject(_timeExtent, writer);
      writer.Write(_interval);
      // Units go out as their underlying 4-byte int, the same width ReadInt32 consumes in
      // Deserialize.
      writer.Write(Convert.ToInt32(_intervalUnits));
    }
    #endregion
  }
}
