/*
 * Describes a chart marker (its visibility, width, height, style, fill color and outline) and maps
 * it to and from CIM XML. The outline is a CIMChartLineSymbolProperties object, so reading or
 * writing a marker nests a complete line-symbol element inside it. Setters notify under the
 * element name, reading assigns fields by name without notifying, and writing emits all six fields
 * after the base elements.
 */
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIMChartMarkerSymbolProperties defines properties for a CIMChartSeries.      
  /// </summary>
  public class CIMChartMarkerSymbolProperties : CIMObject
  {
    #region XML element name constants

    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Height = "Height";
    private const string _xml_element_Style = "Style";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";

    #endregion

    #region private fields

    /// <summary>
    /// Markers default to visible and 2.0 by 2.0. The style takes the enum's zero value, and the
    /// color and outline start null, so an outline exists only after it is set or read.
    /// </summary>
    private bool _visible = true;
    private double _width = 2.0;
    private double _height = 2.0;
    private ChartMarkerSymbolStyle _style;
    private CIMColor _color;
    private CIMChartLineSymbolProperties _lineSymbolProperties;
    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets whether the marker is shown.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    /// <summary>
    /// Sets or gets the marker symbol width.
    /// </summary>
    public double Width
    {
      get { return _width; }
      set
      {
        // Width and height are independent and unchecked, so a marker may be given unequal, zero
        // or negative sizes.
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    /// <summary>
    /// Sets or gets the marker symbol height.
    /// </summary>
    public double Height
    {
      get { return _height; }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    /// <summary>
    /// Sets or gets the marker symbol style as defined by the ChartMarkerSymbolStyle enumeration. 
    /// </summary>
    public ChartMarkerSymbolStyle Style
    {
      get { return _style; }
      set
      {
        _style = value;
        RaisePropertyChanged(_xml_element_Style);
      }
    }

    /// <summary>
    /// Sets or gets the marker color.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// Sets or gets the marker outline symbol properties.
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

    #endregion

    #region Read/Write

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Returns true when the base, or one of the six checks below, consumes the current element.
      // For example, a Height element holding 4 is rejected by the base and by Visible and Width,
      // then stored as 4.0 in _height, leaving _width unchanged.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Style)
      {
        _style = reader.ReadBasicElement<ChartMarkerSymbolStyle>();
        return true;
      }

      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_LineSymbolProperties)
      {
        // The outline is read as a whole CIMChartLineSymbolProperties object and replaces any
        // outline held before.
        _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements come first, then the six fields in declaration order, ending with the nested
      // outline.
      base.WriteXmlElements(writer);

      writer.WriteElement<bool>(_xml_element_Visible, _visible);

      writer.WriteElement<double>(_xml_element_Width, _width);

      writer.WriteElement<double>(_xml_element_Height, _height);

      writer.WriteElement<ChartMarkerSymbolStyle>(_xml_element_Style, _style);

      writer.WriteElement<CIMColor>(_xml_element_Color, _color);

      writer.WriteElement<CIMChartLineSymbolProperties>(_xml_element_LineSymbolProperties, _lineSymbolProperties);
    }

    /// <summary>
    /// Declared new to return the marker type from the generic reader helper.
    /// </summary>
    public static new CIMChartMarkerSymbolProperties FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartMarkerSymbolProperties>(xml);
    }

    /// <summary>
    /// Overridden so that serializing through a CIMObject reference still uses this type.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion

  }
}
