/*
 * Holds the settings of a closest facility solver and converts them to and from XML, JSON and a
 * binary form. Each property setter stores its value in a private field and raises a change
 * notification named after the property's XML element. The XML and JSON methods call the base
 * class first for the inherited settings, then read or write this class's fields. Two rules apply
 * across all formats: the time of day is always stored with an unspecified DateTimeKind, and the
 * cutoff is written only when it is set and positive.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Fully describes a closest facility analysis network.
  /// </summary>
  public sealed class NAClosestFacilitySolver : NADirectionsCapableSolverDefinition
  {
    #region XMLNames
    /// <summary>
    /// This name is used both as the XML element name and as the name passed to
    /// RaisePropertyChanged, so renaming it changes the XML format and the notification name
    /// together.
    /// </summary>
    private const string XmlElementNameDefaultTargetFacilityCount = @"DefaultTargetFacilityCount";
    private const string JsonElementNameDefaultTargetFacilityCount = @"defaultTargetFacilityCount";
    #endregion
    /// <summary>
    /// Fallback value passed to both conversion helpers in the DefaultCutoff setter; it also
    /// matches what GetValueOrDefault returns when no cutoff is stored.
    /// </summary>
    private const double SentinelDoubleValueForNull = 0.0d;
    /// <summary>
    /// The default number of facilities to locate.
    /// </summary>
    public int DefaultTargetFacilityCount
    {
      get { return _defaultTargetFacilityCount; }
      set
      {
        _defaultTargetFacilityCount = value;
        // Listeners receive the XML element name here, not the C# property name.
        RaisePropertyChanged(XmlElementNameDefaultTargetFacilityCount);
      }
    }

    /// <summary>
    /// The impedance value at which to stop searching.
    /// </summary>
    public object DefaultCutoff
    {
      // A null field reads back as a boxed 0.0, so callers cannot tell an unset cutoff from a
      // cutoff of zero through this getter.
      get { return _nullableDoubleDefaultCutoff.GetValueOrDefault(); }
      set
      {
        // The incoming object is first converted to a double, using 0.0 as the fallback, and the
        // result is then passed to ConvertToNullable with the same sentinel before being stored.
        _nullableDoubleDefaultCutoff = NASolverDefinition.ConvertToNullable(
          NASolverDefinition.ConvertToDouble(value, SentinelDoubleValueForNull),
          SentinelDoubleValueForNull);
        RaisePropertyChanged(XmlElementNameDefaultCutoff);
      }
    }

    /// <summary>
    /// Specifies the direction of travel between incidents and facilities.
    /// </summary>
    public esriNATravelDirection TravelDirection
    {
      get { return _travelDirectionEnumValue; }
      set
      {
        _travelDirectionEnumValue = value;
        RaisePropertyChanged(XmlElementNameTravelDirection);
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
    /// The time of day at which to begin or end the traversal.
    /// </summary>
    public System.DateTime TimeOfDay
    {
      get { return _dateTime; }
      set
      {
        // SpecifyKind changes only the Kind and keeps the ticks, so 10:00 given as UTC is stored
        // as 10:00 Unspecified; whether the time is UTC is held separately in TimeOfDayIsUTC.
        _dateTime = System.DateTime.SpecifyKind(value, System.DateTimeKind.Unspecified);
        RaisePropertyChanged(XmlElementNameTimeOfDay);
      }
    }

    /// <summary>
    /// Designates whether the <c>NATimeOfDay DateTime</c> property represents the arrival time or departure
    /// time at the first input location for the traversal.
    /// </summary>
    public esriNATimeOfDayUsage TimeOfDayUsage
    {
      get { return _timeOfDayUsageEnumValue; }
      set
      {
        _timeOfDayUsageEnumValue = value;
        RaisePropertyChanged(XmlElementNameTimeOfDayUsage);
      }
    }

    /// <summary>
    /// Determines if the <c>NATimeOfDay DateTime</c> property represents the UTC or local time zone.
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
    /// Describes the way that the NATimeOfDay DateTime property will be used for the output stops.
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


    #region Private
    private int _defaultTargetFacilityCount;

    /// <summary>
    /// Nullable so that an absent cutoff can be kept apart from a stored one; the JSON and XML
    /// writers leave the element out when this is null.
    /// </summary>
    private double? _nullableDoubleDefaultCutoff;

    private esriNATravelDirection _travelDirectionEnumValue;
    private bool _isCreateTraversalResultMode;
    private esriNAOutputLineType _outputLinesEnumValue;
    /// <summary>
    /// Starts at the shared default rather than DateTime.MinValue, so a solver that never has a
    /// time read or assigned still writes that default.
    /// </summary>
    private System.DateTime _dateTime = NASolverDefinition.DefaultDateTime;
    private esriNATimeOfDayUsage _timeOfDayUsageEnumValue;
    private bool _isDateTimeUTC;
    private esriNADateTimeSynchronizeUsage _synchronizationTypeOfDateTimeEnumValue;


    /// <inheritdoc />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element; a true result means it consumed the
      // element, and this class must not read it again.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameDefaultTargetFacilityCount)
      {
        _defaultTargetFacilityCount = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == XmlElementNameDefaultCutoff)
      {
        // Any value read here is stored as it is, including zero or a negative number, even though
        // such a value is dropped on the next write.
        _nullableDoubleDefaultCutoff = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == XmlElementNameTravelDirection)
      {
        _travelDirectionEnumValue = reader.ReadBasicElement<esriNATravelDirection>();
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

      if (reader.Name == XmlElementNameTimeOfDay)
      {
        // Convert to System.DateTime
        var readDateTime = reader.ReadBasicElement<System.DateTime>();
        // Applies the same Kind normalization as the TimeOfDay setter, so a value read from XML
        // matches one assigned through the property.
        _dateTime = System.DateTime.SpecifyKind(readDateTime, System.DateTimeKind.Unspecified);
        return true;
      }
      if (reader.Name == XmlElementNameTimeOfDayUsage)
      {
        _timeOfDayUsageEnumValue = reader.ReadBasicElement<esriNATimeOfDayUsage>();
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

      // Returning false tells the caller that no branch recognised the element. If the same
      // element appears more than once, each read overwrites the field and the last one wins.
      return false;
    }

    /// <inheritdoc />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this class's elements, which keeps the same order that
      // ReadXmlElement expects.
      base.WriteXmlElements(writer);

      writer.WriteElement(XmlElementNameDefaultTargetFacilityCount, _defaultTargetFacilityCount, false);
      // The cutoff is skipped when it is null or not positive. For example, a stored -5 or 0
      // produces no element, and reading that XML back leaves the field unset.
      if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > 0)
        writer.WriteElement(XmlElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value, false);
      writer.WriteElement(XmlElementNameTravelDirection, _travelDirectionEnumValue, false);
      writer.WriteElement(XmlElementNameCreateTraversalResult, _isCreateTraversalResultMode, false);
      writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue, false);
      writer.WriteElement(XmlElementNameTimeOfDay, _dateTime, false);
      writer.WriteElement(XmlElementNameTimeOfDayUsage, _timeOfDayUsageEnumValue, false);
      writer.WriteElement(XmlElementNameTimeOfDayIsUTC, _isDateTimeUTC, false);
      writer.WriteElement(XmlElementNameDateTimeSynchronizeUsage, _synchronizationTypeOfDateTimeEnumValue, false);
    }

    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(JsonElementNameDefaultTargetFacilityCount, _defaultTargetFacilityCount, settings: settings);
      if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > 0)
        jObject.AddValueProperty(JsonElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value, settings: settings);

      // Enums are written as their member names through ToString, not as numbers; TrySetEnumMember
      // reads them back in Deserialize.
      jObject[JsonElementNameTravelDirection] = _travelDirectionEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameCreateTraversalResult, _isCreateTraversalResultMode, settings: settings);
      jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();

      // Unlike the neighbouring calls, this one does not pass the serialization settings.
      jObject.AddValueProperty(JsonElementNameTimeOfDay, _dateTime);
      jObject[JsonElementNameTimeOfDayUsage] = _timeOfDayUsageEnumValue.ToString();
      jObject.AddValueProperty(JsonElementNameTimeOfDayIsUTC, _isDateTimeUTC, settings: settings);
      jObject[JsonElementNameDateTimeSynchronizeUsage] = _synchronizationTypeOfDateTimeEnumValue.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<int>(JsonElementNameDefaultTargetFacilityCount, ref _defaultTargetFacilityCount);
      // The cutoff is cleared before reading, so JSON without this key leaves it null instead of
      // keeping a cutoff from an earlier state of the object.
      _nullableDoubleDefaultCutoff = null;
      var tempDoubleDefaultCutoff = default(double);
      // The field is assigned only when TrySetSimpleMember reports success; the temporary value is
      // used in place of the nullable field.
      if (jObject.TrySetSimpleMember<double>(JsonElementNameDefaultCutoff, ref tempDoubleDefaultCutoff))
      {
        _nullableDoubleDefaultCutoff = tempDoubleDefaultCutoff;
      }
      jObject.TrySetEnumMember(JsonElementNameTravelDirection, ref _travelDirectionEnumValue);
      jObject.TrySetSimpleMember<bool>(JsonElementNameCreateTraversalResult, ref _isCreateTraversalResultMode);
      jObject.TrySetEnumMember(JsonElementNameOutputLines, ref _outputLinesEnumValue);
      jObject.TrySetSimpleMember<bool>(JsonElementNameTimeOfDayIsUTC, ref _isDateTimeUTC);

      var tempDateTime = new System.DateTime();
      // The date is read into a temporary so that its Kind can be reset to Unspecified before it
      // is stored, as in the setter and the XML reader.
      if (jObject.TrySetDateMember(JsonElementNameTimeOfDay, ref tempDateTime))
      {
        _dateTime = System.DateTime.SpecifyKind(tempDateTime, System.DateTimeKind.Unspecified);
      }
      jObject.TrySetEnumMember(JsonElementNameTimeOfDayUsage, ref _timeOfDayUsageEnumValue);
      jObject.TrySetEnumMember(JsonElementNameDateTimeSynchronizeUsage, ref _synchronizationTypeOfDateTimeEnumValue);
    }

    /// Creates an object by deserializing the supplied json string.
    public new static NAClosestFacilitySolver FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Declared with new so that the static call returns this class's type instead of the base
      // type.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<NAClosestFacilitySolver>(json, settings);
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
      // All binary reading is handed to the shared helper, which receives this instance to fill
      // in.
      Core.Internal.CIM.BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    /// <inheritdoc />
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Passes this class's CLSID, which hides the base class's identifier, so the binary form is
      // tagged with the closest facility solver's own GUID.
      Core.Internal.CIM.BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    /// <inheritdoc />
    internal new static System.Guid CLSID { get; } = new System.Guid("771F83D4-C698-4836-8222-C0B689A85827");
   #endregion
  }
}
