/*
 * Holds the settings of a bar chart series (bar grouping, size, orientation, category order, time
 * binning, null handling and a moving-average overlay) and converts them to and from XML, JSON and
 * a binary stream. Each property setter stores into a private field and raises a change
 * notification, while all three formats read and write the fields directly, so loading an object
 * raises no notifications. Every reader and writer first delegates to the CIMChartSeries base and
 * then handles this class's fourteen instance fields. The binary reader and writer must list those
 * fields in the same order, and the JSON writer repeats some field initializer values as defaults,
 * so a new field or a changed default has to be mirrored in each place.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Extends CIMChartSeries, so every serialization override here calls the base first and then
  /// adds only the bar-specific fields after the inherited ones.
  /// </summary>
  public class CIMChartBarSeries : CIMChartSeries
  {
    #region Member Variables

    /// <summary>
    /// XML element names; ReadXmlElement compares them with reader.Name by exact, case-sensitive
    /// string equality, so each must match what WriteXmlElements emits.
    /// </summary>
    private const string _xml_element_MultipleBarType = @"MultipleBarType";
    private const string _xml_element_BarSize = @"BarSize";
    private const string _xml_element_FillSymbolProperties = @"FillSymbolProperties";
    private const string _xml_element_VerticalOrientation = @"VerticalOrientation";
    private const string _xml_element_SortedCategoryValues = @"SortedCategoryValues";
    private const string _xml_element_TimeBinningProperties = @"TimeBinningProperties";
    private const string _xml_element_NullPolicy = @"NullPolicy";
    private const string _xml_element_MatchLayerSymbology = @"MatchLayerSymbology";
    private const string _xml_element_ShowNullCategory = @"ShowNullCategory";
    private const string _xml_element_NullCategoryFillSymbolProperties = @"NullCategoryFillSymbolProperties";
    private const string _xml_element_NullCategoryLabel = @"NullCategoryLabel";
    private const string _xml_element_ShowMovingAverage = @"ShowMovingAverage";
    private const string _xml_element_MovingAverageLineSymbolProperties = @"MovingAverageLineSymbolProperties";
    private const string _xml_element_MovingAveragePeriod = @"MovingAveragePeriod";

    /// <summary>
    /// JSON property names, written and read with camelCase spelling that differs from the XML
    /// element names.
    /// </summary>
    private const string _json_property_multipleBarType = "multipleBarType";
    private const string _json_property_barSize = "barSize";
    private const string _json_property_fillSymbolProperties = "fillSymbolProperties";
    private const string _json_property_verticalOrientation = "verticalOrientation";
    private const string _json_property_sortedCategoryValues = "sortedCategoryValues";
    private const string _json_property_timeBinningProperties = "timeBinningProperties";
    private const string _json_property_nullPolicy = "nullPolicy";
    private const string _json_property_matchLayerSymbology = "matchLayerSymbology";
    private const string _json_property_showNullCategory = "showNullCategory";
    private const string _json_property_nullCategoryFillSymbolProperties = "nullCategoryFillSymbolProperties";
    private const string _json_property_nullCategoryLabel = "nullCategoryLabel";
    private const string _json_property_showMovingAverage = "showMovingAverage";
    private const string _json_property_movingAverageLineSymbolProperties = "movingAverageLineSymbolProperties";
    private const string _json_property_movingAveragePeriod = "movingAveragePeriod";

    /// <summary>
    /// Initial values set here are the state of a newly constructed object, and BarSize,
    /// VerticalOrientation and MovingAveragePeriod repeat theirs as the default arguments in the
    /// JSON Serialize method.
    /// </summary>
    private ChartMultiBarType _multipleBarType = ChartMultiBarType.SideBySide;

    /// <summary>
    /// Initialized to 90, the same value passed as the default to AddValueProperty for barSize in
    /// Serialize.
    /// </summary>
    private int _barSize = 90;

    private CIMChartFillSymbolProperties _fillSymbolProperties;

    /// <summary>
    /// Starts as true, unlike the other bool fields, and Serialize passes true as its JSON default
    /// to match.
    /// </summary>
    private bool _verticalOrientation = true;

    /// <summary>
    /// Stored by reference: the getter hands out this same array, so changing its elements changes
    /// this object without any change notification.
    /// </summary>
    private string[] _sortedCategoryValues;

    private CIMChartTimeBinningProperties _timeBinningProperties;

    /// <summary>
    /// Has no initializer, so a new object holds the enum value whose underlying number is zero.
    /// </summary>
    private ChartNullPolicy _nullPolicy;

    private bool _matchLayerSymbology;

    private bool _showNullCategory;

    private CIMChartFillSymbolProperties _nullCategoryFillSymbolProperties;

    private string _nullCategoryLabel;

    private bool _showMovingAverage;

    private CIMChartLineSymbolProperties _movingAverageLineSymbolProperties;

    /// <summary>
    /// Held as a long but written to JSON as a double with default 7.0, and written to the binary
    /// stream as eight bytes.
    /// </summary>
    private long _movingAveragePeriod = 7L;

    /// <summary>
    /// Static identifier shared by every instance, exposed through CLSID and written ahead of the
    /// object's data when Serialize(BinaryWriter) is asked to write it.
    /// </summary>
    private static Guid _clsid = new Guid("2EAFB7A1-60B7-48FD-B888-0DFE2DF97E4F");
    #endregion

    #region Properties
    /// <summary>
    /// Each setter assigns and then raises a notification with no equality check, so setting the
    /// current value again still notifies listeners.
    /// </summary>
    public ChartMultiBarType MultipleBarType
    {
      get { return _multipleBarType; }
      set
      {
        _multipleBarType = value;
        RaisePropertyChanged(nameof(MultipleBarType));
      }
    }

    public int BarSize
    {
      get { return _barSize; }
      set
      {
        _barSize = value;
        RaisePropertyChanged(nameof(BarSize));
      }
    }

    public CIMChartFillSymbolProperties FillSymbolProperties
    {
      get { return _fillSymbolProperties; }
      set
      {
        _fillSymbolProperties = value;
        RaisePropertyChanged(nameof(FillSymbolProperties));
      }
    }

    public bool VerticalOrientation
    {
      get { return _verticalOrientation; }
      set
      {
        _verticalOrientation = value;
        RaisePropertyChanged(nameof(VerticalOrientation));
      }
    }

    /// <summary>
    /// Replacing the whole array raises a notification; editing entries of the array returned by
    /// the getter does not.
    /// </summary>
    public string[] SortedCategoryValues
    {
      get { return _sortedCategoryValues; }
      set
      {
        _sortedCategoryValues = value;
        RaisePropertyChanged(nameof(SortedCategoryValues));
      }
    }

    public CIMChartTimeBinningProperties TimeBinningProperties
    {
      get { return _timeBinningProperties; }
      set
      {
        _timeBinningProperties = value;
        RaisePropertyChanged(nameof(TimeBinningProperties));
      }
    }

    public ChartNullPolicy NullPolicy
    {
      get { return _nullPolicy; }
      set
      {
        _nullPolicy = value;
        RaisePropertyChanged(nameof(NullPolicy));
      }
    }

    public bool MatchLayerSymbology
    {
      get { return _matchLayerSymbology; }
      set
      {
        _matchLayerSymbology = value;
        RaisePropertyChanged(nameof(MatchLayerSymbology));
      }
    }

    public bool ShowNullCategory
    {
      get { return _showNullCategory; }
      set
      {
        _showNullCategory = value;
        RaisePropertyChanged(nameof(ShowNullCategory));
      }
    }

    public CIMChartFillSymbolProperties NullCategoryFillSymbolProperties
    {
      get { return _nullCategoryFillSymbolProperties; }
      set
      {
        _nullCategoryFillSymbolProperties = value;
        RaisePropertyChanged(nameof(NullCategoryFillSymbolProperties));
      }
    }

    public string NullCategoryLabel
    {
      get { return _nullCategoryLabel; }
      set
      {
        _nullCategoryLabel = value;
        RaisePropertyChanged(nameof(NullCategoryLabel));
      }
    }

    public bool ShowMovingAverage
    {
      get { return _showMovingAverage; }
      set
      {
        _showMovingAverage = value;
        RaisePropertyChanged(nameof(ShowMovingAverage));
      }
    }

    public CIMChartLineSymbolProperties MovingAverageLineSymbolProperties
    {
      get { return _movingAverageLineSymbolProperties; }
      set
      {
        _movingAverageLineSymbolProperties = value;
        RaisePropertyChanged(nameof(MovingAverageLineSymbolProperties));
      }
    }

    /// <summary>
    /// No range check is applied, so zero or negative values are stored and serialized as given.
    /// </summary>
    public long MovingAveragePeriod
    {
      get { return _movingAveragePeriod; }
      set
      {
        _movingAveragePeriod = value;
        RaisePropertyChanged(nameof(MovingAveragePeriod));
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Handles one XML element per call: returns true when the base class or this class recognized
    /// reader.Name and consumed the element, and false so the caller can deal with an unknown
    /// element.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base gets the first chance, so an element name it recognizes is never matched against
      // this class's names.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MultipleBarType)
      {
        _multipleBarType = reader.ReadBasicElement<ChartMultiBarType>();
        return true;
      }

      if (reader.Name == _xml_element_BarSize)
      {
        _barSize = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_FillSymbolProperties)
      {
        _fillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_VerticalOrientation)
      {
        _verticalOrientation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SortedCategoryValues)
      {
        _sortedCategoryValues = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_TimeBinningProperties)
      {
        _timeBinningProperties = reader.ReadCIMElement<CIMChartTimeBinningProperties>();
        return true;
      }

      if (reader.Name == _xml_element_NullPolicy)
      {
        _nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();
        return true;
      }

      if (reader.Name == _xml_element_MatchLayerSymbology)
      {
        _matchLayerSymbology = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowNullCategory)
      {
        _showNullCategory = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_NullCategoryFillSymbolProperties)
      {
        _nullCategoryFillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_NullCategoryLabel)
      {
        _nullCategoryLabel = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ShowMovingAverage)
      {
        _showMovingAverage = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_MovingAverageLineSymbolProperties)
      {
        _movingAverageLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MovingAveragePeriod)
      {
        _movingAveragePeriod = reader.ReadBasicElement<long>();
        return true;
      }

      // Reached only when no name above matched; nothing is read from the reader in that case.
      return false;
    }

    /// <summary>
    /// Writes the base elements first and then every field of this class, including null object and
    /// array fields, which are passed to the writer helpers as they are.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_MultipleBarType, _multipleBarType);
      writer.WriteElement(_xml_element_BarSize, _barSize);
      writer.WriteElement(_xml_element_FillSymbolProperties, _fillSymbolProperties);
      writer.WriteElement(_xml_element_VerticalOrientation, _verticalOrientation);
      writer.WriteArrayElement(_xml_element_SortedCategoryValues, _sortedCategoryValues);
      writer.WriteElement(_xml_element_TimeBinningProperties, _timeBinningProperties);
      writer.WriteElement(_xml_element_NullPolicy, _nullPolicy);
      writer.WriteElement(_xml_element_MatchLayerSymbology, _matchLayerSymbology);
      writer.WriteElement(_xml_element_ShowNullCategory, _showNullCategory);
      writer.WriteElement(_xml_element_NullCategoryFillSymbolProperties, _nullCategoryFillSymbolProperties);
      writer.WriteElement(_xml_element_NullCategoryLabel, _nullCategoryLabel);
      writer.WriteElement(_xml_element_ShowMovingAverage, _showMovingAverage);
      writer.WriteElement(_xml_element_MovingAverageLineSymbolProperties, _movingAverageLineSymbolProperties);
      writer.WriteElement(_xml_element_MovingAveragePeriod, _movingAveragePeriod);
    }

    #endregion

    #region Json Serialization

    /// <summary>
    /// Fills jObject with the base properties and then this class's properties; the value
    /// properties receive a default and the settings, which decide together how those values are
    /// emitted.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Enum values go to JSON as their names via ToString and are assigned without a default
      // check, so multipleBarType and nullPolicy are always present in the output.
      jObject[_json_property_multipleBarType] = _multipleBarType.ToString();
      // The third argument, 90, mirrors the _barSize initializer; change both together.
      jObject.AddValueProperty(_json_property_barSize, _barSize, 90, settings);
      jObject.AddCIMObjectProperty(_json_property_fillSymbolProperties, _fillSymbolProperties, settings);
      jObject.AddValueProperty(_json_property_verticalOrientation, _verticalOrientation, true, settings);
      jObject.AddSimpleArrayProperty(_json_property_sortedCategoryValues, _sortedCategoryValues);
      jObject.AddCIMObjectProperty(_json_property_timeBinningProperties, _timeBinningProperties, settings);
      jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
      jObject.AddValueProperty(_json_property_matchLayerSymbology, _matchLayerSymbology, false, settings);
      jObject.AddValueProperty(_json_property_showNullCategory, _showNullCategory, false, settings);
      jObject.AddCIMObjectProperty(_json_property_nullCategoryFillSymbolProperties, _nullCategoryFillSymbolProperties, settings);
      jObject.AddValueProperty(_json_property_nullCategoryLabel, _nullCategoryLabel, true);
      jObject.AddValueProperty(_json_property_showMovingAverage, _showMovingAverage, false, settings);
      jObject.AddCIMObjectProperty(_json_property_movingAverageLineSymbolProperties, _movingAverageLineSymbolProperties, settings);
      // The long period is cast to double for JSON, so the default comparison uses 7.0 to match
      // the initializer of 7.
      jObject.AddValueProperty(_json_property_movingAveragePeriod, (double)_movingAveragePeriod, 7.0, settings);
    }

    /// <summary>
    /// Reads the base properties first, then assigns each known property straight into its field
    /// through a ref argument, which skips the setters and their change notifications.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Enum members are read through TrySetEnumMember, counterpart to the names written by
      // ToString in Serialize.
      jObject.TrySetEnumMember<ChartMultiBarType>(_json_property_multipleBarType, ref _multipleBarType);
      jObject.TrySetSimpleMember(_json_property_barSize, ref _barSize);
      jObject.TrySetCIMObjectMember(_json_property_fillSymbolProperties, ref _fillSymbolProperties, settings);
      jObject.TrySetSimpleMember(_json_property_verticalOrientation, ref _verticalOrientation);
      jObject.TrySetSimpleArrayMember(_json_property_sortedCategoryValues, ref _sortedCategoryValues);
      jObject.TrySetCIMObjectMember(_json_property_timeBinningProperties, ref _timeBinningProperties, settings);
      jObject.TrySetEnumMember<ChartNullPolicy>(_json_property_nullPolicy, ref _nullPolicy);
      jObject.TrySetSimpleMember(_json_property_matchLayerSymbology, ref _matchLayerSymbology);
      jObject.TrySetSimpleMember(_json_property_showNullCategory, ref _showNullCategory);
      jObject.TrySetCIMObjectMember(_json_property_nullCategoryFillSymbolProperties, ref _nullCategoryFillSymbolProperties, settings);
      jObject.TrySetSimpleMember(_json_property_nullCategoryLabel, ref _nullCategoryLabel);
      jObject.TrySetSimpleMember(_json_property_showMovingAverage, ref _showMovingAverage);
      jObject.TrySetCIMObjectMember(_json_property_movingAverageLineSymbolProperties, ref _movingAverageLineSymbolProperties, settings);
      // Reads into the long field the value that Serialize wrote as a double.
      jObject.TrySetSimpleMember(_json_property_movingAveragePeriod, ref _movingAveragePeriod);
    }

    /// <summary>
    /// Hides the base class's static FromJson with new, so calling it through this type yields a
    /// CIMChartBarSeries rather than the base type.
    /// </summary>
    public static new CIMChartBarSeries FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartBarSeries>(json, settings);
    }

    /// <summary>
    /// Returns a JSON representation of the contents of this object.
    /// </summary>
    /// <returns>JSON representation</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns an identical copy of this object.
    /// </summary>
    public CIMChartBarSeries Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary Serialization

    /// <summary>
    /// Reads fields in exactly the order Serialize(BinaryWriter) writes them after the base data;
    /// any reordering or inserted field here or there misaligns every later read. No GUID is read,
    /// so the stream must already be positioned past it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Enums are read as 32-bit integers and cast without a range check, matching Convert.ToInt32
      // in the writer.
      _multipleBarType = (ChartMultiBarType)reader.ReadInt32();
      _barSize = reader.ReadInt32();
      // The as cast gives null when the stored object is of some other type, instead of throwing.
      _fillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      _verticalOrientation = BinaryUtil.ReadVariantBool(reader, true);
      _sortedCategoryValues = BinaryUtil.ReadStringArray(reader);
      _timeBinningProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartTimeBinningProperties;
      _nullPolicy = (ChartNullPolicy)reader.ReadInt32();
      _matchLayerSymbology = BinaryUtil.ReadVariantBool(reader, true);
      _showNullCategory = BinaryUtil.ReadVariantBool(reader, true);
      _nullCategoryFillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      // The label uses the character-count string format, the same StringSizeType the writer
      // passes.
      _nullCategoryLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _showMovingAverage = BinaryUtil.ReadVariantBool(reader, true);
      _movingAverageLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
      // Eight bytes, matching writer.Write of the long field.
      _movingAveragePeriod = reader.ReadInt64();
    }

    /// <summary>
    /// When writeCLSID is true the stream starts with this class's GUID, followed by the base data
    /// and then this class's fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false keeps the base from writing its own GUID, so exactly one identifier, this
      // class's, precedes the data.
      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_multipleBarType));
      writer.Write(_barSize);
      BinaryUtil.WriteCIMObject(_fillSymbolProperties, writer);
      BinaryUtil.WriteVariantBool(_verticalOrientation, writer);
      BinaryUtil.WriteSimpleArray(_sortedCategoryValues, writer);
      BinaryUtil.WriteCIMObject(_timeBinningProperties, writer);
      writer.Write(Convert.ToInt32(_nullPolicy));
      BinaryUtil.WriteVariantBool(_matchLayerSymbology, writer);
      BinaryUtil.WriteVariantBool(_showNullCategory, writer);
      BinaryUtil.WriteCIMObject(_nullCategoryFillSymbolProperties, writer);
      BinaryUtil.WriteString(_nullCategoryLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_showMovingAverage, writer);
      BinaryUtil.WriteCIMObject(_movingAverageLineSymbolProperties, writer);
      writer.Write(_movingAveragePeriod);
    }

    #endregion

    /// <summary>
    /// Hides the base CLSID with new, so the GUID written by Serialize identifies this class rather
    /// than its base.
    /// </summary>
    internal static new Guid CLSID => _clsid;
  }
}
