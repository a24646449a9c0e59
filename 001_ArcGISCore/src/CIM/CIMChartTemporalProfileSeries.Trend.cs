using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The rest of a temporal profile chart's series: the trend line, the spatial aggregation, the change
  /// detection arguments and the time extent that the temporal profile page sets, and the JSON form.
  /// </summary>
  public partial class CIMChartTemporalProfileSeries
  {
    #region Properties

    public CIMChartLineSymbolProperties TrendLineSymbolProperties
    {
      get { return _trendLineSymbolProperties; }
      set { _trendLineSymbolProperties = value; RaisePropertyChanged(_xml_element_TrendLineSymbolProperties); }
    }

    public bool ShowTrendLine
    {
      get { return _showTrendLine; }
      set { _showTrendLine = value; RaisePropertyChanged(_xml_element_ShowTrendLine); }
    }

    public ChartTrendLineFitType TrendLineFitType
    {
      get { return _trendLineFitType; }
      set { _trendLineFitType = value; RaisePropertyChanged(_xml_element_TrendLineFitType); }
    }

    public int TrendOrder
    {
      get { return _trendOrder; }
      set { _trendOrder = value; RaisePropertyChanged(_xml_element_TrendOrder); }
    }


    public ChartAggregationType SpatialAggregationType
    {
      get { return _spatialAggregationType; }
      set { _spatialAggregationType = value; RaisePropertyChanged(_xml_element_SpatialAggregationType); }
    }

    public CIMChartTemporalProfileCCDCArguments CCDCArguments
    {
      get { return _cCDCArguments; }
      set { _cCDCArguments = value; RaisePropertyChanged(_xml_element_CCDCArguments); }
    }

    public CIMChartTemporalProfileLandTrendRArguments LandTrendRArguments
    {
      get { return _landTrendRArguments; }
      set { _landTrendRArguments = value; RaisePropertyChanged(_xml_element_LandTrendRArguments); }
    }

    public TimeExtent TimeExtent
    {
      get { return _timeExtent; }
      set { _timeExtent = value; RaisePropertyChanged(_xml_element_TimeExtent); }
    }

    #endregion Properties

    /// <summary>Reads one of the trend and change detection elements; false for any other name.</summary>
    private bool ReadTrendXmlElement(XmlReader reader)
    {
      if (reader.Name == _xml_element_TrendLineSymbolProperties)
        _trendLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
      else if (reader.Name == _xml_element_ShowTrendLine)
        _showTrendLine = reader.ReadBasicElement<bool>();
      else if (reader.Name == _xml_element_TrendLineFitType)
        _trendLineFitType = reader.ReadBasicElement<ChartTrendLineFitType>();
      else if (reader.Name == _xml_element_TrendOrder)
        _trendOrder = reader.ReadBasicElement<int>();
      else if (reader.Name == _xml_element_SpatialAggregationType)
        _spatialAggregationType = reader.ReadBasicElement<ChartAggregationType>();
      else if (reader.Name == _xml_element_CCDCArguments)
        _cCDCArguments = reader.ReadCIMElement<CIMChartTemporalProfileCCDCArguments>();
      else if (reader.Name == _xml_element_LandTrendRArguments)
        _landTrendRArguments = reader.ReadCIMElement<CIMChartTemporalProfileLandTrendRArguments>();
      else if (reader.Name == _xml_element_TimeExtent)
        _timeExtent = reader.ReadExternalElement<TimeExtent>();
      else
        return false;

      return true;
    }

    private void WriteTrendXmlElements(XmlWriter writer)
    {
      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_TrendLineSymbolProperties, _trendLineSymbolProperties);
      writer.WriteElement<bool>(_xml_element_ShowTrendLine, _showTrendLine);
      writer.WriteElement<ChartTrendLineFitType>(_xml_element_TrendLineFitType, _trendLineFitType);
      writer.WriteElement<int>(_xml_element_TrendOrder, _trendOrder);
      writer.WriteElement<ChartAggregationType>(_xml_element_SpatialAggregationType, _spatialAggregationType);
      writer.WriteElement<CIMChartTemporalProfileCCDCArguments>(_xml_element_CCDCArguments, _cCDCArguments);
      writer.WriteElement<CIMChartTemporalProfileLandTrendRArguments>(_xml_element_LandTrendRArguments, _landTrendRArguments);
      writer.WriteElement<TimeExtent>(_xml_element_TimeExtent, _timeExtent);
    }

    #region Serialize

    //The schema defines values out of line from the object as JSON properties, with same name, but camel-cased
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base properties go into the same JObject before this class adds its own, so the
      // property names must not collide with the base class's names.
      base.Serialize(jObject, settings);

      //Default = "Variables"
      jObject[_json_property_plotType] = _plotType.ToString();
      //Expect properties JSON array
      jObject.AddCIMObjectArrayProperty(_json_property_variables, _variables, settings);
      jObject.AddCIMObjectProperty(_json_property_bands, _bands, settings);
      jObject.AddCIMObjectProperty(_json_property_dimensionValues, _dimensionValues, settings);
      //Default = false
      jObject.AddValueProperty(_json_property_standardizeValues, _standardizeValues, false, settings);
      //Default = -1
      jObject.AddValueProperty(_json_property_timeIntervalSize, _timeIntervalSize, -1d, settings);
      //Default = "Months"
      jObject[_json_property_timeIntervalUnits] = _timeIntervalUnits.ToString();
      jObject[_json_property_timeAggregationType] = _timeAggregationType.ToString();
      //Default = false
      jObject.AddValueProperty(_json_property_trimIncompleteTimeInterval, _trimIncompleteTimeInterval, false, settings);
      // This is the only value property written through the overload that takes a bool instead of
      // a default and settings. It differs from the neighbouring calls, so keep that in mind
      // before reworking it.
      jObject.AddValueProperty(_json_property_dateTimeFormat, _dateTimeFormat, true);
      jObject.AddCIMObjectProperty(_json_property_trendLineSymbolProperties, _trendLineSymbolProperties, settings);
      //Default = false
      jObject.AddValueProperty(_json_property_showTrendLine, _showTrendLine, false, settings);
      jObject[_json_property_trendLineFitType] = _trendLineFitType.ToString();
      //Default = 1
      jObject.AddValueProperty(_json_property_trendOrder, _trendOrder, 1, settings);
      //Default = false
      jObject[_json_property_spatialAggregationType] = _spatialAggregationType.ToString();
      jObject.AddCIMObjectProperty(_json_property_cCDCArguments, _cCDCArguments, settings);
      jObject.AddCIMObjectProperty(_json_property_landTrendRArguments, _landTrendRArguments, settings);
      jObject.AddCIMObjectProperty(_json_property_timeExtent, _timeExtent, settings);
      //Default = true
    }

    #endregion Serialize

    #region Deserialize

    //The schema defines values out of line from the object as JSON properties, with same name, but camel-cased
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base members are read first, from the same JObject. Each TrySet call reads one
      // property by its camel-cased name. The order of the calls does not affect the result.
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<ChartTemporalProfilePlotType>(_json_property_plotType, ref _plotType);
      jObject.TrySetCIMObjectArrayMember(_json_property_variables, ref _variables, settings);
      jObject.TrySetCIMObjectMember(_json_property_bands, ref _bands, settings);
      jObject.TrySetCIMObjectMember(_json_property_dimensionValues, ref _dimensionValues, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_standardizeValues, ref _standardizeValues);
      jObject.TrySetSimpleMember<double>(_json_property_timeIntervalSize, ref _timeIntervalSize);
      jObject.TrySetEnumMember<esriTimeUnits>(_json_property_timeIntervalUnits, ref _timeIntervalUnits);
      jObject.TrySetEnumMember<ChartTimeAggregationType>(_json_property_timeAggregationType, ref _timeAggregationType);
      jObject.TrySetSimpleMember<bool>(_json_property_trimIncompleteTimeInterval, ref _trimIncompleteTimeInterval);
      jObject.TrySetSimpleMember<string>(_json_property_dateTimeFormat, ref _dateTimeFormat);
      jObject.TrySetCIMObjectMember(_json_property_trendLineSymbolProperties, ref _trendLineSymbolProperties, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_showTrendLine, ref _showTrendLine);
      jObject.TrySetEnumMember<ChartTrendLineFitType>(_json_property_trendLineFitType, ref _trendLineFitType);
      jObject.TrySetSimpleMember<int>(_json_property_trendOrder, ref _trendOrder);
      jObject.TrySetEnumMember<ChartAggregationType>(_json_property_spatialAggregationType, ref _spatialAggregationType);
      jObject.TrySetCIMObjectMember(_json_property_cCDCArguments, ref _cCDCArguments, settings);
      jObject.TrySetCIMObjectMember(_json_property_landTrendRArguments, ref _landTrendRArguments, settings);
      jObject.TrySetCIMObjectMember(_json_property_timeExtent, ref _timeExtent, settings);
    }

    #endregion Deserialize

    #region From JSON

    /// <summary>
    /// Builds an instance of the CIM object from the specified JSON string.
    /// </summary>
    /// <param name="json">JSON representation of a CIM object.</param>
    /// <param name="settings"></param>
    /// <returns>The parsed CIM object.</returns>
    public static CIMChartTemporalProfileSeries FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parses into this concrete type. The settings argument may be null, as its default shows.
      return JsonUtils.FromJson<CIMChartTemporalProfileSeries>(json, settings);
    }

    #endregion From JSON

    #region To JSON

    /// <summary>
    /// JSON representation of this instance.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion To JSON

    #region Private members

    private const string _xml_element_TrendLineSymbolProperties = "TrendLineSymbolProperties";
    private const string _xml_element_ShowTrendLine = "ShowTrendLine";
    private const string _xml_element_TrendLineFitType = "TrendLineFitType";
    private const string _xml_element_TrendOrder = "TrendOrder";
    private const string _xml_element_SpatialAggregationType = "SpatialAggregationType";
    private const string _xml_element_CCDCArguments = "CCDCArguments";
    private const string _xml_element_LandTrendRArguments = "LandTrendRArguments";
    private const string _xml_element_TimeExtent = "TimeExtent";

    private const string _json_property_plotType = "plotType";
    private const string _json_property_variables = "variables";
    private const string _json_property_bands = "bands";
    private const string _json_property_dimensionValues = "dimensionValues";
    private const string _json_property_standardizeValues = "standardizeValues";
    private const string _json_property_timeIntervalSize = "timeIntervalSize";
    private const string _json_property_timeIntervalUnits = "timeIntervalUnits";
    private const string _json_property_timeAggregationType = "timeAggregationType";
    private const string _json_property_trimIncompleteTimeInterval = "trimIncompleteTimeInterval";
    private const string _json_property_dateTimeFormat = "dateTimeFormat";
    private const string _json_property_trendLineSymbolProperties = "trendLineSymbolProperties";
    private const string _json_property_showTrendLine = "showTrendLine";
    private const string _json_property_trendLineFitType = "trendLineFitType";
    private const string _json_property_trendOrder = "trendOrder";
    private const string _json_property_spatialAggregationType = "spatialAggregationType";
    private const string _json_property_cCDCArguments = "cCDCArguments";
    private const string _json_property_landTrendRArguments = "landTrendRArguments";
    private const string _json_property_timeExtent = "timeExtent";

    private CIMChartLineSymbolProperties _trendLineSymbolProperties;
    private bool _showTrendLine;
    private ChartTrendLineFitType _trendLineFitType;
    private int _trendOrder = 1;
    private ChartAggregationType _spatialAggregationType;
    private CIMChartTemporalProfileCCDCArguments _cCDCArguments;
    private CIMChartTemporalProfileLandTrendRArguments _landTrendRArguments;
    private TimeExtent _timeExtent;
    #endregion Private members
  }
}
