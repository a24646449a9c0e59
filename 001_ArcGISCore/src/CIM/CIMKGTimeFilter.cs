using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary><para>Contains properties specific to the time filter for a knowledge graph.</para></summary>
  /// <remarks>
  /// <para>
  /// The time filter is applied to the knowledge graph analysis, restricting the traversal of the knowledge graph to only those entities that match the events and relationships that meet certain time criteria.
  /// </para>
  /// </remarks>
  public class CIMKGTimeFilter : CIMObject
  {
    #region Private members
    /// <summary>
    /// The XML element names double as the property names passed to RaisePropertyChanged. Renaming
    /// one changes both the stored format and what listeners receive.
    /// </summary>
    private const string _xml_element_Enabled = "Enabled";
    private const string _xml_element_KGPathTimeFlow = "KGPathTimeFlow";
    private const string _xml_element_TimeWindow = "TimeWindow";
    private const string _xml_element_EventsDefinitions = "EventsDefinitions";
    private const string _xml_element_DurativeEventsDurationConstraint = "DurativeEventsDurationConstraint";
    private const string _xml_element_EventErrorHandling = "EventErrorHandling";
    private const string _xml_element_ConsecutiveEventsRestrictions = "ConsecutiveEventsRestrictions";
    private const string _json_property_enabled = "enabled";
    private const string _json_property_kGPathTimeFlow = "kGPathTimeFlow";
    private const string _json_property_timeWindow = "timeWindow";
    private const string _json_property_eventsDefinitions = "eventsDefinitions";
    private const string _json_property_durativeEventsDurationConstraint = "durativeEventsDurationConstraint";
    private const string _json_property_eventErrorHandling = "eventErrorHandling";
    private const string _json_property_consecutiveEventsRestrictions = "consecutiveEventsRestrictions";

    /// <summary>
    /// Defaults to true, so a new filter is active until switched off. JSON and binary reads fall
    /// back to the same true when the value is absent.
    /// </summary>
    private bool _enabled = true;
    private KGPathTimeFlow _kGPathTimeFlow;
    private CIMKGTimeWindow _timeWindow;
    private CIMKGEventsDefinitions _eventsDefinitions;
    private CIMKGDurativeEventsDurationConstraint _durativeEventsDurationConstraint;
    private CIMKGEventErrorHandling _eventErrorHandling;
    private CIMKGConsecutiveEventsRestrictions _consecutiveEventsRestrictions;
    #endregion

    /// <summary>
    /// Indicates whether the time filter is enabled.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return this._enabled;
      }
      set
      {
        this._enabled = value;
        // Fires even when the new value equals the old one. Listeners may therefore get repeated
        // notifications for the same state.
        this.RaisePropertyChanged(_xml_element_Enabled);
      }
    }

    /// <summary>
    /// Indicates whether to use clock time or event time. Clock time uses the timestamp of when the event occurred while event time indicates the sequence of events taking place.
    /// </summary>
    public KGPathTimeFlow KGPathTimeFlow
    {
      get
      {
        return this._kGPathTimeFlow;
      }
      set
      {
        this._kGPathTimeFlow = value;
        this.RaisePropertyChanged(_xml_element_KGPathTimeFlow);
      }
    }

    /// <summary>
    /// The minimum and maximum times for a specified window of analysis.
    /// </summary>
    public CIMKGTimeWindow TimeWindow
    {
      get
      {
        return this._timeWindow;
      }
      set
      {
        this._timeWindow = value;
        this.RaisePropertyChanged(_xml_element_TimeWindow);
      }
    }

    /// <summary>
    /// A mapping of event types that represent durative events and moment events.
    /// </summary>
    public CIMKGEventsDefinitions EventsDefinitions
    {
      get
      {
        return this._eventsDefinitions;
      }
      set
      {
        this._eventsDefinitions = value;
        this.RaisePropertyChanged(_xml_element_EventsDefinitions);
      }
    }

    /// <summary>
    /// The duration constraints for durative events like minimum and maximum duration, and how to behave when the duration is unknown.
    /// </summary>
    public CIMKGDurativeEventsDurationConstraint DurativeEventsDurationConstraint
    {
      get
      {
        return this._durativeEventsDurationConstraint;
      }
      set
      {
        this._durativeEventsDurationConstraint = value;
        this.RaisePropertyChanged(_xml_element_DurativeEventsDurationConstraint);
      }
    }

    /// <summary>
    /// Indicates how to behave when a time error is found on the path.
    /// </summary>
    public CIMKGEventErrorHandling EventErrorHandling
    {
      get
      {
        return this._eventErrorHandling;
      }
      set
      {
        this._eventErrorHandling = value;
        this.RaisePropertyChanged(_xml_element_EventErrorHandling);
      }
    }

    /// <summary>
    /// The options for decaying event relevancy of consecutive events.
    /// </summary>
    public CIMKGConsecutiveEventsRestrictions ConsecutiveEventsRestrictions
    {
      get
      {
        return this._consecutiveEventsRestrictions;
      }
      set
      {
        this._consecutiveEventsRestrictions = value;
        this.RaisePropertyChanged(_xml_element_ConsecutiveEventsRestrictions);
      }
    }

    /// <summary>
    ///<para>Reads the XML element.</para>
    ///</summary>
    ///<param name="reader"><para>The name of the XML file.</para></param>
    ///<returns>
    ///<para>bool</para>
    ///</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. Only names it declines are matched
      // here. Returning false leaves an unknown element to the caller.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Enabled)
      {
        // Reads assign the backing fields directly, so loading from XML raises no change
        // notifications.
        this._enabled = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_KGPathTimeFlow)
      {
        this._kGPathTimeFlow = reader.ReadBasicElement<KGPathTimeFlow>();
        return true;
      }

      if (reader.Name == _xml_element_TimeWindow)
      {
        this._timeWindow = reader.ReadCIMElement<CIMKGTimeWindow>(); 
        return true;
      }

      if (reader.Name == _xml_element_EventsDefinitions)
      {
        this._eventsDefinitions = reader.ReadCIMElement<CIMKGEventsDefinitions>(); 
        return true;
      }

      if (reader.Name == _xml_element_DurativeEventsDurationConstraint)
      {
        this._durativeEventsDurationConstraint = reader.ReadCIMElement<CIMKGDurativeEventsDurationConstraint>(); 
        return true;
      }

      if (reader.Name == _xml_element_EventErrorHandling)
      {
        this._eventErrorHandling = reader.ReadCIMElement<CIMKGEventErrorHandling>(); 
        return true;
      }

      if (reader.Name == _xml_element_ConsecutiveEventsRestrictions)
      {
        this._consecutiveEventsRestrictions = reader.ReadCIMElement<CIMKGConsecutiveEventsRestrictions>(); 
        return true;
      }

      return false;
    }

    /// <summary>
    ///<para>Writes the element values to the XML File.</para>
    ///</summary>
    ///<param name="writer"><para>The name of the XML file.</para></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // The write order matches the binary layout below. XML reads match elements by name, so
      // their order does not matter there.
      writer.WriteElement(_xml_element_Enabled, this._enabled);
      writer.WriteElement(_xml_element_KGPathTimeFlow, this._kGPathTimeFlow);
      writer.WriteElement(_xml_element_TimeWindow, this._timeWindow);
      writer.WriteElement(_xml_element_EventsDefinitions, this._eventsDefinitions);
      writer.WriteElement(_xml_element_DurativeEventsDurationConstraint, this._durativeEventsDurationConstraint);
      writer.WriteElement(_xml_element_EventErrorHandling, this._eventErrorHandling);
      writer.WriteElement(_xml_element_ConsecutiveEventsRestrictions, this._consecutiveEventsRestrictions);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The true argument is the default passed along with the value. It lines up with the field
      // initializer, so the setting may control whether an unchanged default is written at all.
      jObject.AddValueProperty(_json_property_enabled, this._enabled, true, settings);
      // The enum is written as its member name, not its number. Renaming a KGPathTimeFlow member
      // breaks JSON that was already saved.
      jObject[_json_property_kGPathTimeFlow] = this._kGPathTimeFlow.ToString();
      jObject.AddCIMObjectProperty(_json_property_timeWindow, this._timeWindow, settings);
      jObject.AddCIMObjectProperty(_json_property_eventsDefinitions, this._eventsDefinitions, settings);
      jObject.AddCIMObjectProperty(_json_property_durativeEventsDurationConstraint, this._durativeEventsDurationConstraint, settings);
      jObject.AddCIMObjectProperty(_json_property_eventErrorHandling, this._eventErrorHandling, settings);
      jObject.AddCIMObjectProperty(_json_property_consecutiveEventsRestrictions, this._consecutiveEventsRestrictions, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_enabled, ref this._enabled);
      // If the property is missing, the field keeps its current value. On a fresh object that is
      // the enum's zero value.
      JsonUtils.TrySetEnumMember(jObject, _json_property_kGPathTimeFlow, ref this._kGPathTimeFlow);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_timeWindow, ref this._timeWindow, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_eventsDefinitions, ref this._eventsDefinitions, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_durativeEventsDurationConstraint, ref this._durativeEventsDurationConstraint, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_eventErrorHandling, ref this._eventErrorHandling, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_consecutiveEventsRestrictions, ref this._consecutiveEventsRestrictions, settings);
    }

    /// <summary>
    ///<para>Creates an instance of a CIM object from JSON.</para>
    ///</summary>
    public static CIMKGTimeFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGTimeFilter>(json, settings);
    }

    /// <summary>
    ///<para>Converts a CIM object to its JSON string representation.</para>
    ///</summary>
    ///<param name="settings"><para>The settings to apply when converting to JSON.</para></param>
    ///<returns>
    ///<para>The JSON string.</para>
    ///</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    ///<para>Makes a deep copy of the CIM object. Note that this differs from a default copy made by memberwise closing.</para>
    ///</summary>
    ///<returns>
    ///<para>A copy of the current CIM object.</para>
    ///</returns>
    public CIMKGTimeFilter Clone()
    {
      // The copy is produced by a serialization round trip rather than a memberwise copy. Nested
      // objects such as TimeWindow are therefore new instances, not shared references.
      return ProJsonUtils.Clone<CIMKGTimeFilter>(this);
    }

    /// <summary>
    /// Identifies this type in the binary stream. Changing it makes earlier streams unreadable as
    /// this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("889566d8-2399-4b5c-a83b-5432eb6193ad"); // {889566d8-2399-4b5c-a83b-5432eb6193ad}

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The second argument, true, is the default for the enabled flag. It matches the field
      // initializer.
      this._enabled = BinaryUtil.ReadVariantBool(reader, true);
      // The enum travels as a raw Int32. Renumbering KGPathTimeFlow members changes the meaning of
      // stored data.
      this._kGPathTimeFlow = (KGPathTimeFlow)reader.ReadInt32();
      // Fields are read strictly in the order Serialize wrote them. Reordering either method alone
      // corrupts every field after the change.
      this._timeWindow = BinaryUtil.ReadCIMObject(reader) as CIMKGTimeWindow; 
      this._eventsDefinitions = BinaryUtil.ReadCIMObject(reader) as CIMKGEventsDefinitions; 
      this._durativeEventsDurationConstraint = BinaryUtil.ReadCIMObject(reader) as CIMKGDurativeEventsDurationConstraint; 
      this._eventErrorHandling = BinaryUtil.ReadCIMObject(reader) as CIMKGEventErrorHandling; 
      this._consecutiveEventsRestrictions = BinaryUtil.ReadCIMObject(reader) as CIMKGConsecutiveEventsRestrictions; 
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only at the top level. Base classes are called with false so the
      // stream carries one type marker per object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(this._enabled, writer);
      // Convert.ToInt32 stores the enum's numeric value. Deserialize casts that Int32 back.
      writer.Write(Convert.ToInt32(this._kGPathTimeFlow));
      BinaryUtil.WriteCIMObject(this._timeWindow, writer);
      BinaryUtil.WriteCIMObject(this._eventsDefinitions, writer);
      BinaryUtil.WriteCIMObject(this._durativeEventsDurationConstraint, writer);
      BinaryUtil.WriteCIMObject(this._eventErrorHandling, writer);
      BinaryUtil.WriteCIMObject(this._consecutiveEventsRestrictions, writer);
    }
  }
}
