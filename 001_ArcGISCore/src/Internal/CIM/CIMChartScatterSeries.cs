/*
 * Holds the settings of a scatter chart series, namely the marker styling, a trend line switch,
 * the trend line styling, the fit type, the order and the equation switch, on top of the shared
 * series fields, and round-trips them through CIM XML. Each setter stores the value and raises a
 * notification named by the element constant. ReadXmlElement fills the fields directly without
 * notifying. Reading hands each element to the base class first and then tests the six names here.
 * Writing emits the base elements and then these six in declaration order.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartScatterSeries : CIMChartSeries
  {
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_ShowTrendLine = "ShowTrendLine";
    private const string _xml_element_TrendLineSymbolProperties = "TrendLineSymbolProperties";
    private const string _xml_element_TrendLineFitType = "TrendLineFitType";
    private const string _xml_element_TrendOrder = "TrendOrder";
    private const string _xml_element_ShowTrendEquation = "ShowTrendEquation";

    #region Private Members
    
    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    /// <summary>
    /// Unlike ShowReferenceLine on the probability plot series, these flags have no initializer and
    /// start as false.
    /// </summary>
    private bool _showTrendLine;
    private CIMChartLineSymbolProperties _trendLineSymbolProperties;
    private ArcGIS.Core.CIM.ChartTrendLineFitType _trendLineFitType;
    /// <summary>
    /// Kept exactly as given: neither the setter nor the reader checks its range, so zero or
    /// negative values are stored unchanged.
    /// </summary>
    private int _trendOrder;
    private bool _showTrendEquation;

    #endregion
    #region Public Properties

    public CIMChartMarkerSymbolProperties MarkerSymbolProperties
    {
      get => _markerSymbolProperties;
      set
      {
        _markerSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
      }
    }
    public bool ShowTrendLine
    {
      get => _showTrendLine;
      set
      {
        // The trend line flag is stored independently of TrendLineSymbolProperties; setting one
        // does not touch the other.
        _showTrendLine = value;
        RaisePropertyChanged(_xml_element_ShowTrendLine);
      }
    }
    public CIMChartLineSymbolProperties TrendLineSymbolProperties
    {
      get => _trendLineSymbolProperties;
      set
      {
        _trendLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_TrendLineSymbolProperties);
      }
    }
    public ArcGIS.Core.CIM.ChartTrendLineFitType TrendLineFitType
    {
      get => _trendLineFitType;
      set
      {
        _trendLineFitType = value;
        RaisePropertyChanged(_xml_element_TrendLineFitType);
      }
    }
    public int TrendOrder
    {
      get => _trendOrder;
      set
      {
        // No validation here; any int, including values outside what the fit type uses, is
        // accepted and announced.
        _trendOrder = value;
        RaisePropertyChanged(_xml_element_TrendOrder);
      }
    }
    public bool ShowTrendEquation
    {
      get => _showTrendEquation;
      set
      {
        _showTrendEquation = value;
        RaisePropertyChanged(_xml_element_ShowTrendEquation);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Returns true when the base class or one of the six branches below consumes the element, and
    /// false otherwise, leaving the element unread. Because it dispatches by name, the input order
    /// does not matter, and a repeated element simply overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_MarkerSymbolProperties)
      {
        _markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowTrendLine)
      {
        // The flags and the order are read with ReadBasicElement, while the two property objects
        // use ReadCIMElement.
        _showTrendLine = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_TrendLineSymbolProperties)
      {
        _trendLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_TrendLineFitType)
      {
        _trendLineFitType = reader.ReadBasicElement<ArcGIS.Core.CIM.ChartTrendLineFitType>();
        return true;
      }
      else if (reader.Name == _xml_element_TrendOrder)
      {
        _trendOrder = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowTrendEquation)
      {
        _showTrendEquation = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Shared series elements are written before the scatter elements, so the output always
      // starts with the base fields.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
      writer.WriteElement(_xml_element_ShowTrendLine, _showTrendLine, false);
      writer.WriteElement(_xml_element_TrendLineSymbolProperties, _trendLineSymbolProperties, false);
      writer.WriteElement(_xml_element_TrendLineFitType, _trendLineFitType, false);
      writer.WriteElement(_xml_element_TrendOrder, _trendOrder, false);
      writer.WriteElement(_xml_element_ShowTrendEquation, _showTrendEquation, false);
    }
    /// <summary>
    /// Declared new so the parse returns a CIMChartScatterSeries rather than the base type.
    /// </summary>
    public static new CIMChartScatterSeries FromXml(string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartScatterSeries>(xml);
    }
    /// <summary>
    /// Serializes this instance through the shared writer extension.
    /// </summary>
    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }
}
