/*
 * Defines two abstract CIM bases: one holds the display settings of a table view, and the other
 * holds a version string and a build number. Every property setter stores its value and then
 * raises a change notification keyed by the matching XML element name. Each class saves and loads
 * its fields in three formats: XML, JSON and binary. Every read or write method first hands off to
 * the base class and then handles this class's own fields. The binary pair stores these fields by
 * position only, so reads must take them in exactly the order writes emit them.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using ArcGIS.Core.Data;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Definition for table views.
  /// </summary>
  public abstract class CIMTableView : CIMView
  {
    #region Xml Element Constants
    /// <summary>
    /// These XML element names are also the keys the setters pass to RaisePropertyChanged. Renaming
    /// one changes both the persisted XML tag and the key that change listeners receive.
    /// </summary>
    private const string _xml_element_FieldOrder = "FieldOrder";
    private const string _xml_element_SortInformation = "SortInformation";
    private const string _xml_element_SelectionMode = "SelectionMode";
    private const string _xml_element_HonorTime = "HonorTime";
    private const string _xml_element_FrozenFields = "FrozenFields";
    private const string _xml_element_ZoomLevel = "ZoomLevel";
    private const string _xml_element_FieldWidth = "FieldWidth";
    private const string _xml_element_DisplaySubtypeDomainDescriptions = "DisplaySubtypeDomainDescriptions";
    private const string _xml_element_QualifyJoinFieldNames = "QualifyJoinFieldNames";
    private const string _xml_element_Time = "Time";
    private const string _xml_element_HonorRange = "HonorRange";
    private const string _xml_element_Ranges = "Ranges";
    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_TimeRelation = "TimeRelation";
    private const string _xml_element_ShowOnlyContingentValueFields = "ShowOnlyContingentValueFields";
    private const string _xml_element_HighlightInvalidContingentValueFields = "HighlightInvalidContingentValueFields";
    private const string _xml_element_AutoPopulateContingentValueFields = "AutoPopulateContingentValueFields";
    private const string _xml_element_ColumnHeaderRowHeight = "ColumnHeaderRowHeight";
    private const string _xml_element_RowHeight = "RowHeight";
    #endregion
    #region Json Property Constants
    /// <summary>
    /// JSON keys are kept apart from the XML names, so either format's keys can change without
    /// touching the other. The binary format uses no names and depends only on field order.
    /// </summary>
    private const string _json_property_fieldOrder = "fieldOrder";
    private const string _json_property_sortInformation = "sortInformation";
    private const string _json_property_selectionMode = "selectionMode";
    private const string _json_property_honorTime = "honorTime";
    private const string _json_property_frozenFields = "frozenFields";
    private const string _json_property_zoomLevel = "zoomLevel";
    private const string _json_property_fieldWidth = "fieldWidth";
    private const string _json_property_displaySubtypeDomainDescriptions = "displaySubtypeDomainDescriptions";
    private const string _json_property_qualifyJoinFieldNames = "qualifyJoinFieldNames";
    private const string _json_property_time = "time";
    private const string _json_property_honorRange = "honorRange";
    private const string _json_property_ranges = "ranges";
    private const string _json_property_extent = "extent";
    private const string _json_property_timeRelation = "timeRelation";
    private const string _json_property_showOnlyContingentValueFields = "showOnlyContingentValueFields";
    private const string _json_property_highlightInvalidContingentValueFields = "highlightInvalidContingentValueFields";
    private const string _json_property_autoPopulateContingentValueFields = "autoPopulateContingentValueFields";
    private const string _json_property_columnHeaderRowHeight = "columnHeaderRowHeight";
    private const string _json_property_rowHeight = "rowHeight";
    #endregion
    #region Fields
    /// <summary>
    /// Backing fields. The serialization methods assign these directly, so loading bypasses the
    /// setters and raises no change notifications.
    /// </summary>
    private string _fieldOrder;
    /// <summary>
    /// May be null. A non-null value set through the property is the setter's own copy, not the
    /// caller's dictionary.
    /// </summary>
    private Dictionary<string, object> _sortInformation;
    private bool _selectionMode;
    private bool _honorTime;
    private int _frozenFields;
    private Int32 _zoomLevel;
    private Dictionary<string, object> _fieldWidth;
    private bool _displaySubtypeDomainDescriptions;
    private bool _qualifyJoinFieldNames;
    private TimeValue _time;
    /// <summary>
    /// Starts true, unlike the other flags, so a view that never sets or loads this member honors
    /// layer ranges. JSON serialization passes true as this field's default argument to match.
    /// </summary>
    private bool _honorRange = true;
    private CIMLayerRange[] _ranges;
    private ArcGIS.Core.Geometry.Envelope _extent;
    private esriTimeRelation _timeRelation;
    private bool _showOnlyContingentValueFields;
    private bool _highlightInvalidContingentValueFields;
    /// <summary>
    /// Also starts true, and its JSON default argument is true to match this initializer.
    /// </summary>
    private bool _autoPopulateContingentValueFields = true;
    private TableRowHeightType _columnHeaderRowHeight;
    private TableRowHeightType _rowHeight;
    #endregion

    #region Public Properties
    /// <summary>Order of the fields. </summary>
    public string FieldOrder
    {
      get => _fieldOrder;
      set
      {
        _fieldOrder = value;
        RaisePropertyChanged(_xml_element_FieldOrder);
      }
    }
    /// <summary>Sort order for the table. </summary>
    public IDictionary<string, object> SortInformation
    {
      // Returns the stored dictionary itself. Edits made through the returned reference change the
      // view without raising a property change.
      get => _sortInformation;
      set
      {
        // Copies the entries so that later edits to the caller's dictionary do not leak in. For
        // example, adding a key to the source after assignment leaves this view unchanged. The
        // copy is shallow, so reference-type values are still shared. Null is stored as null.
        _sortInformation = value == null
          ? null
          : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_SortInformation);
      }
    }
    /// <summary>Attribute table selection option. </summary>
    public bool SelectionMode
    {
      get => _selectionMode;
      set
      {
        _selectionMode = value;
        RaisePropertyChanged(_xml_element_SelectionMode);
      }
    }
    /// <summary>Honor time setting on view. </summary>
    public bool HonorTime
    {
      get => _honorTime;
      set
      {
        _honorTime = value;
        RaisePropertyChanged(_xml_element_HonorTime);
      }
    }
    /// <summary>The number of fields frozen in the attribute table view. </summary>
    public int FrozenFields
    {
      get => _frozenFields;
      set
      {
        _frozenFields = value;
        RaisePropertyChanged(_xml_element_FrozenFields);
      }
    }
    /// <summary>If the attribute table is open, and if a specific feature is zoomed to. </summary>
    public Int32 ZoomLevel
    {
      get => _zoomLevel;
      set
      {
        _zoomLevel = value;
        RaisePropertyChanged(_xml_element_ZoomLevel);
      }
    }
    /// <summary>Holds the column width values. </summary>
    public IDictionary<string, object> FieldWidth
    {
      get => _fieldWidth;
      set
      {
        // Same copy-on-set rule as SortInformation, while the getter still exposes the stored copy
        // directly.
        _fieldWidth = value == null
          ? null
          : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_FieldWidth);
      }
    }
    /// <summary>Display coded value domain descriptions instead of stored values. </summary>
    public bool DisplaySubtypeDomainDescriptions
    {
      get => _displaySubtypeDomainDescriptions;
      set
      {
        _displaySubtypeDomainDescriptions = value;
        RaisePropertyChanged(_xml_element_DisplaySubtypeDomainDescriptions);
      }
    }
    /// <summary>For attribute table view only. </summary>
    public bool QualifyJoinFieldNames
    {
      get => _qualifyJoinFieldNames;
      set
      {
        _qualifyJoinFieldNames = value;
        RaisePropertyChanged(_xml_element_QualifyJoinFieldNames);
      }
    }
    /// <summary>Time animation information for the view. </summary>
    public TimeValue Time
    {
      get => _time;
      set
      {
        _time = value;
        RaisePropertyChanged(_xml_element_Time);
      }
    }
    /// <summary>Honor layer ranges with view. </summary>
    public bool HonorRange
    {
      get => _honorRange;
      set
      {
        _honorRange = value;
        RaisePropertyChanged(_xml_element_HonorRange);
      }
    }
    /// <summary>Specifies layer range information for those layers with group or custom ranges. </summary>
    public CIMLayerRange[] Ranges
    {
      get => _ranges;
      set
      {
        // Unlike the dictionary properties, the array reference is stored as given. Later element
        // changes made by the caller show up here and raise no notification.
        _ranges = value;
        RaisePropertyChanged(_xml_element_Ranges);
      }
    }
    /// <summary>Default extent for attribute tables. </summary>
    public ArcGIS.Core.Geometry.Envelope Extent
    {
      get => _extent;
      set
      {
        _extent = value;
        RaisePropertyChanged(_xml_element_Extent);
      }
    }
    /// <summary>How the layer must be animated to display the data in the view. </summary>
    public esriTimeRelation TimeRelation
    {
      get => _timeRelation;
      set
      {
        _timeRelation = value;
        RaisePropertyChanged(_xml_element_TimeRelation);
      }
    }
    /// <summary>Should only those fields involved in a contingent value rule be displayed in the table view. </summary>
    public bool ShowOnlyContingentValueFields
    {
      get => _showOnlyContingentValueFields;
      set
      {
        _showOnlyContingentValueFields = value;
        RaisePropertyChanged(_xml_element_ShowOnlyContingentValueFields);
      }
    }
    /// <summary>Should fields with invalid cells be highlighted in the table view when contingent value results are viewed. </summary>
    public bool HighlightInvalidContingentValueFields
    {
      get => _highlightInvalidContingentValueFields;
      set
      {
        _highlightInvalidContingentValueFields = value;
        RaisePropertyChanged(_xml_element_HighlightInvalidContingentValueFields);
      }
    }
    /// <summary>Should fields involved in a contingent value rule be populated when a table view field is edited. </summary>
    public bool AutoPopulateContingentValueFields
    {
      get => _autoPopulateContingentValueFields;
      set
      {
        _autoPopulateContingentValueFields = value;
        RaisePropertyChanged(_xml_element_AutoPopulateContingentValueFields);
      }
    }
    /// <summary>Is the column header row height Tall or Standard. </summary>
    public TableRowHeightType ColumnHeaderRowHeight
    {
      get => _columnHeaderRowHeight;
      set
      {
        _columnHeaderRowHeight = value;
        RaisePropertyChanged(_xml_element_ColumnHeaderRowHeight);
      }
    }
    /// <summary>Is the row height Tall or Standard. </summary>
    public TableRowHeightType RowHeight
    {
      get => _rowHeight;
      set
      {
        _rowHeight = value;
        RaisePropertyChanged(_xml_element_RowHeight);
      }
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Method to process an xml element.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns>True if the element was recognized, false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first. If the base recognizes a name, the checks below are never
      // reached for it, so reusing a base element name here would make that branch dead.
      if (base.ReadXmlElement(reader))
        return true;

      // Each match assigns the backing field rather than the property, so reading XML raises no
      // property-change notifications.
      if (reader.Name == _xml_element_FieldOrder)
      {
        _fieldOrder = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_SortInformation)
      {
        // Sort information is read as a property set, the same shape WriteXmlElements emits
        // through WritePropertySet.
        _sortInformation = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_SelectionMode)
      {
        _selectionMode = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_HonorTime)
      {
        _honorTime = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_FrozenFields)
      {
        _frozenFields = reader.ReadBasicElement<Int32>();
        return true;
      }
      if (reader.Name == _xml_element_ZoomLevel)
      {
        _zoomLevel = reader.ReadBasicElement<Int32>();
        return true;
      }
      if (reader.Name == _xml_element_FieldWidth)
      {
        _fieldWidth = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_DisplaySubtypeDomainDescriptions)
      {
        _displaySubtypeDomainDescriptions = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_QualifyJoinFieldNames)
      {
        _qualifyJoinFieldNames = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Time)
      {
        // Time is read as an external element type, paired with the plain WriteElement call used
        // on output.
        _time = reader.ReadExternalElement<TimeValue>();
        return true;
      }
      if (reader.Name == _xml_element_HonorRange)
      {
        _honorRange = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Ranges)
      {
        // The ranges come back as a new array built from the element's children, replacing any
        // previous array.
        _ranges = reader.ReadCIMArrayElement<CIMLayerRange>();
        return true;
      }
      if (reader.Name == _xml_element_Extent)
      {
        // The extent is read through the geometry reader, matching WriteGeometryElement on output.
        _extent = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
      if (reader.Name == _xml_element_TimeRelation)
      {
        _timeRelation = reader.ReadBasicElement<esriTimeRelation>();
        return true;
      }
      if (reader.Name == _xml_element_ShowOnlyContingentValueFields)
      {
        _showOnlyContingentValueFields = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_HighlightInvalidContingentValueFields)
      {
        _highlightInvalidContingentValueFields = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_AutoPopulateContingentValueFields)
      {
        _autoPopulateContingentValueFields = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_ColumnHeaderRowHeight)
      {
        _columnHeaderRowHeight = reader.ReadBasicElement<TableRowHeightType>();
        return true;
      }
      if (reader.Name == _xml_element_RowHeight)
      {
        _rowHeight = reader.ReadBasicElement<TableRowHeightType>();
        return true;
      }
      // Returning false tells the caller the element belongs to neither this class nor its bases.
      // What happens to it next is up to the caller.
      return false;
    }
    /// <summary>
    /// Method to write xml child elements. 
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's own. The output order is the base fields,
      // then FieldOrder through RowHeight as listed here.
      base.WriteXmlElements(writer);

      // Every element in this method is written with the same trailing false argument. That
      // includes reference fields that may be null, such as an unset FieldOrder or Extent.
      writer.WriteElement(_xml_element_FieldOrder, _fieldOrder, false);    
      writer.WritePropertySet(_xml_element_SortInformation, _sortInformation, false);
      writer.WriteElement(_xml_element_SelectionMode, _selectionMode, false);    
      writer.WriteElement(_xml_element_HonorTime, _honorTime, false);    
      writer.WriteElement(_xml_element_FrozenFields, _frozenFields, false);    
      writer.WriteElement(_xml_element_ZoomLevel, _zoomLevel, false);    
      writer.WritePropertySet(_xml_element_FieldWidth, _fieldWidth, false);
      writer.WriteElement(_xml_element_DisplaySubtypeDomainDescriptions, _displaySubtypeDomainDescriptions, false);    
      writer.WriteElement(_xml_element_QualifyJoinFieldNames, _qualifyJoinFieldNames, false);
      writer.WriteElement(_xml_element_Time, _time, false);    
      writer.WriteElement(_xml_element_HonorRange, _honorRange, false);
      writer.WriteArrayElement<CIMLayerRange>(_xml_element_Ranges, _ranges, false);
      writer.WriteGeometryElement(_xml_element_Extent, _extent, false);
      writer.WriteElement(_xml_element_TimeRelation, _timeRelation, false);
      writer.WriteElement(_xml_element_ShowOnlyContingentValueFields, _showOnlyContingentValueFields, false);    
      writer.WriteElement(_xml_element_HighlightInvalidContingentValueFields, _highlightInvalidContingentValueFields, false);    
      writer.WriteElement(_xml_element_AutoPopulateContingentValueFields, _autoPopulateContingentValueFields, false);
      writer.WriteElement(_xml_element_ColumnHeaderRowHeight, _columnHeaderRowHeight, false);
      writer.WriteElement(_xml_element_RowHeight, _rowHeight, false);
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Internal method to serialize to a JSON object.
    /// </summary>
    /// <param name="jObject">The object.</param>
    /// <param name="settings">The serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // Debug.Assert runs only in debug builds, so release builds perform no null check at this
      // point.
      Debug.Assert(jObject != null);
        
      base.Serialize(jObject, settings);

      // Unlike the other value properties below, FieldOrder is added with true and without the
      // settings argument.
      jObject.AddValueProperty(_json_property_fieldOrder, _fieldOrder, true);
      jObject.AddDictionaryProperty(_json_property_sortInformation, _sortInformation, settings);
      // The third argument of each AddValueProperty call equals that field's initial value: false
      // for most flags, 0 for the integers, and true for HonorRange and
      // AutoPopulateContingentValueFields.
      jObject.AddValueProperty(_json_property_selectionMode, _selectionMode, false, settings);
      jObject.AddValueProperty(_json_property_honorTime, _honorTime, false, settings);
      jObject.AddValueProperty(_json_property_frozenFields, _frozenFields, 0, settings);
      jObject.AddValueProperty(_json_property_zoomLevel, _zoomLevel, 0, settings);
      jObject.AddDictionaryProperty(_json_property_fieldWidth, _fieldWidth, settings);
      jObject.AddValueProperty(_json_property_displaySubtypeDomainDescriptions, _displaySubtypeDomainDescriptions, false, settings);
      jObject.AddValueProperty(_json_property_qualifyJoinFieldNames, _qualifyJoinFieldNames, false, settings);
      jObject.AddCIMObjectProperty(_json_property_time, _time, settings);
      jObject.AddValueProperty(_json_property_honorRange, _honorRange, true, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_ranges, _ranges, settings);
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      // Enums are written as their names through ToString and assigned directly, so these three
      // keys appear in every output. A number with no named member is written as its digits, for
      // example "7".
      jObject[_json_property_timeRelation] = _timeRelation.ToString();
      jObject.AddValueProperty(_json_property_showOnlyContingentValueFields, _showOnlyContingentValueFields, false, settings);
      jObject.AddValueProperty(_json_property_highlightInvalidContingentValueFields, _highlightInvalidContingentValueFields, false, settings);
      jObject.AddValueProperty(_json_property_autoPopulateContingentValueFields, _autoPopulateContingentValueFields, true, settings);
      jObject[_json_property_columnHeaderRowHeight] = _columnHeaderRowHeight.ToString();
      jObject[_json_property_rowHeight] = _rowHeight.ToString();
    }
    /// <summary>
    /// Internal method to deserialize from a JSON object.
    /// </summary>
    /// <param name="jObject">The json object.</param>
    /// <param name="settings">The deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base members are read first. Each field is passed by ref so the helper can assign it in
      // place, and JSON lookup is by key, so the order of these calls does not affect the result.
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_fieldOrder, ref _fieldOrder);
      jObject.TrySetDictionaryMember(_json_property_sortInformation, ref _sortInformation, settings);
      jObject.TrySetSimpleMember(_json_property_selectionMode, ref _selectionMode);
      jObject.TrySetSimpleMember(_json_property_honorTime, ref _honorTime);
      jObject.TrySetSimpleMember(_json_property_frozenFields, ref _frozenFields);
      jObject.TrySetSimpleMember(_json_property_zoomLevel, ref _zoomLevel);
      jObject.TrySetDictionaryMember(_json_property_fieldWidth, ref _fieldWidth, settings);
      jObject.TrySetSimpleMember(_json_property_displaySubtypeDomainDescriptions, ref _displaySubtypeDomainDescriptions);
      jObject.TrySetSimpleMember(_json_property_qualifyJoinFieldNames, ref _qualifyJoinFieldNames);
      jObject.TrySetCIMObjectMember(_json_property_time, ref _time, settings);
      jObject.TrySetSimpleMember(_json_property_honorRange, ref _honorRange);
      jObject.TrySetCIMObjectArrayMember(_json_property_ranges, ref _ranges, settings);
      jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
      // Enum members use TrySetEnumMember, the counterpart of the ToString names written by
      // Serialize.
      jObject.TrySetEnumMember(_json_property_timeRelation, ref _timeRelation);
      jObject.TrySetSimpleMember(_json_property_showOnlyContingentValueFields, ref _showOnlyContingentValueFields);
      jObject.TrySetSimpleMember(_json_property_highlightInvalidContingentValueFields, ref _highlightInvalidContingentValueFields);
      jObject.TrySetSimpleMember(_json_property_autoPopulateContingentValueFields, ref _autoPopulateContingentValueFields);
      jObject.TrySetEnumMember(_json_property_columnHeaderRowHeight, ref _columnHeaderRowHeight);
      jObject.TrySetEnumMember(_json_property_rowHeight, ref _rowHeight);
    }
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary reading is positional. The base consumes its bytes first, then each field below is
      // read in the order Serialize(BinaryWriter) writes it. Adding, removing or reordering a line
      // on only one side shifts every later field.
      base.Deserialize(reader);

      // The character-count size type must match the writer's, or the string length and everything
      // after it are misread.
      _fieldOrder = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sortInformation = BinaryUtil.ReadPropertySet(reader);
      _selectionMode = BinaryUtil.ReadVariantBool(reader, true);
      _honorTime = BinaryUtil.ReadVariantBool(reader, true);
      _frozenFields = reader.ReadInt32();
      _zoomLevel = reader.ReadInt32();
      _fieldWidth = BinaryUtil.ReadPropertySet(reader);
      _displaySubtypeDomainDescriptions = BinaryUtil.ReadVariantBool(reader, true);
      _qualifyJoinFieldNames = BinaryUtil.ReadVariantBool(reader, true);
      // The as cast yields null instead of throwing when the object read is not a TimeValue.
      _time = BinaryUtil.ReadCIMObject(reader) as TimeValue;
      _honorRange = BinaryUtil.ReadVariantBool(reader, true);
      // These two helpers assign through ref instead of returning the value.
      BinaryUtil.ReadCIMObjectArray(ref _ranges, reader);
      BinaryUtil.ReadGeometry(ref _extent, reader);
      // The Int32 is cast without checking that it names a defined member, and C# keeps an
      // out-of-range number as is. Changing the enum's numeric values would change how stored data
      // reads back.
      _timeRelation = (esriTimeRelation)reader.ReadInt32();
      _showOnlyContingentValueFields = BinaryUtil.ReadVariantBool(reader, true);
      _highlightInvalidContingentValueFields = BinaryUtil.ReadVariantBool(reader, true);
      _autoPopulateContingentValueFields = BinaryUtil.ReadVariantBool(reader, true);
      // The two row-height enums are read as Int32 values in the same positions where Serialize
      // writes them.
      _columnHeaderRowHeight = (TableRowHeightType)reader.ReadInt32();
      _rowHeight = (TableRowHeightType)reader.ReadInt32();
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Base fields are written first, mirroring Deserialize(BinaryReader). The two methods must
      // list fields in the same order with the same encodings.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_fieldOrder, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WritePropertySet(_sortInformation, writer);
      BinaryUtil.WriteVariantBool(_selectionMode, writer);
      BinaryUtil.WriteVariantBool(_honorTime, writer);
      // These are plain Int32 writes, read back with ReadInt32 at the same positions.
      writer.Write(_frozenFields);
      writer.Write(_zoomLevel);
      BinaryUtil.WritePropertySet(_fieldWidth, writer);
      BinaryUtil.WriteVariantBool(_displaySubtypeDomainDescriptions, writer);
      BinaryUtil.WriteVariantBool(_qualifyJoinFieldNames, writer);
      BinaryUtil.WriteCIMObject(_time, writer);
      BinaryUtil.WriteVariantBool(_honorRange, writer);
      BinaryUtil.WriteCIMObjectArray(_ranges, writer);
      BinaryUtil.WriteGeometry(_extent, writer);
      // The enum goes out as its underlying Int32, which Deserialize casts straight back.
      writer.Write((int)_timeRelation);
      BinaryUtil.WriteVariantBool(_showOnlyContingentValueFields, writer);
      BinaryUtil.WriteVariantBool(_highlightInvalidContingentValueFields, writer);
      BinaryUtil.WriteVariantBool(_autoPopulateContingentValueFields, writer);
      writer.Write((int)_columnHeaderRowHeight);
      writer.Write((int)_rowHeight);
    }
    #endregion

  }
  /// <summary>
  /// Abstract base holding a version string and a build number. It follows the same pattern as the
  /// table view above: notifying setters, and XML, JSON and binary persistence that handles base
  /// fields before its own.
  /// </summary>
  public abstract class CIMVersion : CIMObject
  {
    /// <summary>
    /// Starts non-null, so a new instance has a version string before any set or load replaces it.
    /// </summary>
    private string _version = "3.7.0";
    #region Xml Element Constants
    private const string _xml_element_Version = "Version";
    private const string _xml_element_Build = "Build";
    #endregion
    #region Json Property Constants
    private const string _json_property_version = "version";
    private const string _json_property_build = "build";
    #endregion
    #region Fields
    private int _build;
    #endregion

    #region Public Properties
    /// <summary>Version number of the geodatabase. </summary>
    public string Version
    {
      get => _version;
      set
      {
        _version = value;
        RaisePropertyChanged(_xml_element_Version);
      }
    }
    /// <summary>Build number. </summary>
    public int Build
    {
      get => _build;
      set
      {
        _build = value;
        RaisePropertyChanged(_xml_element_Build);
      }
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Method to process an xml element.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns>True if the element was recognized, false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base is tried first, and only unrecognized names fall through to Version and Build.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Version)
      {
        // Assigns the field directly, so no property-change notification is raised while reading.
        _version = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_Build)
      {
        _build = reader.ReadBasicElement<Int32>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Method to write xml child elements. 
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // The version string is written before the build number, after all base elements.
      writer.WriteElement(_xml_element_Version, _version, false);    
      writer.WriteElement(_xml_element_Build, _build, false);    
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Internal method to serialize to a JSON object.
    /// </summary>
    /// <param name="jObject">The object.</param>
    /// <param name="settings">The serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      Debug.Assert(jObject != null);
      
      base.Serialize(jObject, settings);

      // Version goes through AddValueProperty, while Build is assigned through the indexer. The
      // build key therefore appears in every output, even when Build is 0.
      jObject.AddValueProperty(_json_property_version, _version, true);
      jObject[_json_property_build] = _build;
    }
    /// <summary>
    /// Internal method to deserialize from a JSON object.
    /// </summary>
    /// <param name="jObject">The json object.</param>
    /// <param name="settings">The deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Keys are looked up by name, so their order in the JSON object does not matter.
      jObject.TrySetSimpleMember(_json_property_version, ref _version);
      jObject.TrySetSimpleMember(_json_property_build, ref _build);
    }
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // Version then Build: the same order and string size type as Serialize(BinaryWriter) below.
      _version = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _build = reader.ReadInt32();
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      // Writes the character-count string first and then the Int32 build, the layout
      // Deserialize(BinaryReader) expects.
      BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_build);
    }
    #endregion

  }
}
