#nullable disable
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Json;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
/// <summary>
/// Class containing time display properties belonging to a feature table.
/// </summary>
  public class CIMTimeDisplayDefinition : CIMObject
  {
    #region Constants
    /// <summary>
    /// Element names double as the property names passed to RaisePropertyChanged.
    /// </summary>
    private const string _xml_element_Cumulative = "Cumulative";
    private const string _xml_element_TimeInterval = "TimeInterval";
    private const string _xml_element_TimeIntervalUnits = "TimeIntervalUnits";
    private const string _xml_element_TimeOffset = "TimeOffset";
    private const string _xml_element_TimeOffsetUnits = "TimeOffsetUnits";
    private const string _xml_element_UniqueTimes = "UniqueTimes";
    private const string _json_property_cumulative = "cumulative";
    private const string _json_property_timeInterval = "timeInterval";
    private const string _json_property_timeIntervalUnits = "timeIntervalUnits";
    private const string _json_property_timeOffset = "timeOffset";
    private const string _json_property_timeOffsetUnits = "timeOffsetUnits";
    private const string _json_property_uniqueTimes = "uniqueTimes";
    #endregion

    #region Backing Fields
    private bool _cumulative;
    /// <summary>
    /// The interval starts at 1 rather than 0, so an object never given an interval still has a
    /// usable step. The JSON default of 1d below must stay equal to this.
    /// </summary>
    private double _timeInterval = 1;
    private esriTimeUnits _timeIntervalUnits;
    private double _timeOffset;
    private esriTimeUnits _timeOffsetUnits;
    /// <summary>
    /// Null means no unique times were set. The XML, JSON and binary array helpers all receive the
    /// field as it is, with no copy made here.
    /// </summary>
    private double[] _uniqueTimes;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets whether the display is cumulative.
    /// </summary>
    public bool Cumulative
    {
      get { return _cumulative; }
      set
      {
        _cumulative = value;
        RaisePropertyChanged(_xml_element_Cumulative);
      }
    }

    /// <summary>
    /// Gets or sets the time interval.
    /// </summary>
    public double TimeInterval
    {
      get { return _timeInterval; }
      set
      {
        _timeInterval = value;
        RaisePropertyChanged(_xml_element_TimeInterval);
      }
    }

    /// <summary>
    /// Gets or sets the time interval units.
    /// </summary>
    public esriTimeUnits TimeIntervalUnits
    {
      get { return _timeIntervalUnits; }
      set
      {
        _timeIntervalUnits = value;
        RaisePropertyChanged(_xml_element_TimeIntervalUnits);
      }
    }

    /// <summary>
    /// Gets or sets the time offset.
    /// </summary>
    public double TimeOffset
    {
      get { return _timeOffset; }
      set
      {
        _timeOffset = value;
        RaisePropertyChanged(_xml_element_TimeOffset);
      }
    }

    /// <summary>
    /// Gets or sets the time offset units.
    /// </summary>
    public esriTimeUnits TimeOffsetUnits
    {
      get { return _timeOffsetUnits; }
      set
      {
        _timeOffsetUnits = value;
        RaisePropertyChanged(_xml_element_TimeOffsetUnits);
      }
    }

    /// <summary>
    /// Gets or sets the unique times.
    /// </summary>
    public double[] UniqueTimes
    {
      get { return _uniqueTimes; }
      set
      {
        _uniqueTimes = value;
        RaisePropertyChanged(_xml_element_UniqueTimes);
      }
    }
    #endregion

    #region Element Read/Write
    /// <summary>
    /// Reads the 'current' XML element. Returns true if the element was read, false otherwise.
    /// </summary>
    /// <param name="reader">The XmlReader to read the element from</param>
    /// <returns>True if the element was read</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; returning false leaves an unknown element for the caller.
      if (base.ReadXmlElement(reader)) return true;
      if (reader.Name == _xml_element_Cumulative)
      {
        _cumulative = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_TimeInterval)
      {
        _timeInterval = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_TimeIntervalUnits)
      {
        _timeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_TimeOffset)
      {
        _timeOffset = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_TimeOffsetUnits)
      {
        _timeOffsetUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_UniqueTimes)
      {
        // The whole array is replaced, not appended to, so repeated UniqueTimes elements keep only
        // the last one read.
        _uniqueTimes = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Called to write all XML elements to this XML writer
    /// </summary>
    /// <param name="writer">The XmlWriter to write the elements to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<bool>(_xml_element_Cumulative, _cumulative, false);
      // All six values are always written, including defaults, because the final argument is false
      // in every call.
      writer.WriteElement<double>(_xml_element_TimeInterval, _timeInterval, false);
      writer.WriteElement<esriTimeUnits>(_xml_element_TimeIntervalUnits, _timeIntervalUnits, false);
      writer.WriteElement<double>(_xml_element_TimeOffset, _timeOffset, false);
      writer.WriteElement<esriTimeUnits>(_xml_element_TimeOffsetUnits, _timeOffsetUnits, false);
      writer.WriteArrayElement<double>(_xml_element_UniqueTimes, _uniqueTimes, false);
    }
    #endregion

    #region Serialize
    /// <summary>
    /// Serializes this object to the specified JSON object.
    /// </summary>
    /// <param name="jObject"></param>
    /// <param name="settings"></param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Each value is paired with a default that matches its field's starting state: false, 1 and
      // 0. A value equal to its default may be left out depending on the settings, and on reading
      // the field then keeps its starting value.
      jObject.AddValueProperty(_json_property_cumulative, _cumulative, (bool?)false, settings);
      jObject.AddValueProperty(_json_property_timeInterval, _timeInterval, (double?)1d, settings);
      // Both unit fields are always written, as enum names rather than numbers, because they
      // bypass the default handling. TrySetEnumMember reads that same name form back.
      jObject[_json_property_timeIntervalUnits] = _timeIntervalUnits.ToString();
      jObject.AddValueProperty(_json_property_timeOffset, _timeOffset, (double?)0d, settings);
      jObject[_json_property_timeOffsetUnits] = _timeOffsetUnits.ToString();
      // The array is passed as it is, including null.
      jObject.AddSimpleArrayProperty(_json_property_uniqueTimes, _uniqueTimes);
    }
    #endregion

    #region Deserialize
    /// <summary>
    /// Deserializes this object from the specified JSON object.
    /// </summary>
    /// <param name="jObject"></param>
    /// <param name="settings"></param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_cumulative, ref _cumulative);
      // If the key is absent, _timeInterval keeps its initial 1, which is why the JSON default for
      // it is 1d.
      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_timeInterval, ref _timeInterval);
      JsonUtils.TrySetEnumMember<esriTimeUnits>(jObject, _json_property_timeIntervalUnits, ref _timeIntervalUnits);
      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_timeOffset, ref _timeOffset);
      JsonUtils.TrySetEnumMember<esriTimeUnits>(jObject, _json_property_timeOffsetUnits, ref _timeOffsetUnits);
      JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_uniqueTimes, ref _uniqueTimes);
    }
    #endregion

    #region From Json
    /// <summary>
    /// Deserializes an instance of CIMTimeDisplayDefinition from a string as json.
    /// </summary>
    /// <param name="json">String containing JSON to be deserialized, from which a new instance of CIMTimeDisplayDefinition will be created.</param>
    /// <param name="settings">is an optional parameter that expects a JsonDeserializationSettings object. If no argument is passed, the function will internally use JsonDeserializationSettings.GetDefault().</param>
    public static CIMTimeDisplayDefinition FromJson(string json, JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMTimeDisplayDefinition>(json, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Serializes the current instance of the CIMTimeDisplayDefinition object to json.
    /// </summary>
    /// <param name="settings">is an optional parameter that expects a JsonSerializationSettings object. If no argument is passed, the function will internally use JsonSerializationSettings.GetDefault().</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Produce a deep clone of this CIMTimeDisplayDefinition.
    /// </summary>
    /// <returns>New clone of this CIMTimeDisplayDefinition.</returns>
    public CIMTimeDisplayDefinition Clone()
    {
      return ProJsonUtils.Clone<CIMTimeDisplayDefinition>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Binary deserialization.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>for binary serialization</remarks>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Read order mirrors Serialize: bool, double, int, double, int, then array. Any reordering
      // shifts every later field.
      _cumulative = BinaryUtil.ReadVariantBool(reader, true);
      _timeInterval = reader.ReadDouble();
      // The raw Int32 is cast without a range check, so a number outside the enum's defined values
      // is kept as it is.
      _timeIntervalUnits = (esriTimeUnits)reader.ReadInt32();
      _timeOffset = reader.ReadDouble();
      _timeOffsetUnits = (esriTimeUnits)reader.ReadInt32();
      // ReadDoubleArray must match WriteSimpleArray's layout for the closing field.
      _uniqueTimes = BinaryUtil.ReadDoubleArray(reader);

    }
    #endregion

    #region Binary Serialization
    /// <summary>
    /// Binary serialization.
    /// </summary>
    /// <param name="writer"></param>
    /// <remarks>for binary serialization</remarks>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; base gets false so exactly one GUID precedes the
      // object.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // The bool goes through the variant helpers on both sides. ReadVariantBool is called with
      // true, and both sides must agree on that encoding.
      BinaryUtil.WriteVariantBool(_cumulative, writer);
      writer.Write(_timeInterval);
      // Enum units are stored as 32-bit integers; for example, a unit whose numeric value is 3 is
      // written as the four bytes of Int32 3.
      writer.Write(Convert.ToInt32(_timeIntervalUnits));
      writer.Write(_timeOffset);
      writer.Write(Convert.ToInt32(_timeOffsetUnits));
      BinaryUtil.WriteSimpleArray(_uniqueTimes, writer);

    }
    #endregion
    /// <summary>
    /// This GUID tags the type in binary streams; changing it changes the binary form of every
    /// saved instance.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("a499e3bf-b580-46b6-8bcb-ed7398952c4f");

  }
}
