/*
 * Holds the settings of a histogram chart series and converts them to and from CIM XML. Each
 * property setter stores its value in a private field and raises a change notification named by
 * the matching element constant. ReadXmlElement fills the same fields directly from a reader, and
 * WriteXmlElements emits every field after the base series elements. FromXml and ToXml wrap both
 * paths through the shared generic XML helpers. Fields missing from the input keep their initial
 * values, such as the bin count of 8.
 */
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Defines the properties of a histogram chart series, including distribution and comparison distributions and summary statistics.
  /// </summary>
  public class CIMChartHistogramSeries : CIMChartSeries
  {

    #region XML element name constants

    /// <summary>
    /// Each constant serves both as the XML element name and as the name passed to
    /// RaisePropertyChanged. Each string equals its property's name, so renaming one changes the
    /// serialized format and the notified name together.
    /// </summary>
    private const string _xml_element_BinCount     = "BinCount";
    private const string _xml_element_ShowMean          = "ShowMean";
    private const string _xml_element_ShowMedian             = "ShowMedian";
    private const string _xml_element_ShowStandardDeviation            = "ShowStandardDeviation";
    private const string _xml_element_FillSymbolProperties     = "FillSymbolProperties";
    private const string _xml_element_MeanLineSymbolProperties     = "MeanLineSymbolProperties";
    private const string _xml_element_MedianLineSymbolProperties     = "MedianLineSymbolProperties";
    private const string _xml_element_StandardDeviationLineSymbolProperties     = "StandardDeviationLineSymbolProperties";
    private const string _xml_element_ShowComparisonDistribution     = "ShowComparisonDistribution";
    private const string _xml_element_DataTransformationType     = "DataTransformationType";
    private const string _xml_element_DistributionLineSymbolProperties     = "DistributionLineSymbolProperties";
    #endregion

    #region private fields

    /// <summary>
    /// Starts at 8, so a series built in code, or read from XML without a BinCount element, reports
    /// 8 bins. The other fields start at their type defaults: false, null or the enum's zero value.
    /// </summary>
    private int _binCount = 8;
    private bool _showMean;
    private bool _showMedian;
    private bool _showStandardDeviation;
    private CIMChartFillSymbolProperties _fillSymbolProperties;
    private CIMChartLineSymbolProperties _meanLineSymbolProperties;
    private CIMChartLineSymbolProperties _medianLineSymbolProperties;
    private CIMChartLineSymbolProperties _standardDeviationLineSymbolProperties;
    private bool _showComparisonDistribution;
    private ChartDataTransformationType _dataTransformationType;
    private CIMChartLineSymbolProperties _distributionLineSymbolProperties;

    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets the target histogram bin count.
    /// </summary>
    public int BinCount
    {
      get { return _binCount; }
      set
      {
        // Any int is stored as given, including zero or a negative number; no range is enforced
        // here.
        _binCount = value;
        // The notification fires on every assignment, even when the new value equals the old one.
        RaisePropertyChanged(_xml_element_BinCount);
      }
    }

    /// <summary>
    /// Sets or gets a value indicating whether the mean is shown.
    /// </summary>
    public bool ShowMean
    {
      get { return _showMean; }
      set
      {
        _showMean = value;
        RaisePropertyChanged(_xml_element_ShowMean);
      }
    }

    /// <summary>
    /// Sets or gets a value indicating whether the median is shown.
    /// </summary>
    public bool ShowMedian
    {
      get { return _showMedian; }
      set
      {
        _showMedian = value;
        RaisePropertyChanged(_xml_element_ShowMedian);
      }
    }

    /// <summary>
    /// Sets or gets a value indicating whether the standard deviation is shown.
    /// </summary>
    public bool ShowStandardDeviation
    {
      get { return _showStandardDeviation; }
      set
      {
        _showStandardDeviation = value;
        RaisePropertyChanged(_xml_element_ShowStandardDeviation);
      }
    }

    /// <summary>
    /// Sets or gets the histogram fill symbol properties.
    /// </summary>
    public CIMChartFillSymbolProperties FillSymbolProperties
    {
      get { return _fillSymbolProperties; }
      set
      {
        _fillSymbolProperties = value;
        RaisePropertyChanged(_xml_element_FillSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the mean reference line symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties MeanLineSymbolProperties
    {
      get { return _meanLineSymbolProperties; }
      set
      {
        _meanLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MeanLineSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the median reference line symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties MedianLineSymbolProperties
    {
      get { return _medianLineSymbolProperties; }
      set
      {
        _medianLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MedianLineSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the standard deviation symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties StandardDeviationLineSymbolProperties
    {
      get { return _standardDeviationLineSymbolProperties; }
      set
      {
        _standardDeviationLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_StandardDeviationLineSymbolProperties);
      }
    }

    /// <summary>
    /// Sets or gets the flag indicating whether to show the comparison distribution for the given series.
    /// </summary>
    /// <value>
    /// A flag used to show the comparison distribution.
    /// </value>
    public bool ShowComparisonDistribution
    {
      get { return _showComparisonDistribution; }
      set
      {
        _showComparisonDistribution = value;
        RaisePropertyChanged(_xml_element_ShowComparisonDistribution);
      }
    }

    /// <summary>
    /// Sets or gets the enum values defining the type of data transformation to use when selecting comparison values. 
    /// </summary>
    public ChartDataTransformationType DataTransformationType
    {
      get { return _dataTransformationType; }
      set
      {
        _dataTransformationType = value;
        RaisePropertyChanged(_xml_element_DataTransformationType);
      }
    }

    /// <summary>
    /// Sets or gets the distribution (or comparison) line symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties DistributionLineSymbolProperties
    {
      get { return _distributionLineSymbolProperties; }
      set
      {
        _distributionLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_DistributionLineSymbolProperties);
      }
    }

    #endregion

    #region Read/Write

    /// <summary>
    /// Called with the reader on one child element. It returns true when that element was consumed,
    /// and false when the name matches neither the base class nor any field here. For example, a
    /// reader on ShowMedian is rejected by the base, then by BinCount and ShowMean, and then sets
    /// _showMedian from the element and returns true.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base series is asked first, so any element name it recognizes is consumed there and
      // never reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_BinCount)
      {
        // Fields are assigned directly rather than through the properties, so loading raises no
        // property change notifications.
        _binCount = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_ShowMean)
      {
        _showMean = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowMedian)
      {
        _showMedian = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowStandardDeviation)
      {
        _showStandardDeviation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FillSymbolProperties)
      {
        // Nested symbol objects are read as whole CIM elements through ReadCIMElement, unlike the
        // scalar values read with ReadBasicElement.
        _fillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MeanLineSymbolProperties)
      {
        _meanLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MedianLineSymbolProperties)
      {
        _medianLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_StandardDeviationLineSymbolProperties)
      {
        _standardDeviationLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_ShowComparisonDistribution)
      {
        _showComparisonDistribution = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DataTransformationType)
      {
        _dataTransformationType = reader.ReadBasicElement<ChartDataTransformationType>();
        return true;
      }

      if (reader.Name == _xml_element_DistributionLineSymbolProperties)
      {
        _distributionLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      // Returning false leaves the unrecognized element to the caller.
      return false;
    }

    /// <summary>
    /// Writes the base series elements first, then all eleven fields of this class in a fixed
    /// order, whatever their values. The reader matches by name, so it does not depend on this
    /// order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<int>(_xml_element_BinCount, _binCount);

      writer.WriteElement<bool>(_xml_element_ShowMean, _showMean);

      writer.WriteElement<bool>(_xml_element_ShowMedian, _showMedian);

      writer.WriteElement<bool>(_xml_element_ShowStandardDeviation, _showStandardDeviation);

      // Symbol properties are written unconditionally, even while the field is still null; how a
      // null reference is emitted is up to WriteElement.
      writer.WriteElement<CIMChartFillSymbolProperties>(_xml_element_FillSymbolProperties, _fillSymbolProperties);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_MeanLineSymbolProperties, _meanLineSymbolProperties);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_MedianLineSymbolProperties, _medianLineSymbolProperties);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_StandardDeviationLineSymbolProperties, _standardDeviationLineSymbolProperties);

      writer.WriteElement<bool>(_xml_element_ShowComparisonDistribution, _showComparisonDistribution);

      writer.WriteElement<ChartDataTransformationType>(_xml_element_DataTransformationType, _dataTransformationType);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_DistributionLineSymbolProperties, _distributionLineSymbolProperties);
    }

    /// <summary>
    /// Declared new to hide the base FromXml, so a call on this class returns a
    /// CIMChartHistogramSeries parsed by the generic helper for that type.
    /// </summary>
    public static new CIMChartHistogramSeries FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartHistogramSeries>(xml);
    }

    /// <summary>
    /// Overridden so that ToXml called through a base reference still serializes this instance with
    /// the helper.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }

}
