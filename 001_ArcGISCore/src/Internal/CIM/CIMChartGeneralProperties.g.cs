using System;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS;
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartGeneralProperties : CIMObject
  {
    #region NamesInXmlForReal
    private const string _xml_element_Title = "Title";
    private const string _xml_element_SubTitle = "SubTitle";
    private const string _xml_element_Footer = "Footer";
    private const string _xml_element_Theme = "Theme";
    private const string _xml_element_TitleText = "TitleText";
    private const string _xml_element_SubTitleText = "SubTitleText";
    private const string _xml_element_FooterText = "FooterText";
    private const string _xml_element_BackgroundSymbolProperties = "BackgroundSymbolProperties";
    private const string _xml_element_GridLineSymbolProperties = "GridLineSymbolProperties";
    #endregion
    #region Members
    private string _title;
    private string _subTitle;
    private string _footer;
    private string _theme;
    private CIMChartTextProperties _titleText;
    private CIMChartTextProperties _subTitleText;
    private CIMChartTextProperties _footerText;
    private CIMChartFillSymbolProperties _backgroundSymbolProperties;
    private CIMChartLineSymbolProperties _gridLineSymbolProperties;
    #endregion
    #region Properties
    public string Title
    {
      get { return _title; }
      set
      {
        _title = value;
        RaisePropertyChanged(_xml_element_Title);
      }
    }

    public string SubTitle
    {
      get { return _subTitle; }
      set
      {
        _subTitle = value;
        RaisePropertyChanged(_xml_element_SubTitle);
      }
    }

    public string Footer
    {
      get { return _footer; }
      set
      {
        _footer = value;
        RaisePropertyChanged(_xml_element_Footer);
      }
    }

    public string Theme
    {
      get { return _theme; }
      set
      {
        _theme = value;
        RaisePropertyChanged(_xml_element_Theme);
      }
    }

    public CIMChartTextProperties TitleText
    {
      get { return _titleText; }
      set
      {
        _titleText = value;
        RaisePropertyChanged(_xml_element_TitleText);
      }
    }

    public CIMChartTextProperties SubTitleText
    {
      get { return _subTitleText; }
      set
      {
        _subTitleText = value;
        RaisePropertyChanged(_xml_element_SubTitleText);
      }
    }

    public CIMChartTextProperties FooterText
    {
      get { return _footerText; }
      set
      {
        _footerText = value;
        RaisePropertyChanged(_xml_element_FooterText);
      }
    }

    public CIMChartFillSymbolProperties BackgroundSymbolProperties
    {
      get { return _backgroundSymbolProperties; }
      set
      {
        _backgroundSymbolProperties = value;
        RaisePropertyChanged(_xml_element_BackgroundSymbolProperties);
      }
    }

    public CIMChartLineSymbolProperties GridLineSymbolProperties
    {
      get { return _gridLineSymbolProperties; }
      set
      {
        _gridLineSymbolProperties = value;
        RaisePropertyChanged(_xml_element_GridLineSymbolProperties);
      }
    }

    #endregion
    #region Serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true; // must call the base class

      if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SubTitle)
      {
        _subTitle = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Footer)
      {
        _footer = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Theme)
      {
        _theme = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_TitleText)
      {
        _titleText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }
      if (reader.Name == _xml_element_SubTitleText)
      {
        _subTitleText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }
      if (reader.Name == _xml_element_FooterText)
      {
        _footerText = reader.ReadCIMElement<CIMChartTextProperties>();
        return true;
      }
      if (reader.Name == _xml_element_BackgroundSymbolProperties)
      {
        _backgroundSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }
      if (reader.Name == _xml_element_GridLineSymbolProperties)
      {
        _gridLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); // must call the base class
      writer.WriteElement(_xml_element_Title, _title);
      writer.WriteElement(_xml_element_SubTitle, _subTitle);
      writer.WriteElement(_xml_element_Footer, _footer);
      writer.WriteElement(_xml_element_Theme, _theme);
      writer.WriteElement(_xml_element_TitleText, _titleText);
      writer.WriteElement(_xml_element_SubTitleText, _subTitleText);
      writer.WriteElement(_xml_element_FooterText, _footerText);
      writer.WriteElement(_xml_element_BackgroundSymbolProperties, _backgroundSymbolProperties);
      writer.WriteElement(_xml_element_GridLineSymbolProperties, _gridLineSymbolProperties);
    }

    public static CIMChartGeneralProperties FromXml(String xml)
    {
      return xml.FromXml<CIMChartGeneralProperties>();
    }

    public override string ToXml()
    {
      return this.ToXml<CIMChartGeneralProperties>();
    }
    #endregion Serialization
  }

}
