/*
 * Extends a report section element with a grouping field name and a flag for repeating on every
 * page. Both values are round-tripped through XML after the base section's elements, and each
 * setter raises a change notification named after its element.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMGroupHeader : CIMReportSectionElement
  {
    #region Constants
    private const string _xml_element_Field = "Field";
    private const string _xml_element_RepeatOnEveryPage = "RepeatOnEveryPage";
    #endregion
    #region Fields
    private string _field;
    /// <summary>
    /// Starts false, and a header read from XML that has no RepeatOnEveryPage element keeps false.
    /// </summary>
    private bool _repeatOnEveryPage;
    #endregion
    #region Properties
    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }
    public bool RepeatOnEveryPage
    {
      get { return _repeatOnEveryPage; }
      set
      {
        _repeatOnEveryPage = value;
        RaisePropertyChanged(_xml_element_RepeatOnEveryPage);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are checked first. Field and RepeatOnEveryPage are matched only when the
      // base class declines the element.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Field)
      {
        _field = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_RepeatOnEveryPage)
      {
        _repeatOnEveryPage = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Field is written before RepeatOnEveryPage. Because reading matches by name, swapping the
      // two lines would change only the output layout.
      writer.WriteElement(_xml_element_Field, _field, false);
      writer.WriteElement(_xml_element_RepeatOnEveryPage, _repeatOnEveryPage, false);
    }
    #region Public members
    public static CIMGroupHeader FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMGroupHeader>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMGroupHeader>(this);
    }
    #endregion
  }
}
