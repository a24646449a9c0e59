/*
 * Wraps a single CIMStatisticalDataCollection as the root of a document. It derives from
 * CIMVersion, so whatever that base reads and writes is handled before the collection element.
 * FromXml and ToXml load and save a whole collection as one XML string.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMStatisticalDataCollectionDocument : ArcGIS.Core.CIM.CIMVersion
  {
    #region Protected Members

    const string  _xml_element_StatisticalDataCollection = "StatisticalDataCollection";

    private CIMStatisticalDataCollection  _statisticalDataCollection;

    #endregion

    #region Public Properties
    public CIMStatisticalDataCollection StatisticalDataCollection
    {
      get
      {
        return _statisticalDataCollection;
      }
      set
      {
        _statisticalDataCollection = value;
        RaisePropertyChanged(_xml_element_StatisticalDataCollection);
      }
    }
    #endregion

    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_StatisticalDataCollection) {
        // Read as a nested CIM element, so the collection's own overrides fill its fields. A
        // second StatisticalDataCollection element would replace the first.
        _statisticalDataCollection = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMStatisticalDataCollection>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      // Written after the base elements, so the collection comes after whatever CIMVersion writes.
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMStatisticalDataCollection>(writer, _xml_element_StatisticalDataCollection, _statisticalDataCollection, false);
    }

    public static CIMStatisticalDataCollectionDocument FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMStatisticalDataCollectionDocument>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMStatisticalDataCollectionDocument>(this);
    }
  }
}
