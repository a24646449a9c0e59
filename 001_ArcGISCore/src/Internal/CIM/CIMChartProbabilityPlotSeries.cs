/*
 * Holds the probability plot settings of a chart series, on top of the shared series fields, and
 * moves them to and from CIM XML. Each setter stores its value and raises a change notification
 * named by the matching element constant. ReadXmlElement assigns the fields directly, so reading
 * raises no notifications. Reading lets the base class try each element first and then matches the
 * five names here. Writing emits the base elements first and then these five in a fixed order.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartProbabilityPlotSeries : CIMChartSeries
  {
    /// <summary>
    /// Each constant is both the XML element name and the name passed to RaisePropertyChanged, so
    /// renaming one changes the serialized format and the notification name together.
    /// </summary>
    private const string _xml_element_ProbabilityPlotType = "ProbabilityPlotType";
    private const string _xml_element_DataTransformationType = "DataTransformationType";
    private const string _xml_element_ShowReferenceLine = "ShowReferenceLine";
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_ReferenceLineSymbolProperties = "ReferenceLineSymbolProperties";

    #region Private Members
    
    private ArcGIS.Core.CIM.ChartProbabilityPlotType _probabilityPlotType;
    private ChartDataTransformationType _dataTransformationType;
    /// <summary>
    /// Starts as true, so an instance whose XML input has no ShowReferenceLine element keeps the
    /// reference line switched on; the other fields start at their type defaults.
    /// </summary>
    private bool _showReferenceLine = true;
    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    private CIMChartLineSymbolProperties _referenceLineSymbolProperties;

    #endregion
    #region Public Properties

    public ArcGIS.Core.CIM.ChartProbabilityPlotType ProbabilityPlotType
    {
      get => _probabilityPlotType;
      // The setter has no equality check, so assigning the value it already holds still raises a
      // notification.
      set
      {
        _probabilityPlotType = value;
        RaisePropertyChanged(_xml_element_ProbabilityPlotType);
      }
    }
    public ChartDataTransformationType DataTransformationType
    {
      get => _dataTransformationType;
      set
      {
        _dataTransformationType = value;
        RaisePropertyChanged(_xml_element_DataTransformationType);
      }
    }
    public bool ShowReferenceLine
    {
      get => _showReferenceLine;
      set
      {
        _showReferenceLine = value;
        RaisePropertyChanged(_xml_element_ShowReferenceLine);
      }
    }
    public CIMChartMarkerSymbolProperties MarkerSymbolProperties
    {
      get => _markerSymbolProperties;
      set
      {
        _markerSymbolProperties = value;
        RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
      }
    }
    public CIMChartLineSymbolProperties ReferenceLineSymbolProperties
    {
      get => _referenceLineSymbolProperties;
      set
      {
        _referenceLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_ReferenceLineSymbolProperties);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Returns true once the current element has been read by the base class or by one of the
    /// branches below; false means the name matched nothing here and the element was left unread.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base runs first so the shared series elements are claimed before this class's names
      // are tested.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_ProbabilityPlotType)
      {
        // Matching goes by element name, not by position, so these elements may arrive in any
        // order.
        _probabilityPlotType = reader.ReadBasicElement<ArcGIS.Core.CIM.ChartProbabilityPlotType>();
        return true;
      }
      else if (reader.Name == _xml_element_DataTransformationType)
      {
        _dataTransformationType = reader.ReadBasicElement<ChartDataTransformationType>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowReferenceLine)
      {
        _showReferenceLine = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_MarkerSymbolProperties)
      {
        _markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_ReferenceLineSymbolProperties)
      {
        _referenceLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements come before the subclass elements, which fixes their order in the output.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ProbabilityPlotType, _probabilityPlotType, false);
      writer.WriteElement(_xml_element_DataTransformationType, _dataTransformationType, false);
      writer.WriteElement(_xml_element_ShowReferenceLine, _showReferenceLine, false);
      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
      writer.WriteElement(_xml_element_ReferenceLineSymbolProperties, _referenceLineSymbolProperties, false);
    }
    /// <summary>
    /// Declared new so the parse returns this concrete type rather than the base type.
    /// </summary>
    public static new CIMChartProbabilityPlotSeries FromXml(string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartProbabilityPlotSeries>(xml);
    }
    /// <summary>
    /// Serializes this instance as a whole through the shared writer extension.
    /// </summary>
    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }
}
