/*
 * Stores a chart legend's display settings and maps them to and from CIM XML elements after those
 * of CIMObject. Setters update a field and raise a notification named after the matching element.
 * Reading assigns the fields directly, and writing emits all five fields after the base elements.
 */
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIMChartLegend defines the properties of a chart Legend.
  /// </summary>
  public class CIMChartLegend : CIMObject
  {
    #region XML element name constants

    private const string _xml_element_Visible     = "Visible";
    private const string _xml_element_Title       = "Title";
    private const string _xml_element_Alignment   = "Alignment";
    private const string _xml_element_ValueFormat = "ValueFormat";
    private const string _xml_element_LegendText  = "LegendText";

    #endregion

    #region private fields

    /// <summary>
    /// These defaults apply whenever the XML omits an element: the legend is visible and aligned
    /// right, and the title, value format and text properties stay null.
    /// </summary>
    private bool                   _visible     = true;
    private string                 _title       = null;
    private ChartLegendAlignment   _alignment   = ChartLegendAlignment.Right;
    private string                 _valueFormat = null;
    private CIMChartTextProperties _legendText  = null;

    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets whether the Legend is shown.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        // The notification carries the element name, which equals the property name, and is raised
        // even if the value is unchanged.
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    /// <summary>
    /// Sets or gets the chart Legend title.
    /// </summary>
    public string Title
    {
      get { return _title; }
      set
      {
        _title = value;
        RaisePropertyChanged(_xml_element_Title);
      }
    }

    /// <summary>
    /// Sets or gets the alignment for this Legend. 
    /// </summary>
    public ChartLegendAlignment Alignment
    {
      get { return _alignment; }
      set
      {
        _alignment = value;
        RaisePropertyChanged(_xml_element_Alignment);
      }
    }

    /// <summary>
    /// Sets or gets a format string used for showing values in the Legend.
    /// </summary>
    public string ValueFormat
    {
      get { return _valueFormat; }
      set
      {
        _valueFormat = value;
        RaisePropertyChanged(_xml_element_ValueFormat);
      }
    }

    /// <summary>
    /// Sets or gets the font and transformation properties used for Legend text.
    /// </summary>
    public CIMChartTextProperties LegendText
    {
      get { return _legendText; }
      set
      {
        _legendText = value;
        RaisePropertyChanged(_xml_element_LegendText);
      }
    }

    #endregion

    #region Read/Write

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base CIMObject gets the first chance at each element, so only names it rejects reach
      // these comparisons. Each match assigns its field without raising a notification.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Alignment)
      {
        _alignment = reader.ReadBasicElement<ChartLegendAlignment>();
        return true;
      }

      if (reader.Name == _xml_element_ValueFormat)
      {
        _valueFormat = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_LegendText)
      {
        // Legend text is a nested CIM object, so it is read as a whole element rather than as a
        // basic value.
        _legendText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // All five fields are written on every call, including a null title, value format or text
      // properties; how those are emitted is left to WriteElement.
      writer.WriteElement<bool>(_xml_element_Visible, _visible);

      writer.WriteElement<string>(_xml_element_Title, _title);

      writer.WriteElement<ChartLegendAlignment>(_xml_element_Alignment, _alignment);

      writer.WriteElement<string>(_xml_element_ValueFormat, _valueFormat);

      writer.WriteElement<CIMChartTextProperties>(_xml_element_LegendText, _legendText);
    }

    /// <summary>
    /// Declared new so it returns the legend type rather than the base type.
    /// </summary>
    public static new CIMChartLegend FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartLegend>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion

  }
}
