/*
 * Keeps the drawing and time-aggregation settings of a line chart series and serializes them as
 * CIM XML on top of the CIMChartSeries elements. The line and marker symbol objects are nested CIM
 * elements. The aggregation type, interval units, interval size, trim flag, null policy and
 * orientation are basic values. Property setters assign a field and notify under the element's
 * name. ReadXmlElement assigns fields silently by element name, and WriteXmlElements writes all
 * eight fields after the base, in the same order the reader tests them.
 */
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIMChartLineSeries defines the properties of a line chart series. 
  /// </summary>
  public class CIMChartLineSeries : CIMChartSeries
  {
    #region XML element name constants

    /// <summary>
    /// The element names double as the property names passed to RaisePropertyChanged, so each must
    /// stay equal to its property's name.
    /// </summary>
    private const string _xml_element_LineSymbolProperties           = "LineSymbolProperties";
    private const string _xml_element_MarkerSymbolProperties         = "MarkerSymbolProperties";
    private const string _xml_element_TimeAggregationType            = "TimeAggregationType";
    private const string _xml_element_TimeIntervalUnits              = "TimeIntervalUnits";
    private const string _xml_element_TimeIntervalSize               = "TimeIntervalSize";
    private const string _xml_element_TrimIncompleteTimeInterval     = "TrimIncompleteTimeInterval";
    private const string _xml_element_NullPolicy                     = "NullPolicy";
    private const string _xml_element_VerticalOrientation            = "VerticalOrientation";
    #endregion

    #region private fields

    private CIMChartLineSymbolProperties   _lineSymbolProperties;
    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    /// <summary>
    /// The enum fields start at their zero value and the interval size at 0.0 until they are set or
    /// read. Only the orientation flag has an explicit default.
    /// </summary>
    private ChartTimeAggregationType       _timeAggregationType;
    private esriTimeUnits                  _timeIntervalUnits;
    private double                         _timeIntervalSize;
    /// <summary>
    /// Defaults to true, so XML with no VerticalOrientation element yields a vertically oriented
    /// series.
    /// </summary>
    private bool                           _verticalOrientation = true;
    private bool                           _trimIncompleteTimeInterval;
    private ChartNullPolicy                _nullPolicy;

    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets the line symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties LineSymbolProperties
    {
      get { return _lineSymbolProperties; }
      set
      {
        _lineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_LineSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the marker symbol properties.
    /// </summary>
    public CIMChartMarkerSymbolProperties MarkerSymbolProperties
    {
      get { return _markerSymbolProperties; }
      set
      {
        _markerSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the time aggregate type for this series.
    /// </summary>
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
    /// Sets or gets the esriTimeUnits value representing the time aggregation interval units (year, month, hour, etc.).
    /// </summary>
    public esriTimeUnits TimeIntervalUnits
    {
      get { return _timeIntervalUnits; }
      set
      {
        _timeIntervalUnits = value;
        RaisePropertyChanged(_xml_element_TimeIntervalUnits);
      }
    }

    /// <summary>
    /// Sets or gets the size of the time aggregation interval for this series.
    /// </summary>
    public double TimeIntervalSize
    {
      get { return _timeIntervalSize; }
      set
      {
        // Any double is kept, including zero, negative or NaN values, and it is not checked
        // against TimeIntervalUnits here.
        _timeIntervalSize = value;
        RaisePropertyChanged(_xml_element_TimeIntervalSize);
      }
    }

    /// <summary>
    /// Sets or gets whether an incomplete time interval is trimmed.
    /// </summary>
    public bool TrimIncompleteTimeInterval
    {
      get { return _trimIncompleteTimeInterval; }
      set
      {
        _trimIncompleteTimeInterval = value;
        RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval);
      }
    }

    /// <summary>
    /// Sets or gets how null values are handled in aggregated output.
    /// </summary>      
    public ChartNullPolicy NullPolicy
    {
      get { return _nullPolicy; }
      set
      {
        _nullPolicy = value;
        RaisePropertyChanged(_xml_element_NullPolicy);
      }
    }

    /// <summary>
    /// Sets or gets whether the series is drawn in vertical orientation.
    /// </summary>
    public bool VerticalOrientation
    {
      get { return _verticalOrientation; }
      set
      {
        _verticalOrientation = value;
        RaisePropertyChanged(_xml_element_VerticalOrientation);
      }
    }

    #endregion

    #region Read/Write

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Returns true once the current element has been consumed, by the base series or by one of
      // the eight checks below, and false otherwise. For example, a TimeIntervalSize element
      // holding 2.5 passes the base and four earlier names, then stores 2.5 in _timeIntervalSize.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LineSymbolProperties)
      {
        // Symbol objects come back through ReadCIMElement as whole nested objects and replace
        // whatever reference the field held.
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

      if (reader.Name == _xml_element_TimeIntervalUnits)
      {
        // The units are read independently of the size; nothing here requires both elements to
        // appear together.
        _timeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_TimeIntervalSize)
      {
        _timeIntervalSize = reader.ReadBasicElement<double>();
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
        // Reading false here overrides the true default.
        _verticalOrientation = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// The base series elements are written first, then the eight fields in a fixed order. Values
    /// are written whether or not they were ever set, so defaults are persisted too.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_LineSymbolProperties, _lineSymbolProperties);

      writer.WriteElement<CIMChartMarkerSymbolProperties>(_xml_element_MarkerSymbolProperties, _markerSymbolProperties);

      writer.WriteElement<ChartTimeAggregationType>(_xml_element_TimeAggregationType, _timeAggregationType);

      writer.WriteElement<esriTimeUnits>(_xml_element_TimeIntervalUnits, _timeIntervalUnits);

      writer.WriteElement<double>(_xml_element_TimeIntervalSize, _timeIntervalSize);

      writer.WriteElement<bool>(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval);

      writer.WriteElement<ChartNullPolicy>(_xml_element_NullPolicy, _nullPolicy);

      writer.WriteElement<bool>(_xml_element_VerticalOrientation, _verticalOrientation);
    }

    /// <summary>
    /// Hides the base factory with new, so callers get a CIMChartLineSeries directly from the
    /// generic reader helper.
    /// </summary>
    public static new CIMChartLineSeries FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartLineSeries>(xml);
    }

    /// <summary>
    /// Overrides the base so that serializing through a CIMChartSeries reference still uses this
    /// type.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }
}
