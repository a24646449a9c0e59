/*
 * Holds the line and marker styling of a profile graph series and its horizontal and vertical
 * units, on top of the shared series fields, and round-trips them through CIM XML. Setters store
 * the value and raise a notification named by the element constant, while ReadXmlElement sets the
 * fields without notifying. The two units go through the geometry element reader and writer, while
 * the two styling objects use the CIM ones.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartProfileGraphSeries : CIMChartSeries
  {
    private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_HorizontalUnit = "HorizontalUnit";
    private const string _xml_element_VerticalUnit = "VerticalUnit";

    #region Private Members
    
    private CIMChartLineSymbolProperties _lineSymbolProperties;
    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    /// <summary>
    /// Unlike the other fields here, both units are read with ReadGeometryElement and written with
    /// WriteGeometryElement.
    /// </summary>
    private ArcGIS.Core.Geometry.Unit _horizontalUnit;
    private ArcGIS.Core.Geometry.Unit _verticalUnit;

    #endregion
    #region Public Properties

    public CIMChartLineSymbolProperties LineSymbolProperties
    {
      get => _lineSymbolProperties;
      set
      {
        _lineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_LineSymbolProperties);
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
    public ArcGIS.Core.Geometry.Unit HorizontalUnit
    {
      get => _horizontalUnit;
      set
      {
        _horizontalUnit = value;
        RaisePropertyChanged(_xml_element_HorizontalUnit);
      }
    }
    public ArcGIS.Core.Geometry.Unit VerticalUnit
    {
      get => _verticalUnit;
      set
      {
        _verticalUnit = value;
        RaisePropertyChanged(_xml_element_VerticalUnit);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Tries the base series elements first. Otherwise it matches one of the four names here, reads
    /// that element into its field and returns true, or returns false for any other name so the
    /// element stays unread.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_LineSymbolProperties)
      {
        _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_MarkerSymbolProperties)
      {
        _markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_HorizontalUnit)
      {
        // HorizontalUnit and VerticalUnit are separate branches, so either may appear without the
        // other; a missing one leaves its field at the type's default.
        _horizontalUnit = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
        return true;
      }
      else if (reader.Name == _xml_element_VerticalUnit)
      {
        _verticalUnit = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements first, then line, marker, horizontal unit and vertical unit, in this order.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties, false);
      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
      writer.WriteGeometryElement(_xml_element_HorizontalUnit, _horizontalUnit, false);
      writer.WriteGeometryElement(_xml_element_VerticalUnit, _verticalUnit, false);
    }
    /// <summary>
    /// Declared new so the parse returns a CIMChartProfileGraphSeries rather than the base type.
    /// </summary>
    public static new CIMChartProfileGraphSeries FromXml(string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartProfileGraphSeries>(xml);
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
