/*
 * Abstract base for the calculators held by a statistical data collection. It adds only a Name
 * element, read and written after CIMObject's elements and before those of any subclass. It leaves
 * FromXml and ToXml to concrete subclasses such as the feature-layer calculator.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMStatisticalDataCollectionCalculator : ArcGIS.Core.CIM.CIMObject
  {
    #region Protected Members

    const string  _xml_element_Name = "Name";

    private string  _name;

    #endregion

    #region Public Properties
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    #endregion

    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_Name) {
        _name = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
    }


  }
}
