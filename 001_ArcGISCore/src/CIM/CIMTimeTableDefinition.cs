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
/// Defines information needed to create a DateTimeOffset from a field value in a TimeTable.
/// </summary>
  public class CIMTimeTableDefinition : CIMObject
  {
    #region Constants
    /// <summary>
    /// Element names double as the property names passed to RaisePropertyChanged.
    /// </summary>
    private const string _xml_element_StartTimeField = "StartTimeField";
    private const string _xml_element_EndTimeField = "EndTimeField";
    private const string _xml_element_TimeValueFormat = "TimeValueFormat";
    private const string _xml_element_TrackIDField = "TrackIDField";
    private const string _json_property_startTimeField = "startTimeField";
    private const string _json_property_endTimeField = "endTimeField";
    private const string _json_property_timeValueFormat = "timeValueFormat";
    private const string _json_property_trackIDField = "trackIDField";
    #endregion

    #region Backing Fields
    /// <summary>
    /// All four are field names or formats kept as plain strings. Any of them may be null, and none
    /// is validated against a table here.
    /// </summary>
    private string _startTimeField;
    private string _endTimeField;
    private string _timeValueFormat;
    private string _trackIDField;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the start time field.
    /// </summary>
    public string StartTimeField
    {
      get { return _startTimeField; }
      set
      {
        _startTimeField = value;
        RaisePropertyChanged(_xml_element_StartTimeField);
      }
    }

    /// <summary>
    /// Gets or sets the end time field.
    /// </summary>
    public string EndTimeField
    {
      get { return _endTimeField; }
      set
      {
        _endTimeField = value;
        RaisePropertyChanged(_xml_element_EndTimeField);
      }
    }

    /// <summary>
    /// Gets or sets the time value format.
    /// </summary>
    public string TimeValueFormat
    {
      get { return _timeValueFormat; }
      set
      {
        _timeValueFormat = value;
        RaisePropertyChanged(_xml_element_TimeValueFormat);
      }
    }

    /// <summary>
    /// Gets or sets the track ID field.
    /// </summary>
    public string TrackIDField
    {
      get { return _trackIDField; }
      set
      {
        _trackIDField = value;
        RaisePropertyChanged(_xml_element_TrackIDField);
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
      // Base elements are tried first; an unknown element returns false for the caller to handle.
      if (base.ReadXmlElement(reader)) return true;
      if (reader.Name == _xml_element_StartTimeField)
      {
        _startTimeField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_EndTimeField)
      {
        _endTimeField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_TimeValueFormat)
      {
        _timeValueFormat = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_TrackIDField)
      {
        _trackIDField = reader.ReadBasicElement<string>();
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
      // The XML order is start, end, format, track ID, the same order the binary form uses.
      writer.WriteElement<string>(_xml_element_StartTimeField, _startTimeField, false);
      writer.WriteElement<string>(_xml_element_EndTimeField, _endTimeField, false);
      writer.WriteElement<string>(_xml_element_TimeValueFormat, _timeValueFormat, false);
      writer.WriteElement<string>(_xml_element_TrackIDField, _trackIDField, false);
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
      // All four strings go through the same AddValueProperty call with the flag true, so they are
      // all handled alike.
      jObject.AddValueProperty(_json_property_startTimeField, _startTimeField, true);
      jObject.AddValueProperty(_json_property_endTimeField, _endTimeField, true);
      jObject.AddValueProperty(_json_property_timeValueFormat, _timeValueFormat, true);
      jObject.AddValueProperty(_json_property_trackIDField, _trackIDField, true);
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
      // Each key is read on its own, so JSON that carries only some of the four keys changes only
      // those fields.
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_startTimeField, ref _startTimeField);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_endTimeField, ref _endTimeField);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_timeValueFormat, ref _timeValueFormat);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_trackIDField, ref _trackIDField);
    }
    #endregion

    #region From Json
    /// <summary>
    /// Deserializes an instance of CIMTimeTableDefinition from a string as json.
    /// </summary>
    /// <param name="json">String containing JSON to be deserialized, from which a new instance of CIMTimeTableDefinition will be created.</param>
    /// <param name="settings">is an optional parameter that expects a JsonDeserializationSettings object. If no argument is passed, the function will internally use JsonDeserializationSettings.GetDefault().</param>
    public static CIMTimeTableDefinition FromJson(string json, JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMTimeTableDefinition>(json, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Serializes the current instance of the CIMTimeTableDefinition object to json.
    /// </summary>
    /// <param name="settings">is an optional parameter that expects a JsonSerializationSettings object. If no argument is passed, the function will internally use JsonSerializationSettings.GetDefault().</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Produce a deep clone of this CIMTimeTableDefinition.
    /// </summary>
    /// <returns>New clone of this CIMTimeTableDefinition.</returns>
    public CIMTimeTableDefinition Clone()
    {
      return ProJsonUtils.Clone<CIMTimeTableDefinition>(this);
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
      // The GUID is not read here. The four strings must be read in the order Serialize wrote
      // them, since each one's length prefix decides where the next begins.
      base.Deserialize(reader);
      _startTimeField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _endTimeField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _timeValueFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _trackIDField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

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
      // Only the outermost call writes the GUID; base is passed false so a single GUID precedes
      // the object.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // The character-count size type must match the one ReadString uses, or every later string is
      // misread.
      BinaryUtil.WriteString(_startTimeField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_endTimeField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_timeValueFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_trackIDField, writer, BinaryUtil.StringSizeType.CharacterCount);

    }
    #endregion
    /// <summary>
    /// This GUID tags the type in binary streams; changing it changes the binary form of saved
    /// instances.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("5d02e011-b764-414b-a94a-41b6bb2802ac");

  }
}
