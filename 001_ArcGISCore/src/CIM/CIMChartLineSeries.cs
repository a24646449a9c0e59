/*
 * Holds the settings of one line chart series (line, marker and fill symbols, a moving average,
 * time binning, null handling, orientation, category order, smoothing, stacking and area display)
 * and moves them to and from XML, JSON and a binary stream. Each property setter stores the value
 * in its backing field and then raises a change notification named by that field's XML element
 * constant. The readers assign the fields directly, so loading raises no notifications. Every
 * format hands off to the CIMChartSeries base first and then handles this class's eighteen fields.
 * XML and JSON visit the fields in one order, while the binary form puts the three moving-average
 * fields last, and its reader must consume values in exactly the writer's sequence.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMChartLineSeries : CIMChartSeries
  {
    #region private constants

    /// <summary>
    /// XML element names. The setters also pass these same strings to RaisePropertyChanged, so a
    /// listener receives the PascalCase element name, never the camelCase JSON name.
    /// </summary>
    private const string _xml_element_ShowMovingAverage = "ShowMovingAverage";
    private const string _xml_element_MovingAverageLineSymbolProperties = "MovingAverageLineSymbolProperties";
    private const string _xml_element_MovingAveragePeriod = "MovingAveragePeriod";
    private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_TimeAggregationType = "TimeAggregationType";
    private const string _xml_element_ReferenceTime = "ReferenceTime";
    private const string _xml_element_TimeIntervalUnits = "TimeIntervalUnits";
    private const string _xml_element_TimeIntervalSize = "TimeIntervalSize";
    private const string _xml_element_CalculateAutomaticTimeInterval = "CalculateAutomaticTimeInterval";
    private const string _xml_element_TrimIncompleteTimeInterval = "TrimIncompleteTimeInterval";
    private const string _xml_element_NullPolicy = "NullPolicy";
    private const string _xml_element_VerticalOrientation = "VerticalOrientation";
    private const string _xml_element_SortedCategoryValues = "SortedCategoryValues";
    private const string _xml_element_SmoothLine = "SmoothLine";
    private const string _xml_element_StackingType = "StackingType";
    private const string _xml_element_ShowAsArea = "ShowAsArea";
    private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";

    /// <summary>
    /// JSON property names, the camelCase counterparts of the XML names above. Only the JSON
    /// Serialize and Deserialize methods use them.
    /// </summary>
    private const string _json_property_showMovingAverage = "showMovingAverage";
    private const string _json_property_movingAverageLineSymbolProperties = "movingAverageLineSymbolProperties";
    private const string _json_property_movingAveragePeriod = "movingAveragePeriod";
    private const string _json_property_lineSymbolProperties = "lineSymbolProperties";
    private const string _json_property_markerSymbolProperties = "markerSymbolProperties";
    private const string _json_property_timeAggregationType = "timeAggregationType";
    private const string _json_property_referenceTime = "referenceTime";
    private const string _json_property_timeIntervalUnits = "timeIntervalUnits";
    private const string _json_property_timeIntervalSize = "timeIntervalSize";
    private const string _json_property_calculateAutomaticTimeInterval = "calculateAutomaticTimeInterval";
    private const string _json_property_trimIncompleteTimeInterval = "trimIncompleteTimeInterval";
    private const string _json_property_nullPolicy = "nullPolicy";
    private const string _json_property_verticalOrientation = "verticalOrientation";
    private const string _json_property_sortedCategoryValues = "sortedCategoryValues";
    private const string _json_property_smoothLine = "smoothLine";
    private const string _json_property_stackingType = "stackingType";
    private const string _json_property_showAsArea = "showAsArea";
    private const string _json_property_fillSymbolProperties = "fillSymbolProperties";

    #endregion private constants


    #region private members

    /// <summary>
    /// Initializers give a fresh instance its starting values before any reader runs. The JSON
    /// writer passes the same literals (false, 7.0, 0.0, true, false) as defaults to
    /// AddValueProperty, so changing a default here means changing it there too.
    /// </summary>
    private bool _showMovingAverage = false;
    private CIMChartLineSymbolProperties _movingAverageLineSymbolProperties = null;
    /// <summary>
    /// The default period is 7. It is stored as a long, JSON writes it as the double 7.0, and the
    /// binary stream keeps it as a 64-bit integer.
    /// </summary>
    private long _movingAveragePeriod = 7;
    private CIMChartLineSymbolProperties _lineSymbolProperties = null;
    private CIMChartMarkerSymbolProperties _markerSymbolProperties = null;
    /// <summary>
    /// Enum fields have no initializer, so they start at their enum's zero value. JSON writes them
    /// by name through ToString, and the binary form writes them as Int32.
    /// </summary>
    private ChartTimeAggregationType _timeAggregationType;
    private TimeInstant _referenceTime = null;
    private esriTimeUnits _timeIntervalUnits;
    /// <summary>
    /// A size of 0 is the starting value, paired with CalculateAutomaticTimeInterval starting as
    /// true.
    /// </summary>
    private double _timeIntervalSize = 0;
    private bool _calculateAutomaticTimeInterval = true;
    private bool _trimIncompleteTimeInterval = false;
    private ChartNullPolicy _nullPolicy;
    private bool _verticalOrientation = true;
    private string[] _sortedCategoryValues = null;
    private bool _smoothLine = false;
    private ChartStackingType _stackingType;
    private bool _showAsArea = false;
    private CIMChartFillSymbolProperties _fillSymbolProperties = null;
    #endregion private members

    #region public properties

    /// <summary>
    /// Setters assign without comparing to the current value, so assigning an equal value still
    /// raises a notification.
    /// </summary>
    public bool ShowMovingAverage
    {
      get { return _showMovingAverage; }
      set
      {
        _showMovingAverage = value;
        RaisePropertyChanged(_xml_element_ShowMovingAverage);
      }
    }

    public CIMChartLineSymbolProperties MovingAverageLineSymbolProperties
    {
      get { return _movingAverageLineSymbolProperties; }
      set
      {
        _movingAverageLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MovingAverageLineSymbolProperties);
      }
    }

    /// <summary>
    /// No range check is made, so zero or negative periods are stored and serialized as given.
    /// </summary>
    public long MovingAveragePeriod
    {
      get { return _movingAveragePeriod; }
      set
      {
        _movingAveragePeriod = value;
        RaisePropertyChanged(_xml_element_MovingAveragePeriod);
      }
    }

    public CIMChartLineSymbolProperties LineSymbolProperties
    {
      get { return _lineSymbolProperties; }
      set
      {
        _lineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_LineSymbolProperties);
      }
    }

    public CIMChartMarkerSymbolProperties MarkerSymbolProperties
    {
      get { return _markerSymbolProperties; }
      set
      {
        _markerSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
      }
    }

    public ChartTimeAggregationType TimeAggregationType
    {
      get { return _timeAggregationType; }
      set
      {
        _timeAggregationType = value;
        RaisePropertyChanged(_xml_element_TimeAggregationType);
      }
    }

    /// <summary>
    /// The reference is stored as given. Null is allowed and is the initial value.
    /// </summary>
    public TimeInstant ReferenceTime
    {
      get { return _referenceTime; }
      set
      {
        _referenceTime = value;
        RaisePropertyChanged(_xml_element_ReferenceTime);
      }
    }

    public esriTimeUnits TimeIntervalUnits
    {
      get { return _timeIntervalUnits; }
      set
      {
        _timeIntervalUnits = value;
        RaisePropertyChanged(_xml_element_TimeIntervalUnits);
      }
    }

    public double TimeIntervalSize
    {
      get { return _timeIntervalSize; }
      set
      {
        _timeIntervalSize = value;
        RaisePropertyChanged(_xml_element_TimeIntervalSize);
      }
    }

    public bool CalculateAutomaticTimeInterval
    {
      get { return _calculateAutomaticTimeInterval; }
      set
      {
        _calculateAutomaticTimeInterval = value;
        RaisePropertyChanged(_xml_element_CalculateAutomaticTimeInterval);
      }
    }

    public bool TrimIncompleteTimeInterval
    {
      get { return _trimIncompleteTimeInterval; }
      set
      {
        _trimIncompleteTimeInterval = value;
        RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval);
      }
    }

    public ChartNullPolicy NullPolicy
    {
      get { return _nullPolicy; }
      set
      {
        _nullPolicy = value;
        RaisePropertyChanged(_xml_element_NullPolicy);
      }
    }

    public bool VerticalOrientation
    {
      get { return _verticalOrientation; }
      set
      {
        _verticalOrientation = value;
        RaisePropertyChanged(_xml_element_VerticalOrientation);
      }
    }

    /// <summary>
    /// The array reference is kept, not copied, so later edits to the caller's array change this
    /// series without raising any notification.
    /// </summary>
    public string[] SortedCategoryValues
    {
      get { return _sortedCategoryValues; }
      set
      {
        _sortedCategoryValues = value;
        RaisePropertyChanged(_xml_element_SortedCategoryValues);
      }
    }

    public bool SmoothLine
    {
      get { return _smoothLine; }
      set
      {
        _smoothLine = value;
        RaisePropertyChanged(_xml_element_SmoothLine);
      }
    }

    public ChartStackingType StackingType
    {
      get { return _stackingType; }
      set
      {
        _stackingType = value;
        RaisePropertyChanged(_xml_element_StackingType);
      }
    }

    public bool ShowAsArea
    {
      get { return _showAsArea; }
      set
      {
        _showAsArea = value;
        RaisePropertyChanged(_xml_element_ShowAsArea);
      }
    }

    public CIMChartFillSymbolProperties FillSymbolProperties
    {
      get { return _fillSymbolProperties; }
      set
      {
        _fillSymbolProperties = value;
        RaisePropertyChanged(_xml_element_FillSymbolProperties);
      }
    }

    #endregion public properties

    /// <summary>
    /// Called once per child element. It returns true when the element was consumed. The base class
    /// gets the first chance, so a name the base recognizes is never matched here. A false return
    /// tells the caller that neither class knows the name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_ShowMovingAverage)
      {
        _showMovingAverage = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_MovingAverageLineSymbolProperties)
      {
        // Nested chart symbol objects are read through ReadCIMElement and replace any existing
        // instance.
        _movingAverageLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MovingAveragePeriod)
      {
        _movingAveragePeriod = reader.ReadBasicElement<long>();
        return true;
      }

      if (reader.Name == _xml_element_LineSymbolProperties)
      {
        _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MarkerSymbolProperties)
      {
        _markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_TimeAggregationType)
      {
        _timeAggregationType = reader.ReadBasicElement<ChartTimeAggregationType>();
        return true;
      }

      if (reader.Name == _xml_element_ReferenceTime)
      {
        // ReferenceTime goes through ReadExternalElement, unlike the other object-typed fields,
        // which use ReadCIMElement.
        _referenceTime = reader.ReadExternalElement<TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_TimeIntervalUnits)
      {
        _timeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_TimeIntervalSize)
      {
        _timeIntervalSize = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_CalculateAutomaticTimeInterval)
      {
        _calculateAutomaticTimeInterval = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_TrimIncompleteTimeInterval)
      {
        _trimIncompleteTimeInterval = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_NullPolicy)
      {
        _nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();
        return true;
      }

      if (reader.Name == _xml_element_VerticalOrientation)
      {
        _verticalOrientation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SortedCategoryValues)
      {
        // Category values come back as a simple string array, the counterpart of WriteArrayElement
        // below.
        _sortedCategoryValues = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SmoothLine)
      {
        _smoothLine = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_StackingType)
      {
        _stackingType = reader.ReadBasicElement<ChartStackingType>();
        return true;
      }

      if (reader.Name == _xml_element_ShowAsArea)
      {
        _showAsArea = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FillSymbolProperties)
      {
        _fillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }

      // Unrecognized names fall through to here.
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then this class's elements in the same order ReadXmlElement
    /// tests them. Because the reader matches by name, this order does not affect reading.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ShowMovingAverage, _showMovingAverage, false);
      writer.WriteElement(_xml_element_MovingAverageLineSymbolProperties, _movingAverageLineSymbolProperties, false);
      writer.WriteElement(_xml_element_MovingAveragePeriod, _movingAveragePeriod, false);
      writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties, false);
      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
      writer.WriteElement(_xml_element_TimeAggregationType, _timeAggregationType, false);
      writer.WriteElement(_xml_element_ReferenceTime, _referenceTime, false);
      writer.WriteElement(_xml_element_TimeIntervalUnits, _timeIntervalUnits, false);
      writer.WriteElement(_xml_element_TimeIntervalSize, _timeIntervalSize, false);
      writer.WriteElement(_xml_element_CalculateAutomaticTimeInterval, _calculateAutomaticTimeInterval, false);
      writer.WriteElement(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval, false);
      writer.WriteElement(_xml_element_NullPolicy, _nullPolicy, false);
      writer.WriteElement(_xml_element_VerticalOrientation, _verticalOrientation, false);
      // The string array needs WriteArrayElement rather than WriteElement, to pair with
      // ReadCIMSimpleArrayElement.
      writer.WriteArrayElement(_xml_element_SortedCategoryValues, _sortedCategoryValues, false);
      writer.WriteElement(_xml_element_SmoothLine, _smoothLine, false);
      writer.WriteElement(_xml_element_StackingType, _stackingType, false);
      writer.WriteElement(_xml_element_ShowAsArea, _showAsArea, false);
      writer.WriteElement(_xml_element_FillSymbolProperties, _fillSymbolProperties, false);
    }

    #region JSON

    /// <summary>
    /// Adds the base properties first, then one property per field. Scalar fields go through
    /// AddValueProperty with a default equal to the field initializer, nested objects go through
    /// AddCIMObjectProperty, and enums are assigned directly as their names.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_showMovingAverage, _showMovingAverage, false, settings);
      jObject.AddCIMObjectProperty(_json_property_movingAverageLineSymbolProperties, _movingAverageLineSymbolProperties, settings);
      // The long is cast to double so the value and the 7.0 default share a type. For example, a
      // period of 14 is written as 14.0, and Deserialize reads it back into the long field through
      // TrySetSimpleMember.
      jObject.AddValueProperty(_json_property_movingAveragePeriod, (double)_movingAveragePeriod, 7.0, settings);
      jObject.AddCIMObjectProperty(_json_property_lineSymbolProperties, _lineSymbolProperties, settings);
      jObject.AddCIMObjectProperty(_json_property_markerSymbolProperties, _markerSymbolProperties, settings);
      // The indexer assignment always sets the property, so enum names are emitted whatever their
      // value, with no default passed.
      jObject[_json_property_timeAggregationType] = _timeAggregationType.ToString();
      jObject.AddCIMObjectProperty(_json_property_referenceTime, _referenceTime, settings);
      jObject[_json_property_timeIntervalUnits] = _timeIntervalUnits.ToString();
      jObject.AddValueProperty(_json_property_timeIntervalSize, _timeIntervalSize, 0.0, settings);
      jObject.AddValueProperty(_json_property_calculateAutomaticTimeInterval, _calculateAutomaticTimeInterval, true, settings);
      jObject.AddValueProperty(_json_property_trimIncompleteTimeInterval, _trimIncompleteTimeInterval, false, settings);
      jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
      jObject.AddValueProperty(_json_property_verticalOrientation, _verticalOrientation, true, settings);
      jObject.AddSimpleArrayProperty(_json_property_sortedCategoryValues, _sortedCategoryValues);
      jObject.AddValueProperty(_json_property_smoothLine, _smoothLine, false, settings);
      jObject[_json_property_stackingType] = _stackingType.ToString();
      jObject.AddValueProperty(_json_property_showAsArea, _showAsArea, false, settings);
      jObject.AddCIMObjectProperty(_json_property_fillSymbolProperties, _fillSymbolProperties, settings);
    }

    /// <summary>
    /// Reads the base properties, then each field by its JSON name. Each TrySet call takes the
    /// field by reference so it can assign it in place.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_showMovingAverage, ref _showMovingAverage);
      jObject.TrySetCIMObjectMember(_json_property_movingAverageLineSymbolProperties, ref _movingAverageLineSymbolProperties, settings);
      jObject.TrySetSimpleMember(_json_property_movingAveragePeriod, ref _movingAveragePeriod);
      jObject.TrySetCIMObjectMember(_json_property_lineSymbolProperties, ref _lineSymbolProperties, settings);
      jObject.TrySetCIMObjectMember(_json_property_markerSymbolProperties, ref _markerSymbolProperties, settings);
      // Enums are read back by name through TrySetEnumMember, matching the ToString used when
      // writing.
      jObject.TrySetEnumMember(_json_property_timeAggregationType, ref _timeAggregationType);
      jObject.TrySetCIMObjectMember(_json_property_referenceTime, ref _referenceTime, settings);
      jObject.TrySetEnumMember(_json_property_timeIntervalUnits, ref _timeIntervalUnits);
      jObject.TrySetSimpleMember(_json_property_timeIntervalSize, ref _timeIntervalSize);
      jObject.TrySetSimpleMember(_json_property_calculateAutomaticTimeInterval, ref _calculateAutomaticTimeInterval);
      jObject.TrySetSimpleMember(_json_property_trimIncompleteTimeInterval, ref _trimIncompleteTimeInterval);
      jObject.TrySetEnumMember(_json_property_nullPolicy, ref _nullPolicy);
      jObject.TrySetSimpleMember(_json_property_verticalOrientation, ref _verticalOrientation);
      // The category array is the counterpart of AddSimpleArrayProperty in Serialize.
      jObject.TrySetSimpleArrayMember(_json_property_sortedCategoryValues, ref _sortedCategoryValues);
      jObject.TrySetSimpleMember(_json_property_smoothLine, ref _smoothLine);
      jObject.TrySetEnumMember(_json_property_stackingType, ref _stackingType);
      jObject.TrySetSimpleMember(_json_property_showAsArea, ref _showAsArea);
      jObject.TrySetCIMObjectMember(_json_property_fillSymbolProperties, ref _fillSymbolProperties, settings);
    }

    /// <summary>
    /// Hides the base FromJson so callers get a typed CIMChartLineSeries without a cast.
    /// </summary>
    public new static CIMChartLineSeries FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartLineSeries>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion JSON

    #region Clone

    /// <summary>
    /// Hides the base Clone with a typed return. The copy is produced by ProJsonUtils.Clone.
    /// </summary>
    public new CIMChartLineSeries Clone()
    {
      return ProJsonUtils.Clone<CIMChartLineSeries>(this);
    }

    #endregion Clone

    #region Binary

    /// <summary>
    /// Reads this class's values after the base, in exactly the order Serialize writes them.
    /// Changing the sequence in one method without the other makes every later value misread. Here
    /// the moving-average fields come last, unlike in XML and JSON.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Nested objects are cast with as, so an object of another type yields null instead of
      // throwing.
      _lineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
      _markerSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
      // Enums arrive as Int32 and are cast back, mirroring Convert.ToInt32 in Serialize.
      _timeAggregationType = (ChartTimeAggregationType)reader.ReadInt32();
      _referenceTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _timeIntervalUnits = (esriTimeUnits)reader.ReadInt32();
      // An eight-byte double, written by the Write(double) overload in Serialize.
      _timeIntervalSize = reader.ReadDouble();
      _calculateAutomaticTimeInterval = BinaryUtil.ReadVariantBool(reader, true);
      _trimIncompleteTimeInterval = BinaryUtil.ReadVariantBool(reader, true);
      _nullPolicy = (ChartNullPolicy)reader.ReadInt32();
      _verticalOrientation = BinaryUtil.ReadVariantBool(reader, true);
      // Pairs with WriteSimpleArray in Serialize.
      _sortedCategoryValues = BinaryUtil.ReadStringArray(reader);
      _smoothLine = BinaryUtil.ReadVariantBool(reader, true);
      _stackingType = (ChartStackingType)reader.ReadInt32();
      _showAsArea = BinaryUtil.ReadVariantBool(reader, true);
      _fillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      _showMovingAverage = BinaryUtil.ReadVariantBool(reader, true);
      _movingAverageLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
      // An Int64, matching the long overload of writer.Write at the end of Serialize.
      _movingAveragePeriod = reader.ReadInt64();
    }

    /// <summary>
    /// A fixed identifier for this class, written ahead of its data when Serialize is asked to tag
    /// the stream.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("CF58DC99-9831-4E65-AA39-C45F02FA4B88");

    /// <summary>
    /// Writes the CLSID only when writeCLSID is true. It then passes false to the base so the base
    /// is not asked to write an identifier of its own, which leaves this object's GUID, if any,
    /// first in its data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);


      // Field order from here on is the contract with Deserialize above: symbols, time settings,
      // null policy, orientation, categories, smoothing, stacking, area fill, then the
      // moving-average fields.
      BinaryUtil.WriteCIMObject(_lineSymbolProperties, writer);
      BinaryUtil.WriteCIMObject(_markerSymbolProperties, writer);
      // Convert.ToInt32 turns each enum into the four bytes that ReadInt32 expects.
      writer.Write(System.Convert.ToInt32(_timeAggregationType));
      BinaryUtil.WriteCIMObject(_referenceTime, writer);
      writer.Write(System.Convert.ToInt32(_timeIntervalUnits));
      writer.Write(_timeIntervalSize);
      BinaryUtil.WriteVariantBool(_calculateAutomaticTimeInterval, writer);
      BinaryUtil.WriteVariantBool(_trimIncompleteTimeInterval, writer);
      writer.Write(System.Convert.ToInt32(_nullPolicy));
      BinaryUtil.WriteVariantBool(_verticalOrientation, writer);
      BinaryUtil.WriteSimpleArray(_sortedCategoryValues, writer);
      BinaryUtil.WriteVariantBool(_smoothLine, writer);
      writer.Write(System.Convert.ToInt32(_stackingType));
      BinaryUtil.WriteVariantBool(_showAsArea, writer);
      BinaryUtil.WriteCIMObject(_fillSymbolProperties, writer);
      BinaryUtil.WriteVariantBool(_showMovingAverage, writer);
      BinaryUtil.WriteCIMObject(_movingAverageLineSymbolProperties, writer);
      // _movingAveragePeriod is a long, so this selects the eight-byte Int64 overload that
      // ReadInt64 reads back.
      writer.Write(_movingAveragePeriod);

    }

    #endregion Binary



  }
}
