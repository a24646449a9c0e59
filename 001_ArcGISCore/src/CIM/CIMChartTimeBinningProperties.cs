/*
 * Holds a chart's time-binning settings: how values are aggregated over time, a reference time,
 * the interval unit and size, and two flags for automatic interval calculation and trimming an
 * incomplete last interval. Each public property wraps a private field and raises a change
 * notification when set. XML support has two halves: ReadXmlElement matches one element at a time
 * by its name and fills the matching field. WriteXmlElements emits the base elements first and
 * then all six fields.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM definition of Time Binning properties for a time-enabled chart
  /// </summary>
  public partial class CIMChartTimeBinningProperties : CIMObject
  {
    private const string _xml_element_TimeAggregationType = "TimeAggregationType";
    private ChartTimeAggregationType _timeAggregationType;
    /// <summary>
    /// Time Aggregation Type.
    /// </summary>
    public ChartTimeAggregationType TimeAggregationType
    {
      get { return this._timeAggregationType; }
      // Each setter here stores the value and then raises the notification with the element-name
      // constant, which equals the property name. It does no equality check, so assigning the
      // current value still raises the event.
      set { this._timeAggregationType = value; RaisePropertyChanged(_xml_element_TimeAggregationType); }
    }

    private const string _xml_element_ReferenceTime = "ReferenceTime";
    private TimeInstant _referenceTime;
    /// <summary>
    /// Reference time.
    /// </summary>
    public TimeInstant ReferenceTime
    {
      get { return this._referenceTime; }
      // No null check is made, so ReferenceTime can be cleared to null through this setter.
      set { this._referenceTime = value; RaisePropertyChanged(_xml_element_ReferenceTime); }
    }

    private const string _xml_element_TimeIntervalUnits = "TimeIntervalUnits";
    private esriTimeUnits _timeIntervalUnits;
    /// <summary>
    /// Units of time interval.
    /// </summary>
    public esriTimeUnits TimeIntervalUnits
    {
      get { return this._timeIntervalUnits; }
      set { this._timeIntervalUnits = value; RaisePropertyChanged(_xml_element_TimeIntervalUnits); }
    }

    private const string _xml_element_TimeIntervalSize = "TimeIntervalSize";
    private double _timeIntervalSize;
    /// <summary>
    /// The time interval size
    /// </summary>
    public double TimeIntervalSize
    {
      get { return this._timeIntervalSize; }
      set { this._timeIntervalSize = value; RaisePropertyChanged(_xml_element_TimeIntervalSize); }
    }

    private const string _xml_element_CalculateAutomaticTimeInterval = "CalculateAutomaticTimeInterval";

    /// <summary>
    /// The field starts as true, unlike the other fields, which start at their zero value. A new
    /// object, or XML with no CalculateAutomaticTimeInterval element, therefore keeps automatic
    /// calculation on.
    /// </summary>
    private bool _calculateAutomaticTimeInterval = true;
    /// <summary>
    /// If true the Pro UI calculates the time interval for you.
    /// </summary>
    public bool CalculateAutomaticTimeInterval
    {
      get { return this._calculateAutomaticTimeInterval; }
      set { this._calculateAutomaticTimeInterval = value; RaisePropertyChanged(_xml_element_CalculateAutomaticTimeInterval); }
    }

    private const string _xml_element_TrimIncompleteTimeInterval = "TrimIncompleteTimeInterval";
    private bool _trimIncompleteTimeInterval;
    /// <summary>
    /// If true, the last time interval is removed if it is incomplete.
    /// </summary>
    public bool TrimIncompleteTimeInterval
    {
      get { return this._trimIncompleteTimeInterval; }
      set { this._trimIncompleteTimeInterval = value; RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval); }
    }

    #region Overrides
    /// <summary>
    /// ReadXmlElement override.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at every element. If it consumes one, the method
      // returns at once, so a name the base handles never reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;

      else if (reader.Name == _xml_element_TimeAggregationType)
      {
        this._timeAggregationType = reader.ReadBasicElement<ChartTimeAggregationType>();
        return true;
      }
      else if (reader.Name == _xml_element_ReferenceTime)
      {
        // TimeInstant is read with ReadExternalElement, while the enum, double and bool fields use
        // ReadBasicElement.
        this._referenceTime = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      else if (reader.Name == _xml_element_TimeIntervalUnits)
      {
        this._timeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      else if (reader.Name == _xml_element_TimeIntervalSize)
      {
        this._timeIntervalSize = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_CalculateAutomaticTimeInterval)
      {
        this._calculateAutomaticTimeInterval = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_TrimIncompleteTimeInterval)
      {
        this._trimIncompleteTimeInterval = reader.ReadBasicElement<bool>();
        return true;
      }

      // Returning false reports that neither this class nor its base recognized the current
      // element.
      return false;
    }

    /// <summary>
    /// WriteXmlElements override.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Because reading matches elements by name, input elements may arrive in any order. Writing
      // always uses this fixed order: base elements first, then the six fields.
      base.WriteXmlElements(writer);

      writer.WriteElement<ChartTimeAggregationType>(_xml_element_TimeAggregationType, _timeAggregationType);

      writer.WriteElement<TimeInstant>(_xml_element_ReferenceTime, _referenceTime);

      writer.WriteElement<esriTimeUnits>(_xml_element_TimeIntervalUnits, _timeIntervalUnits);

      writer.WriteElement<double>(_xml_element_TimeIntervalSize, _timeIntervalSize);

      writer.WriteElement<bool>(_xml_element_CalculateAutomaticTimeInterval, _calculateAutomaticTimeInterval);

      writer.WriteElement<bool>(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval);
    }
    #endregion
  }
}
