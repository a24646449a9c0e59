/*
 * Describes one line style (its visibility, width, dash style and color) and round-trips it
 * through CIM XML. The histogram series, line series and marker classes in this document nest it
 * as an element. Setters store and notify. The XML reader assigns fields by element name without
 * notifying, and the writer emits all four fields after the base elements.
 */
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIMChartLineSymbolProperties defines properties for a CIMChartSeries.      
  /// </summary>
  public class CIMChartLineSymbolProperties : CIMObject
  {
    #region XML element name constants

    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Style = "Style";
    private const string _xml_element_Color = "Color";

    #endregion

    #region private fields

    /// <summary>
    /// A line with no Visible or Width element in the XML is visible and 2.0 wide. The dash style
    /// starts at the enum's zero value and the color at null.
    /// </summary>
    private bool _visible = true;
    private double _width = 2.0;
    private ChartLineDashStyle _style;
    private CIMColor _color;

    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets whether the line is visible to the user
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
    /// Sets or gets the line width.
    /// </summary>
    public double Width
    {
      get { return _width; }
      set
      {
        // The width is stored unchecked, so zero or negative values are accepted.
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    /// <summary>
    /// Sets or gets the ChartLineDashStyle enum value for this property.
    /// </summary>
    public ChartLineDashStyle Style
    {
      get { return _style; }
      set
      {
        _style = value;
        RaisePropertyChanged(_xml_element_Style);
      }
    }

    /// <summary>
    /// Sets or gets the CIMColor for this property.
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

    #endregion

    #region Read/Write

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are matched first, and only names the base rejects are compared with the
      // four constants below.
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

      if (reader.Name == _xml_element_Style)
      {
        _style = reader.ReadBasicElement<ChartLineDashStyle>();
        return true;
      }

      if (reader.Name == _xml_element_Color)
      {
        // Color is a nested CIM object read as a whole element; the other three values are basic
        // ones.
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base elements come before Visible, Width, Style and Color, which are always written in
      // that order.
      base.WriteXmlElements(writer);

      writer.WriteElement<bool>(_xml_element_Visible, _visible);

      writer.WriteElement<double>(_xml_element_Width, _width);

      writer.WriteElement<ChartLineDashStyle>(_xml_element_Style, _style);

      writer.WriteElement<CIMColor>(_xml_element_Color, _color);
    }

    public static new CIMChartLineSymbolProperties FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartLineSymbolProperties>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion

  }
}
