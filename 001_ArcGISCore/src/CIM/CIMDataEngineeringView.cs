/*
 * Defines the saved settings of a data engineering view as a CIMView. These cover the map URI, the
 * source filter and layout enums, display options (field aliases, row height, zoom percent),
 * statistic columns, field-type filters, per-field statistics, and three flags that show or hide
 * numeric, date-time and text statistics. Each setting can be written and read as XML, JSON and
 * binary. Every format handles the base view first and then these members in one fixed order. The
 * field initializers give the defaults that the JSON writer is also given, so the two must be kept
 * in step.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Events;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM data engineering view
  /// </summary>
  public class CIMDataEngineeringView : CIMView
  {
    private string _mapURI;
    private DataEngineeringSourceFilterType _sourceFilter;
    private bool _useFieldAliases;
    /// <summary>
    /// A newly constructed view starts with row height 21 and zoom 100. The same numbers are passed
    /// as defaults in the JSON Serialize. A binary or XML read replaces these values only when the
    /// member is present or, for binary, always.
    /// </summary>
    private int _rowHeight = 21;
    private int _zoomPercent = 100;
    private DataEngineeringViewLayoutType _layoutType;
    private CIMDataEngineeringStatisticColumn[] _columns;
    /// <summary>
    /// There are two parallel field-type filters: the Obsolete one uses ArcGIS.Core.Data.FieldType
    /// and the other uses esriFieldType. Both are carried separately in every format, in adjacent
    /// positions, and neither is derived from the other.
    /// </summary>
    private ArcGIS.Core.Data.FieldType[] _fieldTypeFilter;
    private esriFieldType[] _fieldTypeFilters;
    private CIMDataEngineeringFieldStatistics[] _fieldStatistics;
    /// <summary>
    /// The three statistics flags default to true, so every statistics category is shown on a new
    /// view until one is turned off.
    /// </summary>
    private bool _displayNumericStatistics = true;
    private bool _displayDateTimeStatistics = true;
    private bool _displayTextStatistics = true;

    public CIMDataEngineeringView()
    {
    }

    internal static Guid CLSID { get; } = new Guid("b05cb7a1-4f9a-4537-a48f-0bcf672f9632");

    public string MapURI
    {
      get { return _mapURI; }
      // Like every setter in this class, this stores the value and raises a change notice named
      // after the XML element, with no equality check. The readers assign fields directly and
      // raise no notices.
      set
      {
        _mapURI = value;
        RaisePropertyChanged(_xml_element_MapURI);
      }
    }

    public DataEngineeringSourceFilterType SourceFilter
    {
      get { return _sourceFilter; }
      set
      {
        _sourceFilter = value;
        RaisePropertyChanged(_xml_element_SourceFilter);
      }
    }

    public bool UseFieldAliases
    {
      get { return _useFieldAliases; }
      set
      {
        _useFieldAliases = value;
        RaisePropertyChanged(_xml_element_UseFieldAliases);
      }
    }

    public int RowHeight
    {
      get { return _rowHeight; }
      set
      {
        _rowHeight = value;
        RaisePropertyChanged(_xml_element_RowHeight);
      }
    }

    public int ZoomPercent
    {
      get { return _zoomPercent; }
      set
      {
        _zoomPercent = value;
        RaisePropertyChanged(_xml_element_ZoomPercent);
      }
    }

    public DataEngineeringViewLayoutType LayoutType
    {
      get { return _layoutType; }
      set
      {
        _layoutType = value;
        RaisePropertyChanged(_xml_element_LayoutType);
      }
    }

    public CIMDataEngineeringStatisticColumn[] Columns
    {
      get { return _columns; }
      set
      {
        _columns = value;
        RaisePropertyChanged(_xml_element_Columns);
      }
    }

    /// <summary>
    /// The Obsolete attribute only produces a compiler warning when callers use the property. The
    /// field is still read and written in XML, JSON and binary.
    /// </summary>
    [Obsolete("FieldTypeFilter is deprecated at 3.1. ")]
    public ArcGIS.Core.Data.FieldType[] FieldTypeFilter
    {
      get { return _fieldTypeFilter; }
      set
      {
        _fieldTypeFilter = value;
        RaisePropertyChanged(_xml_element_FieldTypeFilter);
      }
    }

    public esriFieldType[] FieldTypeFilters
    {
      get { return _fieldTypeFilters; }
      set
      {
        _fieldTypeFilters = value;
        RaisePropertyChanged(_xml_element_FieldTypeFilters);
      }
    }

    public CIMDataEngineeringFieldStatistics[] FieldStatistics
    {
      get { return _fieldStatistics; }
      set
      {
        _fieldStatistics = value;
        RaisePropertyChanged(_xml_element_FieldStatistics);
      }
    }

    public bool DisplayNumericStatistics
    {
      get { return _displayNumericStatistics; }
      set
      {
        _displayNumericStatistics = value;
        RaisePropertyChanged(_xml_element_DisplayNumericStatistics);
      }
    }

    public bool DisplayDateTimeStatistics
    {
      get { return _displayDateTimeStatistics; }
      set
      {
        _displayDateTimeStatistics = value;
        RaisePropertyChanged(_xml_element_DisplayDateTimeStatistics);
      }
    }

    public bool DisplayTextStatistics
    {
      get { return _displayTextStatistics; }
      set
      {
        _displayTextStatistics = value;
        RaisePropertyChanged(_xml_element_DisplayTextStatistics);
      }
    }

    #region Xml Support

    #region Member Names

    private const string _xml_element_MapURI = @"MapURI";
    private const string _xml_element_SourceFilter = @"SourceFilter";
    private const string _xml_element_UseFieldAliases = @"UseFieldAliases";
    private const string _xml_element_RowHeight = @"RowHeight";
    private const string _xml_element_ZoomPercent = @"ZoomPercent";
    private const string _xml_element_LayoutType = @"LayoutType";
    private const string _xml_element_Columns = @"Columns";
    private const string _xml_element_FieldTypeFilter = @"FieldTypeFilter";
    private const string _xml_element_FieldTypeFilters = @"FieldTypeFilters";
    private const string _xml_element_FieldStatistics = @"FieldStatistics";
    private const string _xml_element_DisplayNumericStatistics = @"DisplayNumericStatistics";
    private const string _xml_element_DisplayDateTimeStatistics = @"DisplayDateTimeStatistics";
    private const string _xml_element_DisplayTextStatistics = @"DisplayTextStatistics";

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base view gets the element first. Each branch after that matches one element name and
      // returns true. False means the element belongs to neither this class nor its bases.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MapURI)
      {
        this._mapURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SourceFilter)
      {
        this._sourceFilter = reader.ReadBasicElement<DataEngineeringSourceFilterType>();
        return true;
      }
      if (reader.Name == _xml_element_UseFieldAliases)
      {
        this._useFieldAliases = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_RowHeight)
      {
        this._rowHeight = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_ZoomPercent)
      {
        this._zoomPercent = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_LayoutType)
      {
        this._layoutType = reader.ReadBasicElement<DataEngineeringViewLayoutType>();
        return true;
      }
      if (reader.Name == _xml_element_Columns)
      {
        this._columns = reader.ReadCIMArrayElement<CIMDataEngineeringStatisticColumn>();
        return true;
      }
      if (reader.Name == _xml_element_FieldTypeFilter)
      {
        // The enum filters are read as simple arrays of values. Columns and FieldStatistics are
        // read as arrays of CIM objects because their entries are full CIMObject instances.
        this._fieldTypeFilter = reader.ReadCIMSimpleArrayElement<ArcGIS.Core.Data.FieldType>();
        return true;
      }
      if (reader.Name == _xml_element_FieldTypeFilters)
      {
        this._fieldTypeFilters = reader.ReadCIMSimpleArrayElement<esriFieldType>();
        return true;
      }
      if (reader.Name == _xml_element_FieldStatistics)
      {
        this._fieldStatistics = reader.ReadCIMArrayElement<CIMDataEngineeringFieldStatistics>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayNumericStatistics)
      {
        this._displayNumericStatistics = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayDateTimeStatistics)
      {
        this._displayDateTimeStatistics = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayTextStatistics)
      {
        this._displayTextStatistics = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base elements come first and then every member in declaration order. The XML reader
      // matches by name, so a reordered document still loads, but this writer always emits the
      // fixed order.
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_MapURI, this._mapURI, false);
      writer.WriteElement<DataEngineeringSourceFilterType>(_xml_element_SourceFilter, this._sourceFilter, false);
      writer.WriteElement<bool>(_xml_element_UseFieldAliases, this._useFieldAliases, false);
      writer.WriteElement<int>(_xml_element_RowHeight, this._rowHeight, false);
      writer.WriteElement<int>(_xml_element_ZoomPercent, this._zoomPercent, false);
      writer.WriteElement<DataEngineeringViewLayoutType>(_xml_element_LayoutType, this._layoutType, false);
      writer.WriteArrayElement<CIMDataEngineeringStatisticColumn>(_xml_element_Columns, this._columns, false);
      writer.WriteArrayElement<ArcGIS.Core.Data.FieldType>(_xml_element_FieldTypeFilter, this._fieldTypeFilter, false);
      writer.WriteArrayElement<esriFieldType>(_xml_element_FieldTypeFilters, this._fieldTypeFilters, false);
      writer.WriteArrayElement<CIMDataEngineeringFieldStatistics>(_xml_element_FieldStatistics, this._fieldStatistics, false);
      writer.WriteElement<bool>(_xml_element_DisplayNumericStatistics, this._displayNumericStatistics, false);
      writer.WriteElement<bool>(_xml_element_DisplayDateTimeStatistics, this._displayDateTimeStatistics, false);
      writer.WriteElement<bool>(_xml_element_DisplayTextStatistics, this._displayTextStatistics, false);
    }

    #endregion

    #region Json Support

    #region Member Names

    private const string _json_property_mapURI = @"mapURI";
    private const string _json_property_sourceFilter = @"sourceFilter";
    private const string _json_property_useFieldAliases = @"useFieldAliases";
    private const string _json_property_rowHeight = @"rowHeight";
    private const string _json_property_zoomPercent = @"zoomPercent";
    private const string _json_property_layoutType = @"layoutType";
    private const string _json_property_columns = @"columns";
    private const string _json_property_fieldTypeFilter = @"fieldTypeFilter";
    private const string _json_property_fieldTypeFilters = @"fieldTypeFilters";
    private const string _json_property_fieldStatistics = @"fieldStatistics";
    private const string _json_property_displayNumericStatistics = @"displayNumericStatistics";
    private const string _json_property_displayDateTimeStatistics = @"displayDateTimeStatistics";
    private const string _json_property_displayTextStatistics = @"displayTextStatistics";

    #endregion

    internal override void Serialize(JObject jsonObject, JsonSerializationSettings settings)
    {
      base.Serialize(jsonObject, settings);

      jsonObject.AddValueProperty(_json_property_mapURI, _mapURI, true);
      // Both enums are stored under their names through ToString on every save, with no default
      // check. An undefined numeric value such as 7 would be written as the string "7".
      jsonObject[_json_property_sourceFilter] = _sourceFilter.ToString();
      jsonObject.AddValueProperty(_json_property_useFieldAliases, _useFieldAliases, false, settings);
      // The defaults passed here (false, 21, 100, true) match the field initializers. A change to
      // an initializer needs the matching change here.
      jsonObject.AddValueProperty(_json_property_rowHeight, _rowHeight, 21, settings);
      jsonObject.AddValueProperty(_json_property_zoomPercent, _zoomPercent, 100, settings);
      jsonObject[_json_property_layoutType] = _layoutType.ToString();
      jsonObject.AddCIMObjectArrayProperty(_json_property_columns, _columns, settings);
      // Both filter arrays are written as enum arrays under separate names, "fieldTypeFilter" and
      // "fieldTypeFilters", so one letter distinguishes them in the JSON.
      jsonObject.AddEnumArrayProperty(_json_property_fieldTypeFilter, _fieldTypeFilter);
      jsonObject.AddEnumArrayProperty(_json_property_fieldTypeFilters, _fieldTypeFilters);
      jsonObject.AddCIMObjectArrayProperty(_json_property_fieldStatistics, _fieldStatistics, settings);
      jsonObject.AddValueProperty(_json_property_displayNumericStatistics, _displayNumericStatistics, true, settings);
      jsonObject.AddValueProperty(_json_property_displayDateTimeStatistics, _displayDateTimeStatistics, true, settings);
      jsonObject.AddValueProperty(_json_property_displayTextStatistics, _displayTextStatistics, true, settings);
    }

    internal override void Deserialize(JObject jsonObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jsonObject, settings);

      // Each member is passed by ref so that the helper can assign the field. Fields the helper
      // does not assign keep the values set by the initializers or by the earlier base work.
      jsonObject.TrySetSimpleMember<string>(_json_property_mapURI, ref _mapURI);
      // The two enum members go through the enum helper, which pairs with the name strings written
      // by Serialize.
      jsonObject.TrySetEnumMember<DataEngineeringSourceFilterType>(_json_property_sourceFilter, ref _sourceFilter);
      jsonObject.TrySetSimpleMember<bool>(_json_property_useFieldAliases, ref _useFieldAliases);
      jsonObject.TrySetSimpleMember<int>(_json_property_rowHeight, ref _rowHeight);
      jsonObject.TrySetSimpleMember<int>(_json_property_zoomPercent, ref _zoomPercent);
      jsonObject.TrySetEnumMember<DataEngineeringViewLayoutType>(_json_property_layoutType, ref _layoutType);
      jsonObject.TrySetCIMObjectArrayMember<CIMDataEngineeringStatisticColumn>(_json_property_columns, ref _columns, settings);
      jsonObject.TrySetEnumArrayMember<ArcGIS.Core.Data.FieldType>(_json_property_fieldTypeFilter, ref _fieldTypeFilter);
      jsonObject.TrySetEnumArrayMember<esriFieldType>(_json_property_fieldTypeFilters, ref _fieldTypeFilters);
      jsonObject.TrySetCIMObjectArrayMember<CIMDataEngineeringFieldStatistics>(_json_property_fieldStatistics, ref _fieldStatistics, settings);
      jsonObject.TrySetSimpleMember<bool>(_json_property_displayNumericStatistics, ref _displayNumericStatistics);
      jsonObject.TrySetSimpleMember<bool>(_json_property_displayDateTimeStatistics, ref _displayDateTimeStatistics);
      jsonObject.TrySetSimpleMember<bool>(_json_property_displayTextStatistics, ref _displayTextStatistics);
    }

    /// <summary>
    /// Deserialize a JSON string into a new instance of CIMDataEngineeringView
    /// </summary>
    /// <param name="json">JSON string representation of the target object</param>
    /// <param name="settings">Optional <see cref="JsonDeserializationSettings"/> to control deserialization</param>
    public static new CIMDataEngineeringView FromJson([NotNull] string json, [AllowNull] JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDataEngineeringView>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMDataEngineeringView to a JSON representation
    /// </summary>
    /// <param name="settings">Optional <see cref="JsonSerializationSettings"/> to control serialization</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this CIMDataEngineeringView
    /// </summary>
    public new CIMDataEngineeringView Clone()
    {
      return ProJsonUtils.Clone<CIMDataEngineeringView>(this);
    }
    #endregion

    #region Povider Support



    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout is positional and must match Serialize field by field. For example,
      // after the base data and the map URI string, a source filter of 2 is four bytes read by
      // ReadInt32. A variant bool follows, then row height (such as 21) and zoom (such as 100) as
      // two four-byte ints, and then the layout enum. The CLSID is not read here.
      base.Deserialize(reader);
      _mapURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // Enums travel as Int32 values, cast back to the enum type. A number outside the enum's
      // defined values is kept as is without an error.
      _sourceFilter = (DataEngineeringSourceFilterType)reader.ReadInt32();
      _useFieldAliases = reader.ReadVariantBool(true);
      _rowHeight = (int)reader.ReadInt32();
      _zoomPercent = (int)reader.ReadInt32();
      _layoutType = (DataEngineeringViewLayoutType)reader.ReadInt32();
      // These four arrays sit in this exact order: columns, the obsolete filter, the current
      // filter, then field statistics. Moving one shifts every later field in the stream.
      BinaryUtil.ReadCIMObjectArray(ref _columns, reader);
      BinaryUtil.ReadEnumArray(ref _fieldTypeFilter, reader);
      BinaryUtil.ReadEnumArray(ref _fieldTypeFilters, reader);
      BinaryUtil.ReadCIMObjectArray(ref _fieldStatistics, reader);
      // The three statistics flags close the record, in the order numeric, date-time, text.
      _displayNumericStatistics = reader.ReadVariantBool(true);
      _displayDateTimeStatistics = reader.ReadVariantBool(true);
      _displayTextStatistics = reader.ReadVariantBool(true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)//CIMDataEngineeringView
    {
      // Only the outermost call writes its CLSID. The base CIMView is serialized with false, so
      // one GUID precedes the whole object.
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_mapURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 turns each enum into the four-byte int that Deserialize reads back with
      // ReadInt32.
      writer.Write(Convert.ToInt32(_sourceFilter));
      BinaryUtil.WriteVariantBool(_useFieldAliases, writer);
      // Row height and zoom percent go out through BinaryWriter.Write(int) as four bytes each,
      // matching the two ReadInt32 calls in Deserialize.
      writer.Write(_rowHeight);
      writer.Write(_zoomPercent);
      writer.Write(Convert.ToInt32(_layoutType));
      BinaryUtil.WriteCIMObjectArray(_columns, writer);
      BinaryUtil.WriteEnumArray(_fieldTypeFilter, writer);
      BinaryUtil.WriteEnumArray(_fieldTypeFilters, writer);
      BinaryUtil.WriteCIMObjectArray(_fieldStatistics, writer);
      BinaryUtil.WriteVariantBool(_displayNumericStatistics, writer);
      BinaryUtil.WriteVariantBool(_displayDateTimeStatistics, writer);
      BinaryUtil.WriteVariantBool(_displayTextStatistics, writer);
    }

    #endregion

  }
}
