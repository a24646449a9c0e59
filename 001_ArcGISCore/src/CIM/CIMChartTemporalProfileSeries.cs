/*
 * Holds the settings of one temporal-profile chart series and round-trips them through XML. Each
 * public property wraps a private field and, on set, raises a change notification keyed by the
 * same string that names its XML element. ReadXmlElement first offers each element to the base
 * class, then matches it against this class's element names, then tries the trend elements.
 * WriteXmlElements follows the same sequence: base elements, then this class's fields in a fixed
 * order, then the trend elements. FromXml and ToXml are the public string-level entry points built
 * on those two overrides.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public partial class CIMChartTemporalProfileSeries : CIMChartSeries
  {
    #region Constants
    /// <summary>
    /// Each name serves both as the XML element name and as the property-change key, so renaming
    /// one changes the serialized XML and what listeners receive.
    /// </summary>
    private const string _xml_element_PlotType = "PlotType";
    private const string _xml_element_Variables = "Variables";
    private const string _xml_element_Bands = "Bands";
    private const string _xml_element_DimensionValues = "DimensionValues";
    private const string _xml_element_StandardizeValues = "StandardizeValues";
    private const string _xml_element_TimeIntervalSize = "TimeIntervalSize";
    private const string _xml_element_TimeIntervalUnits = "TimeIntervalUnits";
    private const string _xml_element_TimeAggregationType = "TimeAggregationType";
    private const string _xml_element_TrimIncompleteTimeInterval = "TrimIncompleteTimeInterval";
    private const string _xml_element_DateTimeFormat = "DateTimeFormat";
    #endregion
    #region Fields
    private ChartTemporalProfilePlotType _plotType;
    /// <summary>
    /// -1 is the starting size and stays in place when the XML has no TimeIntervalSize element,
    /// because reading only overwrites fields whose elements appear.
    /// </summary>
    private double _timeIntervalSize = -1;
    /// <summary>
    /// Months is the fallback unit for the same reason: a series read without TimeIntervalUnits
    /// keeps months rather than the enum type's default value.
    /// </summary>
    private esriTimeUnits _timeIntervalUnits = esriTimeUnits.esriTimeUnitsMonths;
    /// <summary>
    /// The array is held by reference. Replacing it through Variables raises a notification, but
    /// changing its entries in place does not.
    /// </summary>
    private CIMChartTemporalProfileVariable[] _variables;
    private CIMChartTemporalProfileBands _bands;
    private CIMChartTemporalProfileDimensionValues _dimensionValues;
    private bool _standardizeValues;
    private ChartTimeAggregationType _timeAggregationType;
    private bool _trimIncompleteTimeInterval;
    private string _dateTimeFormat;
    #endregion
    #region Properties
    public ChartTemporalProfilePlotType PlotType
    {
      get { return _plotType; }
      set
      {
        _plotType = value;
        RaisePropertyChanged(_xml_element_PlotType);
      }
    }
    public CIMChartTemporalProfileVariable[] Variables
    {
      get { return _variables; }
      set
      {
        _variables = value;
        RaisePropertyChanged(_xml_element_Variables);
      }
    }
    public CIMChartTemporalProfileBands Bands
    {
      get { return _bands; }
      set
      {
        _bands = value;
        RaisePropertyChanged(_xml_element_Bands);
      }
    }
    public CIMChartTemporalProfileDimensionValues DimensionValues
    {
      get { return _dimensionValues; }
      set
      {
        _dimensionValues = value;
        RaisePropertyChanged(_xml_element_DimensionValues);
      }
    }
    public bool StandardizeValues
    {
      get { return _standardizeValues; }
      set
      {
        _standardizeValues = value;
        RaisePropertyChanged(_xml_element_StandardizeValues);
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
    public esriTimeUnits TimeIntervalUnits
    {
      get { return _timeIntervalUnits; }
      set
      {
        _timeIntervalUnits = value;
        RaisePropertyChanged(_xml_element_TimeIntervalUnits);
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
    public bool TrimIncompleteTimeInterval
    {
      get { return _trimIncompleteTimeInterval; }
      set
      {
        _trimIncompleteTimeInterval = value;
        RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval);
      }
    }
    public string DateTimeFormat
    {
      get { return _dateTimeFormat; }
      set
      {
        _dateTimeFormat = value;
        RaisePropertyChanged(_xml_element_DateTimeFormat);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first claim. If it consumes the element, none of the names below are
      // checked, so a base element sharing one of these names would never reach this class's
      // branches.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_PlotType)
      {
        // Fields are assigned directly rather than through the properties, so reading XML raises
        // no change notifications.
        _plotType = XmlReaderExtensions.ReadBasicElement<ChartTemporalProfilePlotType>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Variables)
      {
        // The whole array is replaced on each match, so if the XML repeats the Variables element,
        // only the last one is kept.
        _variables = reader.ReadCIMArrayElement<CIMChartTemporalProfileVariable>();
        return true;
      }
      if (reader.Name == _xml_element_Bands)
      {
        _bands = reader.ReadCIMElement<CIMChartTemporalProfileBands>();
        return true;
      }
      if (reader.Name == _xml_element_DimensionValues)
      {
        _dimensionValues = reader.ReadCIMElement<CIMChartTemporalProfileDimensionValues>();
        return true;
      }
      if (reader.Name == _xml_element_StandardizeValues)
      {
        _standardizeValues = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TimeIntervalSize)
      {
        _timeIntervalSize = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TimeIntervalUnits)
      {
        _timeIntervalUnits = XmlReaderExtensions.ReadBasicElement<esriTimeUnits>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TimeAggregationType)
      {
        _timeAggregationType = XmlReaderExtensions.ReadBasicElement<ChartTimeAggregationType>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TrimIncompleteTimeInterval)
      {
        _trimIncompleteTimeInterval = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_DateTimeFormat)
      {
        _dateTimeFormat = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      // Trend elements are tried only after every name above has failed to match. Returning false
      // tells the caller that nothing in this class consumed the element.
      if (ReadTrendXmlElement(reader))
        return true;
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Output order is base elements, then these ten fields as listed, then the trend elements.
      // This method's own reading matches by name, so the order here shapes the output document
      // rather than what can be read back.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_PlotType, _plotType, false);
      writer.WriteArrayElement(_xml_element_Variables, _variables, false);
      writer.WriteElement(_xml_element_Bands, _bands, false);
      writer.WriteElement(_xml_element_DimensionValues, _dimensionValues, false);
      writer.WriteElement(_xml_element_StandardizeValues, _standardizeValues, false);
      writer.WriteElement(_xml_element_TimeIntervalSize, _timeIntervalSize, false);
      writer.WriteElement(_xml_element_TimeIntervalUnits, _timeIntervalUnits, false);
      writer.WriteElement(_xml_element_TimeAggregationType, _timeAggregationType, false);
      writer.WriteElement(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval, false);
      writer.WriteElement(_xml_element_DateTimeFormat, _dateTimeFormat, false);
      // The trend elements come last, after DateTimeFormat, mirroring their last-resort position
      // in ReadXmlElement.
      WriteTrendXmlElements(writer);
    }
    #region Public members
    /// <summary>
    /// Static counterpart of ToXml; builds a new series from an XML string through the shared
    /// generic helper. Fields with no element in the string keep their starting values, such as an
    /// interval size of -1.
    /// </summary>
    public static CIMChartTemporalProfileSeries FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileSeries>(xml);
    }
    /// <summary>
    /// Overrides the base ToXml so that the generic helper is typed to this series class.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileSeries>(this);
    }
    #endregion
  }
}
