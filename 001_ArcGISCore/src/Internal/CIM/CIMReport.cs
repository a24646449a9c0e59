/*
 * Extends a layout with a height, a starting page number and an array of watermark objects, and
 * serializes them after the layout's own elements. Setters raise change notifications named after
 * the elements. Reading fills the fields directly whenever the base layout declines an element.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMReport : CIMLayout
  {
    #region Constants
    private const string _xml_element_Height = "Height";
    private const string _xml_element_StartPage = "StartPage";
    private const string _xml_element_Watermarks = "Watermarks";
    #endregion
    #region Fields
    private double _height;
    /// <summary>
    /// Starts at 1 and keeps that value when the XML has no StartPage element. Any integer that is
    /// read replaces it, including 0 or a negative number.
    /// </summary>
    private int _startPage = 1;
    /// <summary>
    /// Held by reference and null until set or read. A Watermarks element replaces the whole array.
    /// </summary>
    private CIMReportWatermark[] _watermarks;
    #endregion
    #region Properties
    public double Height
    {
      get { return _height; }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }
    public int StartPage
    {
      get { return _startPage; }
      set
      {
        _startPage = value;
        RaisePropertyChanged(_xml_element_StartPage);
      }
    }
    public CIMReportWatermark[] Watermarks
    {
      get { return _watermarks; }
      set
      {
        _watermarks = value;
        RaisePropertyChanged(_xml_element_Watermarks);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Layout elements are handled by the base class before the three report elements are
      // checked.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Height)
      {
        _height = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_StartPage)
      {
        _startPage = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Watermarks)
      {
        _watermarks = reader.ReadCIMArrayElement<CIMReportWatermark>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Height, _height, false);
      // StartPage is written even when it still holds its starting value of 1, just as Height is
      // written when it is 0.
      writer.WriteElement(_xml_element_StartPage, _startPage, false);
      writer.WriteArrayElement(_xml_element_Watermarks, _watermarks, false);
    }
    #region Public members
    public static CIMReport FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMReport>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMReport>(this);
    }
    #endregion
  }
}
