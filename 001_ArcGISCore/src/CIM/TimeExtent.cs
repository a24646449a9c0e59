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
  /// CIM class for Time.Extent.
  /// </summary>
  public class TimeExtent : TimeValue
  {
    private DateTime startTimeField;

    /// <summary>
    /// The Specified flags decide whether StartTime and EndTime are written at all. A default
    /// DateTime alone does not mean absent.
    /// </summary>
    private bool startTimeFieldSpecified;

    private DateTime endTimeField;

    private bool endTimeFieldSpecified;

    private bool emptyField;

    #region XML Constants

    private const string _xml_element_StartTime = "StartTime";
    private const string _xml_element_EndTime = "EndTime";
    private const string _xml_element_Empty = "Empty";

    #endregion

    #region JSON Constants

    private const string _json_property_Start = "start";
    private const string _json_property_End = "end";
    private const string _json_property_Empty = "empty";

    #endregion

    public TimeExtent() { }

    ///<summary>The start time of the time extent</summary>
    public DateTime StartTime
    {
      get
      {
        return startTimeField;
      }
      set
      {
        // Setting StartTime does not set StartTimeSpecified. Callers must set both, or the value
        // is left out of XML and JSON.
        startTimeField = value;
        RaisePropertyChanged(_xml_element_StartTime);
      }
    }

    ///<summary>The end time of the time extent</summary>
    public DateTime EndTime
    {
      get
      {
        return endTimeField;
      }
      set
      {
        // Setting EndTime does not set EndTimeSpecified either. Both must be set for the end time
        // to be written.
        endTimeField = value;
        RaisePropertyChanged(_xml_element_EndTime);
      }
    }

    ///<summary>Indicates whether the time extent is empty.</summary>
    public bool Empty
    {
      get
      {
        return emptyField;
      }
      set
      {
        emptyField = value;
        RaisePropertyChanged(_xml_element_Empty);
      }
    }

    /// <summary>
    /// Is StartTime Specified?
    /// </summary>
    public bool StartTimeSpecified
    {
      get
      {
        return startTimeFieldSpecified;
      }
      set
      {
        startTimeFieldSpecified = value;
        RaisePropertyChanged("StartTimeSpecified");
      }
    }
    
    /// <summary>
    /// Is EndTime Specified?
    /// </summary>
    public bool EndTimeSpecified
    {
      get
      {
        return endTimeFieldSpecified;
      }
      set
      {
        endTimeFieldSpecified = value;
        RaisePropertyChanged("EndTimeSpecified");
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_StartTime)
      {
        startTimeField = reader.ReadDateTime();
        // Reading an element marks it specified, so a read-then-write round trip keeps it.
        startTimeFieldSpecified = true;
        return true;
      }
      if (reader.Name == _xml_element_EndTime)
      {
        endTimeField = reader.ReadDateTime();
        endTimeFieldSpecified = true;
        return true;
      }
      if (reader.Name == _xml_element_Empty)
      {
        emptyField = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Unspecified times are omitted entirely rather than written as a default DateTime.
      if (startTimeFieldSpecified)
        writer.WriteElement<DateTime>(_xml_element_StartTime, startTimeField);
      if (endTimeFieldSpecified)
        writer.WriteElement<DateTime>(_xml_element_EndTime, endTimeField);
      // Empty is always written, whatever the Specified flags are.
      writer.WriteElement<bool>(_xml_element_Empty, emptyField);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // JSON uses the keys "start" and "end", not the XML element names.
      if (startTimeFieldSpecified)
        jObject.AddValueProperty(_json_property_Start, startTimeField);
      if (endTimeFieldSpecified)
        jObject.AddValueProperty(_json_property_End, endTimeField);
      jObject.AddValueProperty(_json_property_Empty, emptyField, null, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The Specified flag is set only when the date member was found and read.
      if (jObject.TrySetDateMember(_json_property_Start, ref startTimeField))
        startTimeFieldSpecified = true;
      if (jObject.TrySetDateMember(_json_property_End, ref endTimeField))
        endTimeFieldSpecified = true;
      jObject.TrySetSimpleMember(_json_property_Empty, ref emptyField);
    }

    /// <summary>
    /// Creates a CIM object from a JSON serialization.
    /// </summary>
    /// <param name="json"> serialized JSON</param>
    /// <returns>CIMObject</returns>
    public static TimeExtent FromJson(string json)
    {
      return JsonUtils.FromJson<TimeExtent>(json);
    }

    /// <summary>
    /// JSON serialization of a TimeExtent object, optionally using the specified serialization settings <paramref name="settings"/>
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
      // Binary IO is delegated to a shared helper keyed by this class's CLSID.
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
    internal static Guid CLSID { get; } = new Guid("5dc783de-283a-4963-ab53-25a05c5d76cc");
  }
}
