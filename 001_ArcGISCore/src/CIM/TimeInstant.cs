using System;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Xml.Serialization;
using System.Xml.Schema;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM class for Time.Instant.
  /// </summary>
  public class TimeInstant : TimeValue
  {
    private DateTime timeField;

    /// <summary>
    /// Set by the setter and by both readers, and never cleared. It controls only JSON output.
    /// </summary>
    private bool timeFieldInitialized;

    #region XML Constants

    private const string _xml_element_Time = "Time";

    #endregion

    #region JSON Constants

    /// <summary>
    /// The JSON key for the instant's time is "start", the same key TimeExtent uses for its start.
    /// </summary>
    private const string _json_property_Start = "start";


    #endregion

    /// <summary>
    /// The time that corresponds to the TimeInstant
    /// </summary>
    public DateTime Time
    {
      get
      {
        return timeField;
      }
      set
      {
        timeField = value;
        // Any assignment, including the default DateTime, marks the time as initialized.
        timeFieldInitialized = true;
        RaisePropertyChanged(_xml_element_Time);
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Time)
      {
        timeField = reader.ReadDateTime();
        timeFieldInitialized = true;
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // XML always writes Time. JSON writes it only once it has been initialized.
      writer.WriteElement<DateTime>(_xml_element_Time, timeField);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      if (timeFieldInitialized)
        jObject.AddValueProperty(_json_property_Start, timeField);
    }
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The time is marked initialized only when the "start" member is present and read.
      if (jObject.TrySetDateMember(_json_property_Start, ref timeField))
        timeFieldInitialized = true;
    }

    /// <summary>
    /// Creates a CIM object from a JSON serialization.
    /// </summary>
    /// <param name="json"> serialized JSON</param>
    /// <returns>CIMObject</returns>
    public static TimeInstant FromJson(string json)
    {
      return JsonUtils.FromJson<TimeInstant>(json);
    }

    /// <summary>
    /// JSON serialization of a TimeInstant object, optionally using the specified serialization settings <paramref name="settings"/>
    /// </summary>
    /// <param name="settings"> serialization settings</param>
    /// <exception cref="CoreException">If serialization fails.</exception>
    /// <returns>Serialized object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Reads the CIM object from the given BinaryReader.</summary>
    /// <param name="reader">a BinaryReader instance to read from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Binary IO goes through the shared helper, identified by CLSID.
      BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    /// <summary>Writes the CIM object to the given BinaryWriter.</summary>
    /// <param name="writer">a BinaryWriter instance to serialize to</param>
    /// <param name="writeCLSID">true to write GUID</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    /// <summary>Constant GUID for serializing members of this class.</summary>
    internal static Guid CLSID { get; } = new Guid("06bd7287-0785-4294-bd72-f2933b7fd00d");
  }
}
