/*
 * Describes one variable of a temporal-profile series, made up of a name, a symbol reference and a
 * label, and serializes it to and from XML. Each setter stores the value and raises a change
 * notification named after the matching XML element. ReadXmlElement defers to the base first and
 * returns false for names it does not know. WriteXmlElements writes base content followed by Name,
 * Symbol and Label.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public partial class CIMChartTemporalProfileVariable : CIMObject
  {
    #region Constants
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";
    #endregion
    #region Fields
    private string _name;
    private CIMSymbolReference _symbol;
    private string _label;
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
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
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
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        // Symbol is read as a nested CIM object, whereas Name and Label are read as plain text
        // values.
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base content comes first, so this class's three elements always follow whatever the base
      // class writes.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
      writer.WriteElement(_xml_element_Label, _label, false);
    }
    #region Public members
    public static CIMChartTemporalProfileVariable FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileVariable>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileVariable>(this);
    }
    #endregion
  }
}
