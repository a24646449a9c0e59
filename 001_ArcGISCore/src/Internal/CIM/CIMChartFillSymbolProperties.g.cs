using System;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS;
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartFillSymbolProperties : CIMObject
  {
    #region NamesInXmlForReal
    private const string _xml_element_Color = "Color";
    private const string _xml_element_Opacity = "Opacity";
    private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";
    #endregion
    #region Members
    private CIMColor _color;
    private int _opacity;
    private CIMChartLineSymbolProperties _lineSymbolProperties;
    #endregion
    #region Properties
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    public int Opacity
    {
      get { return _opacity; }
      set
      {
        _opacity = value;
        RaisePropertyChanged(_xml_element_Opacity);
      }
    }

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
    #region Serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true; // must call the base class

      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_Opacity)
      {
        _opacity = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_LineSymbolProperties)
      {
        _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); // must call the base class
      writer.WriteElement(_xml_element_Color, _color);
      writer.WriteElement(_xml_element_Opacity, _opacity);
      writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties);
    }

    public static CIMChartFillSymbolProperties FromXml(String xml)
    {
      return xml.FromXml<CIMChartFillSymbolProperties>();
    }

    public override string ToXml()
    {
      return this.ToXml<CIMChartFillSymbolProperties>();
    }
    #endregion Serialization
  }

}
