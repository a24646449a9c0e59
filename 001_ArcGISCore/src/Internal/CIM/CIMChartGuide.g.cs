using System;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS;
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartGuide : CIMObject
  {
    #region NamesInXmlForReal
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_LabelText = "LabelText";
    private const string _xml_element_LabelPosition = "LabelPosition";
    private const string _xml_element_ValueFrom = "ValueFrom";
    private const string _xml_element_ValueTo = "ValueTo";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_GuideType = "GuideType";
    private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
    #endregion
    #region Members
    private string _name;
    private string _label;
    private CIMChartTextProperties _labelText;
    private ChartPosition _labelPosition = ChartPosition.ChartPosition_Top;
    private double _valueFrom;
    private double _valueTo;
    private bool _visible = true;
    private ChartGuideType _guideType;
    private CIMChartFillSymbolProperties _fillSymbolProperties;
    #endregion
    #region Properties
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    public CIMChartTextProperties LabelText
    {
      get { return _labelText; }
      set
      {
        _labelText = value;
        RaisePropertyChanged(_xml_element_LabelText);
      }
    }

    public ChartPosition LabelPosition
    {
      get { return _labelPosition; }
      set
      {
        _labelPosition = value;
        RaisePropertyChanged(_xml_element_LabelPosition);
      }
    }

    public double ValueFrom
    {
      get { return _valueFrom; }
      set
      {
        _valueFrom = value;
        RaisePropertyChanged(_xml_element_ValueFrom);
      }
    }

    public double ValueTo
    {
      get { return _valueTo; }
      set
      {
        _valueTo = value;
        RaisePropertyChanged(_xml_element_ValueTo);
      }
    }

    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    public ChartGuideType GuideType
    {
      get { return _guideType; }
      set
      {
        _guideType = value;
        RaisePropertyChanged(_xml_element_GuideType);
      }
    }

    public CIMChartFillSymbolProperties FillSymbolProperties
    {
      get { return _fillSymbolProperties; }
      set
      {
        _fillSymbolProperties = value;
        RaisePropertyChanged(_xml_element_FillSymbolProperties);
      }
    }

    #endregion
    #region Serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true; // must call the base class

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LabelText)
      {
        _labelText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }
      if (reader.Name == _xml_element_LabelPosition)
      {
        _labelPosition = reader.ReadBasicElement<ChartPosition>();
        return true;
      }
      if (reader.Name == _xml_element_ValueFrom)
      {
        _valueFrom = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ValueTo)
      {
        _valueTo = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_GuideType)
      {
        _guideType = reader.ReadBasicElement<ChartGuideType>();
        return true;
      }
      if (reader.Name == _xml_element_FillSymbolProperties)
      {
        _fillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); // must call the base class
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Label, _label);
      writer.WriteElement(_xml_element_LabelText, _labelText);
      writer.WriteElement(_xml_element_LabelPosition, _labelPosition);
      writer.WriteElement(_xml_element_ValueFrom, _valueFrom);
      writer.WriteElement(_xml_element_ValueTo, _valueTo);
      writer.WriteElement(_xml_element_Visible, _visible);
      writer.WriteElement(_xml_element_GuideType, _guideType);
      writer.WriteElement(_xml_element_FillSymbolProperties, _fillSymbolProperties);
    }

    public static CIMChartGuide FromXml(String xml)
    {
      return xml.FromXml<CIMChartGuide>();
    }

    public override string ToXml()
    {
      return this.ToXml<CIMChartGuide>();
    }
    #endregion Serialization
  }

}
