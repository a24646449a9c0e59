/*
 * Adds a grouping field name to a report section element and serializes it as a Field element
 * after the base section's own elements. The setter raises a change notification named Field.
 * Reading returns false for any name that neither the base class nor this class recognizes.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMGroupFooter : CIMReportSectionElement
  {
    #region Constants
    private const string _xml_element_Field = "Field";
    #endregion
    #region Fields
    private string _field;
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
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Field)
      {
        // Assigned directly, so reading raises no notification. A missing Field element leaves the
        // name null.
        _field = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Field, _field, false);
    }
    #region Public members
    public static CIMGroupFooter FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMGroupFooter>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMGroupFooter>(this);
    }
    #endregion
  }
}
