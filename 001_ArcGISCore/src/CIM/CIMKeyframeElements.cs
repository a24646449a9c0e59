/*
 * Holds the per-keyframe state of three animation element kinds: a surface's display settings, a
 * layer's time window, and a voxel layer's variable, filter range and plane sets. Each class moves
 * that state through three formats: XML, JSON and a binary stream. Every class uses the same
 * pattern. Private fields take their defaults from initializers, public setters store a value and
 * then raise a change notification, and per-format overrides call the base class first before
 * handling their own members. The readers assign backing fields directly, so loading raises no
 * notifications. Each writer must agree with its reader, and for the binary stream, which carries
 * no names, order alone keeps it readable.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  #region CIMKeyframeSurface
  /// <summary>
  /// Defines a keyframe element category for surface layers.
  /// </summary>
  public class CIMKeyframeSurface : CIMObject
  {
    #region fields

    // xml
    private const string _xml_element_SurfaceID = "SurfaceID";
    private const string _xml_element_Transition = "Transition";
    private const string _xml_element_VerticalExaggeration = "VerticalExaggeration";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_SwipeDirection = "SwipeDirection";
    private const string _xml_element_SwipePercent = "SwipePercent";
    private const string _xml_element_BaseSources = "BaseSources";

    // json
    private const string _json_property_surfaceID = "surfaceID";
    private const string _json_property_transition = "transition";
    private const string _json_property_verticalExaggeration = "verticalExaggeration";
    private const string _json_property_visible = "visible";
    private const string _json_property_swipeDirection = "swipeDirection";
    private const string _json_property_swipePercent = "swipePercent";
    private const string _json_property_baseSources = "baseSources";

    /// <summary>
    /// Backing fields. The initializer values (Linear, 1, true, 0) are what a new object holds, and
    /// they stay in place when the XML read finds no element for a member. _surfaceID and
    /// _baseSources start as null, and _swipeDirection starts at the enum's zero value.
    /// </summary>
    private string _surfaceID;
    private AnimationTransition _transition = AnimationTransition.Linear;
    private double _verticalExaggeration = 1;
    private bool _visible = true;
    private SwipeDirection _swipeDirection;
    private double _swipePercent = 0;
    private CIMKeyframeElevationSource[] _baseSources;
    #endregion

    #region properties
    /// <summary>
    /// Each setter stores the value without validation and then calls RaisePropertyChanged. No
    /// equality check is made, so assigning the same value again still raises the notification.
    /// </summary>
    public string SurfaceID
    {
      get
      {
        return _surfaceID;
      }
      set
      {
        _surfaceID = value;
        RaisePropertyChanged();
      }
    }

    public AnimationTransition Transition
    {
      get
      {
        return _transition;
      }
      set
      {
        _transition = value;
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// Any double is accepted, including zero or negative. The starting value of 1 is also the
    /// value passed beside this field to AddValueProperty in the JSON writer.
    /// </summary>
    public double VerticalExaggeration
    {
      get
      {
        return _verticalExaggeration;
      }
      set
      {
        _verticalExaggeration = value;
        RaisePropertyChanged();
      }
    }
    public bool Visible
    {
      get
      {
        return _visible;
      }
      set
      {
        _visible = value;
        RaisePropertyChanged();
      }
    }
    public SwipeDirection SwipeDirection
    {
      get
      {
        return _swipeDirection;
      }
      set
      {
        _swipeDirection = value;
        RaisePropertyChanged();
      }
    }
    /// <summary>
    /// No range is enforced here; the value is stored exactly as given.
    /// </summary>
    public double SwipePercent
    {
      get
      {
        return _swipePercent;
      }
      set
      {
        _swipePercent = value;
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// The getter returns the stored array itself, and the setter keeps the caller's reference.
    /// Changing an element in place therefore alters this object without raising a notification;
    /// only assigning a whole new array raises one.
    /// </summary>
    public CIMKeyframeElevationSource[] BaseSources
    {
      get
      {
        return _baseSources;
      }
      set
      {
        _baseSources = value;
        RaisePropertyChanged();
      }
    }
    #endregion
    #region CIMObject
    #region Xml
    /// <summary>
    /// Called once per child element. The base class gets the first chance, and true from it means
    /// an inherited element was consumed. Otherwise the current name is compared with exact,
    /// case-sensitive string equality against each element name. The first match reads the value
    /// into its backing field and returns true. False tells the caller the element is unknown here,
    /// and every field keeps its value. For example, VerticalExaggeration stays 1 when its element
    /// is absent.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader) == true)
        return true;
      if (reader.Name == _xml_element_SurfaceID)
      {
        _surfaceID = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Transition)
      {
        _transition = reader.ReadBasicElement<AnimationTransition>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalExaggeration)
      {
        _verticalExaggeration = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SwipeDirection)
      {
        _swipeDirection = reader.ReadBasicElement<SwipeDirection>();
        return true;
      }
      if (reader.Name == _xml_element_SwipePercent)
      {
        _swipePercent = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_BaseSources)
      {
        _baseSources = reader.ReadCIMArrayElement<CIMKeyframeElevationSource>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the inherited elements first, then each member. ReadXmlElement matches by name, not
    /// position, so it does not depend on this order, but each name written must equal the one it
    /// checks.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_SurfaceID, _surfaceID);
      writer.WriteElement(_xml_element_Transition, _transition);
      writer.WriteElement(_xml_element_VerticalExaggeration, _verticalExaggeration);
      writer.WriteElement(_xml_element_Visible, _visible);
      writer.WriteElement(_xml_element_SwipeDirection, _swipeDirection);
      writer.WriteElement(_xml_element_SwipePercent, _swipePercent);
      writer.WriteArrayElement(_xml_element_BaseSources, _baseSources);
    }
    #endregion
    #region Json

    /// <summary>
    /// The two enums are written as their ToString() names on every call. Renaming an enum member
    /// therefore changes the JSON text that TrySetEnumMember later has to parse. The number and
    /// bool members go through AddValueProperty with their initializer values (1, true, 0) as the
    /// third argument. The string instead gets true and no settings.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_surfaceID, _surfaceID, true);
      jObject[_json_property_transition] = _transition.ToString();
      jObject.AddValueProperty(_json_property_verticalExaggeration, _verticalExaggeration, 1, settings);
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      jObject[_json_property_swipeDirection] = _swipeDirection.ToString();
      jObject.AddValueProperty(_json_property_swipePercent, _swipePercent, 0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_baseSources, _baseSources, settings);
    }

    /// <summary>
    /// Reads each member under the same property name the serializer uses. Each backing field is
    /// passed by ref, so the helpers assign it directly and the property setters, with their
    /// notifications, are bypassed.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_surfaceID, ref _surfaceID);
      jObject.TrySetEnumMember(_json_property_transition, ref _transition);
      jObject.TrySetSimpleMember(_json_property_verticalExaggeration, ref _verticalExaggeration);
      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
      jObject.TrySetEnumMember(_json_property_swipeDirection, ref _swipeDirection);
      jObject.TrySetSimpleMember(_json_property_swipePercent, ref _swipePercent);
      jObject.TrySetCIMObjectArrayMember(_json_property_baseSources, ref _baseSources, settings);
    }

    #endregion
    #endregion
    #region CIMBase
    #region IToJson
    /// <summary>
    /// Declared with new to hide the base FromJson, so callers get a CIMKeyframeSurface without
    /// casting. JsonUtils does the parsing.
    /// </summary>
    public static new CIMKeyframeSurface FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKeyframeSurface>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Typed wrapper over ProJsonUtils.Clone, so the copy comes back as a CIMKeyframeSurface.
    /// </summary>
    public CIMKeyframeSurface Clone()
    {
      return ProJsonUtils.Clone<CIMKeyframeSurface>(this);
    }
    #endregion
    #region Binary
    /// <summary>
    /// Reads the inherited part first, then this class's members in exactly the order Serialize
    /// writes them. The stream has no names, so adding, removing or reordering a member on only one
    /// side misreads every value after it. Enums arrive as Int32 and are cast back, and the cast
    /// does not check the number against the enum's defined members. No CLSID is read here, even
    /// though Serialize may write one first.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _surfaceID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _transition = (AnimationTransition)reader.ReadInt32();
      _verticalExaggeration = reader.ReadDouble();
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      _swipeDirection = (SwipeDirection)reader.ReadInt32();
      _swipePercent = reader.ReadDouble();
      BinaryUtil.ReadCIMObjectArray(ref _baseSources, reader);
    }

    /// <summary>
    /// When writeCLSID is true the class GUID goes out ahead of all data. The base is then called
    /// with writeCLSID false, leaving this class's GUID at the head of the record. Enums are
    /// written through Convert.ToInt32, so the stream records their numbers, not their names.
    /// Reordering an enum's members would change how existing data reads back.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
       BinaryUtil.WriteString(_surfaceID, writer, BinaryUtil.StringSizeType.CharacterCount);
       writer.Write(Convert.ToInt32(_transition));
       writer.Write(_verticalExaggeration);
       BinaryUtil.WriteVariantBool(_visible, writer);
       writer.Write(Convert.ToInt32(_swipeDirection));
       writer.Write(_swipePercent);
       BinaryUtil.WriteCIMObjectArray(_baseSources, writer);
    }

    /// <summary>
    /// Fixed GUID that Serialize writes at the head of this class's binary record. Changing it
    /// changes every record the class writes.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("C98AFA87-8424-4223-A495-FF9A6BE3A690");

    #endregion
    #endregion
  }
  #endregion

  #region CIMKeyframeTime
  /// <summary>
  /// Defines a keyframe element category animation the layer time.
  /// </summary>
  public class CIMKeyframeTime : CIMObject
  {
    #region fields

    // xml
    private const string _xml_element_Time = "Time";
    private const string _xml_element_TimeRelation = "TimeRelation";
    private const string _xml_element_EndTimeTransition = "EndTimeTransition";
    private const string _xml_element_StartTimeTransition = "StartTimeTransition";

    // json
    private const string _json_property_time = "time";
    private const string _json_property_timeRelation = "timeRelation";
    private const string _json_property_endTimeTransition = "endTimeTransition";
    private const string _json_property_startTimeTransition = "startTimeTransition";

    /// <summary>
    /// _time holds a TimeExtent reference and starts null. Both transition fields start as Stepped,
    /// and _timeRelation starts at its enum's zero value. These values remain when the XML read
    /// finds no element for them.
    /// </summary>
    private TimeExtent _time; 
    private esriTimeRelation _timeRelation;
    private AnimationTransition _endTimeTransition = AnimationTransition.Stepped;
    private AnimationTransition _startTimeTransition = AnimationTransition.Stepped;

    #endregion

    #region properties
    /// <summary>
    /// Stores the reference given. Later changes made to that TimeExtent through another reference
    /// are shared with this object and raise no notification here.
    /// </summary>
    public TimeExtent Time
    {
      get
      {
        return _time;
      }
      set
      {
        _time = value;
        RaisePropertyChanged();
      }
    }

    public esriTimeRelation TimeRelation
    {
      get
      {
        return _timeRelation;
      }
      set
      {
        _timeRelation = value;
        RaisePropertyChanged();
      }
    }
    public AnimationTransition EndTimeTransition
    {
      get
      {
        return _endTimeTransition;
      }
      set
      {
        _endTimeTransition = value;
        RaisePropertyChanged();
      }
    }
    public AnimationTransition StartTimeTransition
    {
      get
      {
        return _startTimeTransition;
      }
      set
      {
        _startTimeTransition = value;
        RaisePropertyChanged();
      }
    }
    #endregion

    #region CIMObject
    #region Xml
    /// <summary>
    /// Same shape as the other readers: the base is tried first, then each name is matched exactly.
    /// The one difference is that the TimeExtent is read with ReadExternalElement, while the enums
    /// use ReadBasicElement. An unmatched name returns false and changes nothing.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader) == true)
        return true;
      if (reader.Name == _xml_element_Time)
      {
        _time = reader.ReadExternalElement<TimeExtent>();
        return true;
      }
      if (reader.Name == _xml_element_TimeRelation)
      {
        _timeRelation = reader.ReadBasicElement<esriTimeRelation>();
        return true;
      }
      if (reader.Name == _xml_element_EndTimeTransition)
      {
        _endTimeTransition = reader.ReadBasicElement<AnimationTransition>();
        return true;
      }
      if (reader.Name == _xml_element_StartTimeTransition)
      {
        _startTimeTransition = reader.ReadBasicElement<AnimationTransition>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Inherited elements come first, then the time extent and the three enums. The reader matches
    /// by name, so only the names, not this order, must stay in step with ReadXmlElement.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Time, _time);
      writer.WriteElement(_xml_element_TimeRelation, _timeRelation);
      writer.WriteElement(_xml_element_EndTimeTransition, _endTimeTransition);
      writer.WriteElement(_xml_element_StartTimeTransition, _startTimeTransition);
    }
    #endregion
    #region Json

    /// <summary>
    /// The time extent is added as a nested object through AddCIMObjectProperty. All three enums
    /// are written as their names with no default argument, so they appear in every output.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_time, _time, settings);
      jObject[_json_property_timeRelation] = _timeRelation.ToString();
      jObject[_json_property_endTimeTransition] = _endTimeTransition.ToString();
      jObject[_json_property_startTimeTransition] = _startTimeTransition.ToString();
    }

    /// <summary>
    /// Fills the fields by ref under the serializer's property names. The nested time object is
    /// rebuilt with the same settings passed in.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_time, ref _time, settings);
      jObject.TrySetEnumMember(_json_property_timeRelation, ref _timeRelation);
      jObject.TrySetEnumMember(_json_property_endTimeTransition, ref _endTimeTransition);
      jObject.TrySetEnumMember(_json_property_startTimeTransition, ref _startTimeTransition);
    }

    #endregion
    #endregion
    #region CIMBase
    #region IToJson
    /// <summary>
    /// Hides the base FromJson so the result is typed as CIMKeyframeTime.
    /// </summary>
    public static new CIMKeyframeTime FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKeyframeTime>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKeyframeTime Clone()
    {
      return ProJsonUtils.Clone<CIMKeyframeTime>(this);
    }
    #endregion
    #region Binary
    /// <summary>
    /// The as cast sets _time to null when the object read back is not a TimeExtent, rather than
    /// throwing. The three enums then follow as Int32 values in the order Serialize writes them.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _time = BinaryUtil.ReadCIMObject(reader) as TimeExtent;
      _timeRelation = (esriTimeRelation)reader.ReadInt32();
      _endTimeTransition = (AnimationTransition)reader.ReadInt32();
      _startTimeTransition = (AnimationTransition)reader.ReadInt32();
    }

    /// <summary>
    /// Writes the optional GUID, then the base part without one, then the time object and the three
    /// enums as Int32. This order must match Deserialize exactly.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
       BinaryUtil.WriteCIMObject(_time, writer);
       writer.Write(Convert.ToInt32(_timeRelation));
       writer.Write(Convert.ToInt32(_endTimeTransition));
       writer.Write(Convert.ToInt32(_startTimeTransition));
    }

    /// <summary>
    /// GUID written at the head of this class's binary record; changing it changes every record
    /// written.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("F95A1314-0D21-4ACD-B7C3-986ABECA0CD1");

    #endregion
    #endregion
  }
  #endregion

  #region CIMKeyframeVoxelLayer
  /// <summary>
  /// Defines a keyframe element category for voxel layers.
  /// </summary>
  public class CIMKeyframeVoxelLayer : CIMKeyframeLayer
  {
    #region fields

    // xml
    private const string _xml_element_VariableName = "VariableName";
    private const string _xml_element_ShowSurface = "ShowSurface";
    private const string _xml_element_DataFilterMax = "DataFilterMax";
    private const string _xml_element_DataFilterMin = "DataFilterMin";
    private const string _xml_element_Isosurfaces = "Isosurfaces";
    private const string _xml_element_Sections = "Sections";
    private const string _xml_element_LockedSections = "LockedSections";
    private const string _xml_element_Slices= "Slices";

    // json
    private const string _json_property_variableName = "variableName";
    private const string _json_property_showSurface = "showSurface";
    private const string _json_property_dataFilterMax = "dataFilterMax";
    private const string _json_property_dataFilterMin = "dataFilterMin";
    private const string _json_property_isosurfaces = "isosurfaces";
    private const string _json_property_sections = "sections";
    private const string _json_property_lockedSections = "lockedSections";
    private const string _json_property_slices = "slices";

    /// <summary>
    /// _showSurface starts true. The two filter bounds start at 0.0, and the string and all four
    /// arrays start null. Each stays that way when the XML read does not find its element.
    /// </summary>
    private string _variableName;
    private bool _showSurface = true;
    private double _dataFilterMax;
    private double _dataFilterMin;
    private CIMIsosurface[] _isosurfaces;
    private CIMKeyframeVoxelPlane[] _sections;
    private CIMKeyframeVoxelPlane[] _lockedSections;
    private CIMKeyframeVoxelPlane[] _slices;

    #endregion

    #region properties
    public string VariableName
    {
      get
      {
        return _variableName;
      }
      set
      {
        _variableName = value;
        RaisePropertyChanged();
      }
    }

    public bool ShowSurface
    {
      get
      {
        return _showSurface;
      }
      set
      {
        _showSurface = value;
        RaisePropertyChanged();
      }
    }
    /// <summary>
    /// Neither bound's setter compares against the other, so a maximum below the minimum is stored
    /// as given.
    /// </summary>
    public double DataFilterMax
    {
      get
      {
        return _dataFilterMax;
      }
      set
      {
        _dataFilterMax = value;
        RaisePropertyChanged();
      }
    }
    public double DataFilterMin
    {
      get
      {
        return _dataFilterMin;
      }
      set
      {
        _dataFilterMin = value;
        RaisePropertyChanged();
      }
    }
    public CIMIsosurface[] Isosurfaces
    {
      get
      {
        return _isosurfaces;
      }
      set
      {
        _isosurfaces = value;
        RaisePropertyChanged();
      }
    }
    /// <summary>
    /// Sections, LockedSections and Slices share the element type CIMKeyframeVoxelPlane but are
    /// separate arrays. Each array is read and written under its own name and position. Swapping
    /// two of them in any reader or writer would move planes between sets with no error.
    /// </summary>
    public CIMKeyframeVoxelPlane[] Sections
    {
      get
      {
        return _sections;
      }
      set
      {
        _sections = value;
        RaisePropertyChanged();
      }
    }
    public CIMKeyframeVoxelPlane[] LockedSections
    {
      get
      {
        return _lockedSections;
      }
      set
      {
        _lockedSections = value;
        RaisePropertyChanged();
      }
    }
    public CIMKeyframeVoxelPlane[] Slices
    {
      get
      {
        return _slices;
      }
      set
      {
        _slices = value;
        RaisePropertyChanged();
      }
    }
    #endregion
    #region CIMObject
    #region Xml
    /// <summary>
    /// The CIMKeyframeLayer reader runs first, so inherited layer elements are consumed before
    /// these names are checked. Each match replaces the field outright. A second element with the
    /// same name overwrites the first, and arrays are not merged.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader) == true)
        return true;
      if (reader.Name == _xml_element_VariableName)
      {
        _variableName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ShowSurface)
      {
        _showSurface = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DataFilterMax)
      {
        _dataFilterMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_DataFilterMin)
      {
        _dataFilterMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Isosurfaces)
      {
        _isosurfaces = reader.ReadCIMArrayElement<CIMIsosurface>();
        return true;
      }
      if (reader.Name == _xml_element_Sections)
      {
        _sections = reader.ReadCIMArrayElement<CIMKeyframeVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_LockedSections)
      {
        _lockedSections = reader.ReadCIMArrayElement<CIMKeyframeVoxelPlane>();
        return true;
      }
      if (reader.Name == _xml_element_Slices)
      {
        _slices = reader.ReadCIMArrayElement<CIMKeyframeVoxelPlane>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Base layer elements are written first, then the voxel members. The three plane arrays go
    /// through WriteArrayElement under their own names.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_VariableName, _variableName);
      writer.WriteElement(_xml_element_ShowSurface, _showSurface);
      writer.WriteElement(_xml_element_DataFilterMax, _dataFilterMax);
      writer.WriteElement(_xml_element_DataFilterMin, _dataFilterMin);
      writer.WriteArrayElement(_xml_element_Isosurfaces, _isosurfaces);
      writer.WriteArrayElement(_xml_element_Sections, _sections);
      writer.WriteArrayElement(_xml_element_LockedSections, _lockedSections);
      writer.WriteArrayElement(_xml_element_Slices, _slices);
    }
    #endregion
    #region Json

    /// <summary>
    /// Base layer properties come first. Both filter bounds pass 0 as the third argument of
    /// AddValueProperty, matching their starting value, and the four arrays go through
    /// AddCIMObjectArrayProperty with the caller's settings.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
  
      jObject.AddValueProperty(_json_property_variableName, _variableName, true);
      jObject.AddValueProperty(_json_property_showSurface, _showSurface, true, settings);
      jObject.AddValueProperty(_json_property_dataFilterMax, _dataFilterMax, 0, settings);
      jObject.AddValueProperty(_json_property_dataFilterMin, _dataFilterMin, 0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_isosurfaces, _isosurfaces, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_sections, _sections, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_lockedSections, _lockedSections, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_slices, _slices, settings);
  }

  /// <summary>
  /// Mirrors the serializer by name. Each array helper assigns the field through ref, so a null or
  /// replaced array lands directly in the backing field without a notification.
  /// </summary>
  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_variableName, ref _variableName);
      jObject.TrySetSimpleMember(_json_property_showSurface, ref _showSurface);
      jObject.TrySetSimpleMember(_json_property_dataFilterMax, ref _dataFilterMax);
      jObject.TrySetSimpleMember(_json_property_dataFilterMin, ref _dataFilterMin);
      jObject.TrySetCIMObjectArrayMember(_json_property_isosurfaces, ref _isosurfaces, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_sections, ref _sections, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_lockedSections, ref _lockedSections, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_slices, ref _slices, settings);
    }

    #endregion
    #endregion
    #region CIMBase
    #region IToJson
    /// <summary>
    /// Hides the inherited FromJson so callers receive a CIMKeyframeVoxelLayer.
    /// </summary>
    public static new CIMKeyframeVoxelLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKeyframeVoxelLayer>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKeyframeVoxelLayer Clone()
    {
      return ProJsonUtils.Clone<CIMKeyframeVoxelLayer>(this);
    }
    #endregion
    #region Binary
    /// <summary>
    /// The base CIMKeyframeLayer data is read first because Serialize writes it first. The voxel
    /// members follow: the string, the bool, the two doubles (max before min), then the four arrays
    /// in the order isosurfaces, sections, locked sections, slices. Reading max and min the other
    /// way round would silently swap the bounds.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _variableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _showSurface = BinaryUtil.ReadVariantBool(reader, true);
      _dataFilterMax = reader.ReadDouble();
      _dataFilterMin = reader.ReadDouble();
      BinaryUtil.ReadCIMObjectArray(ref _isosurfaces, reader);
      BinaryUtil.ReadCIMObjectArray(ref _sections, reader);
      BinaryUtil.ReadCIMObjectArray(ref _lockedSections, reader);
      BinaryUtil.ReadCIMObjectArray(ref _slices, reader);
    }

    /// <summary>
    /// Writes the optional GUID, the base layer part without a GUID, then the voxel members in the
    /// order Deserialize reads them. Any change here must be made there too.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
       BinaryUtil.WriteString(_variableName, writer, BinaryUtil.StringSizeType.CharacterCount);
       BinaryUtil.WriteVariantBool(_showSurface, writer);
       writer.Write(_dataFilterMax);
       writer.Write(_dataFilterMin);
       BinaryUtil.WriteCIMObjectArray(_isosurfaces, writer);
       BinaryUtil.WriteCIMObjectArray(_sections, writer);
       BinaryUtil.WriteCIMObjectArray(_lockedSections, writer);
       BinaryUtil.WriteCIMObjectArray(_slices, writer);
    }

    /// <summary>
    /// GUID written at the head of this class's binary record; changing it changes every record
    /// written.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("1D5B2BDA-52F6-476E-ADE1-E87DFE76E2A1");
    #endregion
    #endregion
  }
  #endregion
}
