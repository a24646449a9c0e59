using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Fully describes a route analysis network.
  /// </summary>
  public sealed class NARouteSolver : NADirectionsCapableSolverDefinition
  {
    #region XMLNames
    private const string XmlElementNameFindBestSequence = @"FindBestSequence";
    private const string XmlElementNamePreserveFirstStop = @"PreserveFirstStop";
    private const string XmlElementNamePreserveLastStop = @"PreserveLastStop";
    private const string XmlElementNameStartTime = @"StartTime";
    private const string XmlElementNameUseStartTime = @"UseStartTime";
    private const string XmlElementNameUseTimeWindows = @"UseTimeWindows";
    private const string JsonElementNameFindBestSequence = @"findBestSequence";
    private const string JsonElementNamePreserveFirstStop = @"preserveFirstStop";
    private const string JsonElementNamePreserveLastStop = @"preserveLastStop";
    private const string JsonElementNameStartTime = @"startTime";
    private const string JsonElementNameUseStartTime = @"useStartTime";
    private const string JsonElementNameUseTimeWindows = @"useTimeWindows";
    #endregion


    /// <summary>
    /// Indicates whether the order of stops in the route should be changed to achieve the most efficient route.
    /// </summary>
    public bool FindBestSequence
    {
      get { return _isFindBestSequenceMode; }
      set
      {
        _isFindBestSequenceMode = value;
        RaisePropertyChanged(XmlElementNameFindBestSequence);
      }
    }

    /// <summary>
    /// Indicates whether to keep the originally defined order of stops in the route (the Stop Sequence) and include it as the first stop
    /// in any returned routes.
    /// </summary>
    public bool PreserveFirstStop
    {
      get { return _isPreserveFirstStopMode; }
      set
      {
        _isPreserveFirstStopMode = value;
        RaisePropertyChanged(XmlElementNamePreserveFirstStop);
      }
    }

    /// <summary>
    /// Indicates whether to keep the originally defined order of stops in the route (the Stop Sequence)
    /// and include it as the last stop in any returned routes.
    /// </summary>
    public bool PreserveLastStop
    {
      get { return _isPreserveLastStopMode; }
      set
      {
        _isPreserveLastStopMode = value;
        RaisePropertyChanged(XmlElementNamePreserveLastStop);
      }
    }

    /// <summary>
    /// Indicates whether to honor the Stop Time Windows specified in the route's sorted stops collection.
    /// </summary>
    public bool UseTimeWindows
    {
      get { return _isUseTimeWindowsMode; }
      set
      {
        _isUseTimeWindowsMode = value;
        RaisePropertyChanged(XmlElementNameUseTimeWindows);
      }
    }

    /// <summary>
    /// <para>Indicates whether to create a <see cref="ArcGIS.Core.CIM.NATraversalResult"/> for the resulting route. </para>
    /// <para>If <see langword="true"/>, the
    /// <see cref="ArcGIS.Desktop.Analyst3D.Routes.CIMRouteResult.TraversalResult"/> property of
    /// <see cref="ArcGIS.Desktop.Analyst3D.Routes.CIMRouteResult"/> will return the result. </para>
    /// </summary>
    public bool CreateTraversalResult
    {
      get { return _isCreateTraversalResultMode; }
      set
      {
        _isCreateTraversalResultMode = value;
        RaisePropertyChanged(XmlElementNameCreateTraversalResult);
      }
    }

    /// <summary>
    /// Specifies whether lines are returned for the solved output network.
    /// </summary>
    public esriNAOutputLineType OutputLines
    {
      get { return _outputLinesEnumValue; }
      set
      {
        _outputLinesEnumValue = value;
        RaisePropertyChanged(XmlElementNameOutputLines);
      }
    }

    /// <summary>
    /// Indicates whether the <see cref="NARouteSolver.StartTime"/> is used.
    /// </summary>
    public bool UseStartTime
    {
      get { return _isUseStartTimeMode; }
      set
      {
        _isUseStartTimeMode = value;
        RaisePropertyChanged(XmlElementNameUseStartTime);
      }
    }

    /// <summary>
    /// The start date and time from which the to begin traversing the network. Valid values
    /// for the start time are [0:00, 23:59]. If you specify a time outside this range, the date will be updated
    /// accordingly. For example, 25:45 equates to 1:45 the next day. Similarly, a negative value, such as -6:45,
    /// equates to 17:15 of the preceding day.
    /// </summary>
    public System.DateTime StartTime
    {
      get { return _dateTime; }
      set
      {
        // The kind is forced to Unspecified so a local or UTC value passed in is stored as a plain
        // wall-clock time; whether it is UTC is carried separately by TimeOfDayIsUTC.
        _dateTime = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
        RaisePropertyChanged(XmlElementNameStartTime);
      }
    }

    /// <summary>
    /// Should the <see cref="NARouteSolver.StartTime"/> be converted to UTC timezone.
    /// </summary>
    public bool TimeOfDayIsUTC
    {
      get { return _isDateTimeUTC; }
      set
      {
        _isDateTimeUTC = value;
        RaisePropertyChanged(XmlElementNameTimeOfDayIsUTC);
      }
    }

    /// <summary>
    /// Describes the way that the <see cref="NARouteSolver.StartTime"/> will be used for the output stops.
    /// </summary>
    public esriNADateTimeSynchronizeUsage DateTimeSynchronizeUsage
    {
      get { return _synchronizationTypeOfDateTimeEnumValue; }
      set
      {
        _synchronizationTypeOfDateTimeEnumValue = value;
        RaisePropertyChanged(XmlElementNameDateTimeSynchronizeUsage);
      }
    }

    /// <summary>
    /// Determines if the <see cref="NARouteSolver.StartTime"/> should be set in UTC.
    /// </summary>
    public bool InputDateTimeFieldsAreUTC
    {
      get { return _isInputDateTimeFieldsAreUTC; }
      set
      {
        _isInputDateTimeFieldsAreUTC = value;
        RaisePropertyChanged(XmlElementNameInputDateTimeFieldsAreUTC);
      }
    }

    #region Private

    private bool _isFindBestSequenceMode;
    private bool _isPreserveFirstStopMode;
    private bool _isPreserveLastStopMode;
    private bool _isUseTimeWindowsMode;
    private bool _isCreateTraversalResultMode;
    private esriNAOutputLineType _outputLinesEnumValue;
    private bool _isUseStartTimeMode;
    /// <summary>
    /// Starts from the shared solver default rather than DateTime.MinValue, so an object that never
    /// reads a start time still writes a meaningful one.
    /// </summary>
    private System.DateTime _dateTime = NASolverDefinition.DefaultDateTime;
    private bool _isDateTimeUTC;
    private esriNADateTimeSynchronizeUsage _synchronizationTypeOfDateTimeEnumValue;
    private bool _isInputDateTimeFieldsAreUTC;

    /// <inheritdoc />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element; only names it does not claim are
      // matched here. Returning false tells the caller the element was not recognised.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameFindBestSequence)
      {
        _isFindBestSequenceMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNamePreserveFirstStop)
      {
        _isPreserveFirstStopMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNamePreserveLastStop)
      {
        _isPreserveLastStopMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNameUseTimeWindows)
      {
        _isUseTimeWindowsMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNameCreateTraversalResult)
      {
        _isCreateTraversalResultMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNameOutputLines)
      {
        _outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
        return true;
      }

      if (reader.Name == XmlElementNameUseStartTime)
      {
        _isUseStartTimeMode = reader.ReadBasicElement<bool>();
        return true;
      }

      // The stored kind is reset after reading for the same reason as in the setter, so a round
      // trip through XML never turns the value into a local or UTC time.
      if (reader.Name == XmlElementNameStartTime)
      {
        var readDateTime = reader.ReadBasicElement<System.DateTime>();
        // Assigned to the field directly, so loading raises no property-changed notification.
        _dateTime = System.DateTime.SpecifyKind(readDateTime, System.DateTimeKind.Unspecified);
        return true;
      }
      if (reader.Name == XmlElementNameTimeOfDayIsUTC)
      {
        _isDateTimeUTC = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == XmlElementNameDateTimeSynchronizeUsage)
      {
        _synchronizationTypeOfDateTimeEnumValue = reader.ReadBasicElement<esriNADateTimeSynchronizeUsage>();
        return true;
      }
      if (reader.Name == XmlElementNameInputDateTimeFieldsAreUTC)
      {
        _isInputDateTimeFieldsAreUTC = reader.ReadBasicElement<bool>();
        return true;
      }

      // Unknown element names fall through to false so the caller can skip them instead of failing
      // the whole read.
      return false;
    }

    /// <inheritdoc />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, so the element order on disk is base members followed by
      // these, in the order below.
      base.WriteXmlElements(writer);

      writer.WriteElement(XmlElementNameFindBestSequence, _isFindBestSequenceMode, false);
      writer.WriteElement(XmlElementNamePreserveFirstStop, _isPreserveFirstStopMode, false);
      writer.WriteElement(XmlElementNamePreserveLastStop, _isPreserveLastStopMode, false);
      writer.WriteElement(XmlElementNameUseTimeWindows, _isUseTimeWindowsMode, false);
      writer.WriteElement(XmlElementNameCreateTraversalResult, _isCreateTraversalResultMode, false);
      writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue, false);
      writer.WriteElement(XmlElementNameUseStartTime, _isUseStartTimeMode, false);
      // Written even when UseStartTime is false, so the time survives a round trip whatever the
      // flag says.
      writer.WriteElement(XmlElementNameStartTime, _dateTime, false);
      writer.WriteElement(XmlElementNameTimeOfDayIsUTC, _isDateTimeUTC, false);
      writer.WriteElement(XmlElementNameDateTimeSynchronizeUsage, _synchronizationTypeOfDateTimeEnumValue, false);
      writer.WriteElement(XmlElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC, false);
    }

    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(JsonElementNameFindBestSequence, _isFindBestSequenceMode, settings: settings);
      jObject.AddValueProperty(JsonElementNamePreserveFirstStop, _isPreserveFirstStopMode, settings: settings);
      jObject.AddValueProperty(JsonElementNamePreserveLastStop, _isPreserveLastStopMode, settings: settings);
      jObject.AddValueProperty(JsonElementNameUseTimeWindows, _isUseTimeWindowsMode, settings: settings);
      jObject.AddValueProperty(JsonElementNameCreateTraversalResult, _isCreateTraversalResultMode, settings: settings);
      // Enums are stored by name, not number, so the JSON text matches the names TrySetEnumMember
      // reads back.
      jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameUseStartTime, _isUseStartTimeMode, settings: settings);

      // Unlike the other members this call passes no settings, so the date is written the same way
      // whatever settings the caller supplies.
      jObject.AddValueProperty(JsonElementNameStartTime, _dateTime);
      jObject.AddValueProperty(JsonElementNameTimeOfDayIsUTC, _isDateTimeUTC, settings: settings);
      jObject.AddValueProperty(JsonElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC, settings: settings);
      jObject[JsonElementNameDateTimeSynchronizeUsage] = _synchronizationTypeOfDateTimeEnumValue.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call leaves its field unchanged when the key is missing, so absent members
      // keep their current value rather than being reset.
      jObject.TrySetSimpleMember<bool>(JsonElementNameFindBestSequence, ref _isFindBestSequenceMode);
      jObject.TrySetSimpleMember<bool>(JsonElementNamePreserveFirstStop, ref _isPreserveFirstStopMode);
      jObject.TrySetSimpleMember<bool>(JsonElementNamePreserveLastStop, ref _isPreserveLastStopMode);
      jObject.TrySetSimpleMember<bool>(JsonElementNameUseTimeWindows, ref _isUseTimeWindowsMode);
      jObject.TrySetSimpleMember<bool>(JsonElementNameCreateTraversalResult, ref _isCreateTraversalResultMode);
      jObject.TrySetEnumMember(JsonElementNameOutputLines, ref _outputLinesEnumValue);
      jObject.TrySetSimpleMember<bool>(JsonElementNameUseStartTime, ref _isUseStartTimeMode);
      jObject.TrySetSimpleMember<bool>(JsonElementNameTimeOfDayIsUTC, ref _isDateTimeUTC);

      // A temporary is used so that a missing or unreadable startTime leaves _dateTime as it was;
      // only a successful read replaces it, and then with its kind cleared.
      var tempStartTime = new System.DateTime();
      if (jObject.TrySetDateMember(JsonElementNameStartTime, ref tempStartTime))
      {
        _dateTime = System.DateTime.SpecifyKind(tempStartTime, System.DateTimeKind.Unspecified);
      }
      jObject.TrySetSimpleMember<bool>(JsonElementNameInputDateTimeFieldsAreUTC, ref _isInputDateTimeFieldsAreUTC);
      jObject.TrySetEnumMember(JsonElementNameDateTimeSynchronizeUsage, ref _synchronizationTypeOfDateTimeEnumValue);
    }

    /// Creates an object by deserializing the supplied json string.
    public new static NARouteSolver FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<NARouteSolver>(json, settings);
    }

    /// Creates a json string representation of this object.
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Binary

    /// <inheritdoc />
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary form delegates to a shared helper keyed by this type's CLSID; the member-by-member
      // readers above are not used here.
      Core.Internal.CIM.BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    /// <inheritdoc />
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      Core.Internal.CIM.BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    /// <inheritdoc />
    internal new static System.Guid CLSID { get; } = new System.Guid("1A8AA208-3D4A-420F-B82C-F58194A72CB0");
   #endregion
  }
}
