/*
 * Holds the settings of a timeline: its time units and start and end instants, swimlane display,
 * which map state (time slider, selection, extent, manual range) it honors, view type, binning
 * timespan, selection set URI, text symbol, theme and time indicator size. Each property setter
 * stores the value and raises a change notification named after the property. The same state can
 * be written and read in three formats: XML elements, a JSON object, and a positional binary
 * stream. Each format handles the members in the same order, and the binary reader and writer must
 * stay in step because the stream carries no member names. Clone produces a deep copy through the
 * JSON path.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A definition of a timeline.
  /// </summary>
  public class CIMTimeline : CIMDefinition
  {
    #region xml_constants
    private const string _xml_element_Units = "Units";
    private const string _xml_element_StartTime = "StartTime";
    private const string _xml_element_EndTime = "EndTime";
    private const string _xml_element_ShowSwimlanes = "ShowSwimlanes";
    private const string _xml_element_ShowSwimlaneLabels = "ShowSwimlaneLabels";
    private const string _xml_element_HonorTimeSlider = "HonorTimeSlider";
    private const string _xml_element_Expanded = "Expanded";
    private const string _xml_element_Swimlanes = "Swimlanes";
    private const string _xml_element_HonorSelection = "HonorSelection";
    private const string _xml_element_HonorExtent = "HonorExtent";
    private const string _xml_element_HonorRange = "HonorRange";
    private const string _xml_element_ViewType = "ViewType";
    private const string _xml_element_BinningTimespan = "BinningTimespan";
    private const string _xml_element_SelectionSetURI = "SelectionSetURI";
    private const string _xml_element_TimelineTextSymbol = "TimelineTextSymbol";
    private const string _xml_element_Theme = "Theme";
    private const string _xml_element_TimeIndicator = "TimeIndicator";
    #endregion

    #region json_constants
    // JSON
    private const string _json_property_units = "units";
    private const string _json_property_startTime = "startTime";
    private const string _json_property_endTime = "endTime";
    private const string _json_property_showSwimlanes = "showSwimlanes";
    private const string _json_property_showSwimlaneLabels = "showSwimlaneLabels";
    private const string _json_property_honorTimeSlider = "honorTimeSlider";
    private const string _json_property_expanded = "expanded";
    private const string _json_property_swimlanes = "swimlanes";
    private const string _json_property_honorSelection = "honorSelection";
    private const string _json_property_honorExtent = "honorExtent";
    private const string _json_property_honorRange = "honorRange";
    private const string _json_property_viewType = "viewType";
    private const string _json_property_binningTimespan = "binningTimespan";
    private const string _json_property_selectionSetURI = "selectionSetURI";
    private const string _json_property_timelineTextSymbol = "timelineTextSymbol";
    private const string _json_property_theme = "theme";
    private const string _json_property_timeIndicator = "timeIndicator";
    #endregion

    #region private members

    /// <summary>
    /// Decades is what a new instance starts with, and it stays that way when XML input has no
    /// Units element, because ReadXmlElement only assigns fields whose element it meets.
    /// </summary>
    private esriTimeUnits _units = esriTimeUnits.esriTimeUnitsDecades;
    private TimeInstant _startTime;
    private TimeInstant _endTime;
    private bool _showSwimlanes;
    private bool _showSwimlaneLabels;
    private bool _honorTimeSlider;
    /// <summary>
    /// Unlike the other booleans, Expanded starts as true, so XML input without an Expanded element
    /// yields an expanded timeline.
    /// </summary>
    private bool _expanded = true;
    private CIMTimelineSwimlane[] _swimlanes;
    private bool _honorSelection;
    private bool _honorExtent;
    private bool _honorRange;
    private TimelineViewType _viewType;
    /// <summary>
    /// BinningTimespan shares the type and the Decades default of Units but is stored, serialized
    /// and notified separately from it.
    /// </summary>
    private esriTimeUnits _binningTimespan = esriTimeUnits.esriTimeUnitsDecades;
    private string _selectionSetURI;
    private CIMTextSymbol _timelineTextSymbol;
    /// <summary>
    /// Dark and Medium are the values kept when XML input has no Theme or TimeIndicator element.
    /// </summary>
    private TimelineTheme _theme = TimelineTheme.Dark;
    private TimeIndicatorSize _timeIndicator = TimeIndicatorSize.Medium;

    #endregion

    /// <summary>
    /// Units for the timeline
    /// </summary>
    public esriTimeUnits Units
    {
      get { return _units; }
      set { _units = value; RaisePropertyChanged(nameof(Units)); }
    }

    /// <summary>
    /// Start Time
    /// </summary>
    public TimeInstant StartTime
    {
      get { return _startTime; }
      set { _startTime = value; RaisePropertyChanged(nameof(StartTime)); }
    }

    /// <summary>
    /// End Time
    /// </summary>
    public TimeInstant EndTime
    {
      get { return _endTime; }
      set { _endTime = value; RaisePropertyChanged(nameof(EndTime)); }
    }

    /// <summary>
    /// Whether to show swimlanes or not
    /// </summary>
    public bool ShowSwimlanes
    {
      get { return _showSwimlanes; }
      set { _showSwimlanes = value; RaisePropertyChanged(nameof(ShowSwimlanes)); }
    }

    /// <summary>
    /// Whether to show swimlane labels or not
    /// </summary>
    public bool ShowSwimlaneLabels
    {
      get { return _showSwimlaneLabels; }
      set { _showSwimlaneLabels = value; RaisePropertyChanged(nameof(ShowSwimlaneLabels)); }
    }

    /// <summary>
    /// Whether to honor map time slider
    /// </summary>
    public bool HonorTimeSlider
    {
      get { return _honorTimeSlider; }
      set { _honorTimeSlider = value; RaisePropertyChanged(nameof(HonorTimeSlider)); }
    }

    /// <summary>
    /// Whether the swimlane is expanded or collapsed in the timeline
    /// </summary>
    public bool Expanded
    {
      get { return _expanded; }
      set { _expanded = value; RaisePropertyChanged(nameof(Expanded)); }
    }

    /// <summary>
    /// An array of swimlanes that contain data from any number of horizontal cards
    /// </summary>
    public CIMTimelineSwimlane[] Swimlanes
    {
      // The getter hands out the stored array reference itself, so changing its elements in place
      // alters this object without raising PropertyChanged; only assigning a new array notifies.
      get { return _swimlanes; }
      set { _swimlanes = value; RaisePropertyChanged(nameof(Swimlanes)); }
    }

    /// <summary>
    /// Whether to honor map selection
    /// </summary>
    public bool HonorSelection
    {
      get { return _honorSelection; }
      set { _honorSelection = value; RaisePropertyChanged(nameof(HonorSelection)); }
    }

    /// <summary>
    /// Whether to honor map view extent
    /// </summary>
    public bool HonorExtent
    {
      get { return _honorExtent; }
      set { _honorExtent = value; RaisePropertyChanged(nameof(HonorExtent)); }
    }

    /// <summary>
    /// Whether to honor manual date range
    /// </summary>
    public bool HonorRange
    {
      get { return _honorRange; }
      set { _honorRange = value; RaisePropertyChanged(nameof(HonorRange)); }
    }

    /// <summary>
    /// The current view type of timeline
    /// </summary>
    public TimelineViewType ViewType
    {
      get { return _viewType; }
      set { _viewType = value; RaisePropertyChanged(nameof(ViewType)); }
    }

    /// <summary>
    /// The timespan used when in the binning view type is activated
    /// </summary>
    public esriTimeUnits BinningTimespan
    {
      get { return _binningTimespan; }
      set { _binningTimespan = value; RaisePropertyChanged(nameof(BinningTimespan)); }
    }

    /// <summary>
    /// URI of the selectionset in the ObjectStore
    /// </summary>
    public string SelectionSetURI
    {
      get { return _selectionSetURI; }
      set { _selectionSetURI = value; RaisePropertyChanged(nameof(SelectionSetURI)); }
    }

    /// <summary>
    /// Miscellaneous style settings for the timelines textsymbol
    /// </summary>
    public CIMTextSymbol TimelineTextSymbol
    {
      get { return _timelineTextSymbol; }
      set { _timelineTextSymbol = value; RaisePropertyChanged(nameof(TimelineTextSymbol)); }
    }

    /// <summary>
    /// Color theme of the timeline
    /// </summary>
    public TimelineTheme Theme
    {
      get { return _theme; }
      set { _theme = value; RaisePropertyChanged(nameof(Theme)); }
    }

    /// <summary>
    /// Size of the timeline's vertical line indicator
    /// </summary>
    public TimeIndicatorSize TimeIndicator
    {
      get { return _timeIndicator; }
      set { _timeIndicator = value; RaisePropertyChanged(nameof(TimeIndicator)); }
    }

    #region XML

    #region Reader
    /// <summary>
    /// Reads CIM object XML element
    /// </summary>
    /// <param name="reader">XML reader</param>
    /// <returns>True if the XML element has been read</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element; when it consumes one, this empty
      // branch skips all checks below and the method still returns true.
      if (base.ReadXmlElement(reader))
      {
      }
      else if (reader.Name == _xml_element_Units)
      {
        // Element names are matched with ordinal, case-sensitive string equality, so an element
        // spelled "units" would fall through to the final branch.
        _units = reader.ReadBasicElement<esriTimeUnits>();
      }
      else if (reader.Name == _xml_element_StartTime)
      {
        // StartTime and EndTime are read as external elements, while TimelineTextSymbol uses
        // ReadCIMElement and the swimlanes use the array reader; each field needs the reader call
        // that matches how the writer emitted it.
        _startTime = reader.ReadExternalElement<TimeInstant>();
      }
      else if (reader.Name == _xml_element_EndTime)
      {
        _endTime = reader.ReadExternalElement<TimeInstant>();
      }
      else if (reader.Name == _xml_element_ShowSwimlanes)
      {
        _showSwimlanes = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_ShowSwimlaneLabels)
      {
        _showSwimlaneLabels = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_HonorTimeSlider)
      {
        _honorTimeSlider = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_Expanded)
      {
        _expanded = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_Swimlanes)
      {
        _swimlanes = reader.ReadCIMArrayElement<CIMTimelineSwimlane>();
      }
      else if (reader.Name == _xml_element_HonorSelection)
      {
        _honorSelection = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_HonorExtent)
      {
        _honorExtent = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_HonorRange)
      {
        _honorRange = reader.ReadBasicElement<bool>();
      }
      else if (reader.Name == _xml_element_ViewType)
      {
        _viewType = reader.ReadBasicElement<TimelineViewType>();
      }
      else if (reader.Name == _xml_element_BinningTimespan)
      {
        _binningTimespan = reader.ReadBasicElement<esriTimeUnits>();
      }
      else if (reader.Name == _xml_element_SelectionSetURI)
      {
        _selectionSetURI = reader.ReadBasicElement<string>();
      }
      else if (reader.Name == _xml_element_TimelineTextSymbol)
      {
        _timelineTextSymbol = reader.ReadCIMElement<CIMTextSymbol>();
      }
      else if (reader.Name == _xml_element_Theme)
      {
        _theme = reader.ReadBasicElement<TimelineTheme>();
      }
      else if (reader.Name == _xml_element_TimeIndicator)
      {
        _timeIndicator = reader.ReadBasicElement<TimeIndicatorSize>();
      }
      else
      {
        // Returning false reports the element as unrecognised, leaving it to the caller to decide
        // what to do with it.
        return false;
      }
      return true;
    }
    #endregion

    #region Writer
    /// <summary>
    /// Writes CIM object XML element
    /// </summary>
    /// <param name="writer">XML writer</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base writes its elements first, so in the output they precede Units; the order of the
      // calls below is the order of the child elements.
      base.WriteXmlElements(writer);

      writer.WriteElement<esriTimeUnits>(_xml_element_Units, _units);
      writer.WriteElement(_xml_element_StartTime, _startTime);
      writer.WriteElement(_xml_element_EndTime, _endTime);
      writer.WriteElement<bool>(_xml_element_ShowSwimlanes, _showSwimlanes);
      writer.WriteElement<bool>(_xml_element_ShowSwimlaneLabels, _showSwimlaneLabels);
      writer.WriteElement<bool>(_xml_element_HonorTimeSlider, _honorTimeSlider);
      writer.WriteElement<bool>(_xml_element_Expanded, _expanded);
      // The swimlane array is written as one wrapper element named Swimlanes, which ReadXmlElement
      // reads back as a whole with ReadCIMArrayElement.
      writer.WriteArrayElement(_xml_element_Swimlanes, _swimlanes);
      writer.WriteElement<bool>(_xml_element_HonorSelection, _honorSelection);
      writer.WriteElement<bool>(_xml_element_HonorExtent, _honorExtent);
      writer.WriteElement<bool>(_xml_element_HonorRange, _honorRange);
      writer.WriteElement<TimelineViewType>(_xml_element_ViewType, _viewType);
      writer.WriteElement<esriTimeUnits>(_xml_element_BinningTimespan, _binningTimespan);
      writer.WriteElement<string>(_xml_element_SelectionSetURI, _selectionSetURI);
      writer.WriteElement(_xml_element_TimelineTextSymbol, _timelineTextSymbol);
      writer.WriteElement<TimelineTheme>(_xml_element_Theme, _theme);
      writer.WriteElement<TimeIndicatorSize>(_xml_element_TimeIndicator, _timeIndicator);
    }

    #endregion

    #endregion

    #region JSON

    #region Serializer
    /// <summary>
    /// Serializes CIM object to JSON.
    /// </summary>
    /// <param name="jObject">JSON object</param>
    /// <param name="settings">JSON serialization settings</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // Base members go into the same JObject before this class adds its own properties.
      base.Serialize(jObject, settings);

      //Required type/dataType members will only be serialized when called against explicit dataTypes
      jObject[_json_property_units] = _units.ToString();
      jObject.AddCIMObjectProperty(_json_property_startTime, _startTime, settings);
      jObject.AddCIMObjectProperty(_json_property_endTime, _endTime, settings);
      // The third argument passed for each boolean equals that field's initial value: false for
      // all of them except Expanded, which is passed true.
      jObject.AddValueProperty(_json_property_showSwimlanes, _showSwimlanes, false, settings);
      jObject.AddValueProperty(_json_property_showSwimlaneLabels, _showSwimlaneLabels, false, settings);
      jObject.AddValueProperty(_json_property_honorTimeSlider, _honorTimeSlider, false, settings);
      jObject.AddValueProperty(_json_property_expanded, _expanded, true, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_swimlanes, _swimlanes, settings);
      jObject.AddValueProperty(_json_property_honorSelection, _honorSelection, false, settings);
      jObject.AddValueProperty(_json_property_honorExtent, _honorExtent, false, settings);
      jObject.AddValueProperty(_json_property_honorRange, _honorRange, false, settings);
      // Enum members are stored unconditionally as their member names, such as "Dark" for Theme,
      // rather than as numbers; TrySetEnumMember in Deserialize reads them back by that form.
      jObject[_json_property_viewType] = _viewType.ToString();
      jObject[_json_property_binningTimespan] = _binningTimespan.ToString();
      // This is the only property added without the serialization settings; the true argument here
      // belongs to a string, not to a field default.
      jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
      jObject.AddCIMObjectProperty(_json_property_timelineTextSymbol, _timelineTextSymbol, settings);
      jObject[_json_property_theme] = _theme.ToString();
      jObject[_json_property_timeIndicator] = _timeIndicator.ToString();
    }
    #endregion

    #region Deserializer

    /// <summary>
    /// Deserializes CIM object from JSON.
    /// </summary>
    /// <param name="jObject">JSON object</param>
    /// <param name="settings">JSON deserialization settings</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // The base is populated first; the calls below then overwrite only this class's own fields.
      base.Deserialize(jObject, settings);

      //Required type/dataType members will only be deserialized when called against explicit dataTypes that match DataTypeEnum except for members of type object
      jObject.TrySetEnumMember<esriTimeUnits>(_json_property_units, ref _units);
      // CIM-typed members take the deserialization settings, while simple and enum members are
      // read without them, mirroring how Serialize wrote them.
      jObject.TrySetCIMObjectMember(_json_property_startTime, ref _startTime, settings);
      jObject.TrySetCIMObjectMember(_json_property_endTime, ref _endTime, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_showSwimlanes, ref _showSwimlanes);
      jObject.TrySetSimpleMember<bool>(_json_property_showSwimlaneLabels, ref _showSwimlaneLabels);
      jObject.TrySetSimpleMember<bool>(_json_property_honorTimeSlider, ref _honorTimeSlider);
      jObject.TrySetSimpleMember<bool>(_json_property_expanded, ref _expanded);
      jObject.TrySetCIMObjectArrayMember(_json_property_swimlanes, ref _swimlanes, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_honorSelection, ref _honorSelection);
      jObject.TrySetSimpleMember<bool>(_json_property_honorExtent, ref _honorExtent);
      jObject.TrySetSimpleMember<bool>(_json_property_honorRange, ref _honorRange);
      jObject.TrySetEnumMember<TimelineViewType>(_json_property_viewType, ref _viewType);
      jObject.TrySetEnumMember<esriTimeUnits>(_json_property_binningTimespan, ref _binningTimespan);
      jObject.TrySetSimpleMember<string>(_json_property_selectionSetURI, ref _selectionSetURI);
      jObject.TrySetCIMObjectMember(_json_property_timelineTextSymbol, ref _timelineTextSymbol, settings);
      jObject.TrySetEnumMember<TimelineTheme>(_json_property_theme, ref _theme);
      jObject.TrySetEnumMember<TimeIndicatorSize>(_json_property_timeIndicator, ref _timeIndicator);
    }
    #endregion
    /// <summary>
    /// Create a CIM object from JSON string.
    /// </summary>
    /// <param name="json">JSON string</param>
    /// <param name="settings">JSON deserialization settings</param>
    /// <returns>CIM object</returns>
    public static CIMTimeline FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parses the string and builds a new CIMTimeline through the Deserialize override above.
      return JsonUtils.FromJson<CIMTimeline>(json, settings);
    }

    /// <summary>
    /// Create a JSON sting for this object.
    /// </summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Produces the string through the JObject Serialize override, so the property names and
      // value forms are those used there.
      return JsonUtils.ToJson(this, settings);
    }


    /// <summary>
    /// Duplicate a CIM object by serializing to and from a JSON string.
    /// </summary>
    /// <remarks>
    /// All child CIM Objects are duplicated.
    /// </remarks>
    /// <returns>CIM Object</returns>
    public CIMTimeline Clone()
    {
      // The copy goes through JSON, so only state that Serialize writes and Deserialize reads
      // survives; anything left out of those methods would be missing from the clone.
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary
    /// <summary>
    /// This fixed GUID is what Serialize writes ahead of the fields to identify the concrete type
    /// in a binary stream; changing it would keep streams written before the change from being
    /// matched to this class.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("47C2786F-DCB0-447F-9EB4-28C96C5F8646");

    /// <summary>
    /// The GUID is not read here, so the stream must already be positioned just past it; reading
    /// starts with the base fields, then takes this class's fields in exactly the order Serialize
    /// writes them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The stored Int32 is cast straight to the enum with no range check, so any integer in the
      // stream becomes the field value as it is.
      _units = (esriTimeUnits)reader.ReadInt32();
      // With the as operator, an object read from the stream that is not a TimeInstant leaves the
      // field null instead of throwing.
      _startTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _endTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _showSwimlanes = BinaryUtil.ReadVariantBool(reader);
      _showSwimlaneLabels = BinaryUtil.ReadVariantBool(reader);
      _honorTimeSlider = BinaryUtil.ReadVariantBool(reader);
      _expanded = BinaryUtil.ReadVariantBool(reader);
      // The array is filled through the ref parameter rather than returned, so the helper assigns
      // _swimlanes directly.
      BinaryUtil.ReadCIMObjectArray(ref _swimlanes, reader);
      _honorSelection = BinaryUtil.ReadVariantBool(reader);
      _honorExtent = BinaryUtil.ReadVariantBool(reader);
      _honorRange = BinaryUtil.ReadVariantBool(reader);
      // ViewType and BinningTimespan come back as two consecutive Int32 values, in the same order
      // the writer emits them at 496 and 497.
      _viewType = (TimelineViewType)reader.ReadInt32();
      _binningTimespan = (esriTimeUnits)reader.ReadInt32();
      // The string is read with a character-count length prefix, the same size type the writer
      // uses at 498; using a different size type on one side would misread every field after it.
      _selectionSetURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The text symbol is read as a generic CIM object and narrowed to CIMTextSymbol, giving null
      // for any other type.
      _timelineTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMTextSymbol;
      _theme = (TimelineTheme)reader.ReadInt32();
      _timeIndicator = (TimeIndicatorSize)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; when this object is serialized as the base part
      // of a derived type, the derived class passes false and its own GUID stands for the whole
      // object.
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // Passing false keeps the base from writing its own GUID, so the stream holds exactly one
      // type marker followed by the base fields and then these.
      base.Serialize(writer, false);

      // Convert.ToInt32 turns each enum into the four-byte integer that Deserialize reads back
      // with ReadInt32 and casts to the enum.
      writer.Write(System.Convert.ToInt32(_units));
      BinaryUtil.WriteCIMObject(_startTime, writer);
      BinaryUtil.WriteCIMObject(_endTime, writer);
      BinaryUtil.WriteVariantBool(_showSwimlanes, writer);
      BinaryUtil.WriteVariantBool(_showSwimlaneLabels, writer);
      BinaryUtil.WriteVariantBool(_honorTimeSlider, writer);
      BinaryUtil.WriteVariantBool(_expanded, writer);
      // The swimlane array goes into the stream between Expanded and HonorSelection, matching the
      // read order at 464.
      BinaryUtil.WriteCIMObjectArray(_swimlanes, writer);
      BinaryUtil.WriteVariantBool(_honorSelection, writer);
      BinaryUtil.WriteVariantBool(_honorExtent, writer);
      BinaryUtil.WriteVariantBool(_honorRange, writer);
      writer.Write(System.Convert.ToInt32(_viewType));
      writer.Write(System.Convert.ToInt32(_binningTimespan));
      BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_timelineTextSymbol, writer);
      writer.Write(System.Convert.ToInt32(_theme));
      // TimeIndicator is the last value in this class's part of the stream; any new field has to
      // be added at the same position in both this method and Deserialize.
      writer.Write(System.Convert.ToInt32(_timeIndicator));
    }
    #endregion
  }
}
