/*
 * Represents one location drawn on a chart as a geometry with a symbol, a label and an enabled
 * flag, and converts it to and from CIM XML. The geometry goes through the geometry-specific
 * reader and writer helpers, the symbol goes through as a nested CIM element, and the label and
 * flag go through as basic values. Setters notify under the element name, while reading assigns
 * fields without notifying.
 */
using System.Xml;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Defines a location drawn on a chart.
  /// </summary>
  public class CIMChartLocationDefinition : CIMObject
  {
    #region XML element name constants

    private const string _xml_element_Geometry = "Geometry";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Enabled = "Enabled";

    #endregion

    #region private fields

    /// <summary>
    /// The type is fully qualified because the bare name Geometry is also the name of the
    /// ArcGIS.Core.Geometry namespace and of this class's property.
    /// </summary>
    private ArcGIS.Core.Geometry.Geometry _geometry;
    private CIMSymbolReference _symbol;
    private string _label;
    /// <summary>
    /// Defaults to true, so a location read from XML without an Enabled element is drawn.
    /// </summary>
    private bool _enabled = true;
    #endregion

    #region public properties

    /// <summary>
    /// Sets or gets the geometry of the chart location. 
    /// </summary>
    public ArcGIS.Core.Geometry.Geometry Geometry
    {
      get { return _geometry; }
      set
      {
        _geometry = value;
        RaisePropertyChanged(_xml_element_Geometry);
      }
    }

    /// <summary>
    /// Sets or gets the symbol of the chart location.
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// Sets or gets the label of the chart location
    /// </summary>
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    /// <summary>
    /// Sets or gets whether the chart location is drawn.
    /// </summary>
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        _enabled = value;
        RaisePropertyChanged(_xml_element_Enabled);
      }
    }

    #endregion

    #region Read/Write

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Geometry)
      {
        // The geometry uses the geometry reader rather than ReadCIMElement. The type argument is
        // the base Geometry type, so any geometry subtype the helper returns can be stored.
        _geometry = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>();
        return true;
      }

      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Enabled)
      {
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Written through the geometry writer to match the reader, after the base elements and
      // before the symbol, label and flag.
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.Geometry>(_xml_element_Geometry, _geometry);

      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);

      writer.WriteElement<string>(_xml_element_Label, _label);

      writer.WriteElement<bool>(_xml_element_Enabled, _enabled);
    }

    /// <summary>
    /// Hides the base FromXml so the result is typed as a location definition.
    /// </summary>
    public static new CIMChartLocationDefinition FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartLocationDefinition>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }

}
