/*
 * A calculator defined by a dataset ID, a data connection and an array of field definitions. It
 * inherits Name from CIMStatisticalDataCollectionCalculator. Because each XML override calls its
 * base first, Name is read and written before DatasetID, DataConnection and Fields. As a concrete
 * class it supplies the FromXml and ToXml its abstract base lacks, and its instances can fill a
 * collection's Calculators array.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMStatisticalDataCollectionFeatureLayerCalculator : CIMStatisticalDataCollectionCalculator
  {
    #region Protected Members

    const string  _xml_element_DatasetID = "DatasetID";
    const string  _xml_element_DataConnection = "DataConnection";
    const string  _xml_element_Fields = "Fields";

    private string  _datasetID;
    private ArcGIS.Core.CIM.CIMDataConnection  _dataConnection;
    /// <summary>
    /// Each entry is a CIMStatisticalDataCollectionField. The getter returns this same array, so
    /// in-place edits raise no notification.
    /// </summary>
    private CIMStatisticalDataCollectionField[]  _fields;

    #endregion

    #region Public Properties
    public string DatasetID
    {
      get
      {
        return _datasetID;
      }
      set
      {
        _datasetID = value;
        RaisePropertyChanged(_xml_element_DatasetID);
      }
    }
    public ArcGIS.Core.CIM.CIMDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    public CIMStatisticalDataCollectionField[] Fields
    {
      get
      {
        return _fields;
      }
      set
      {
        _fields = value;
        RaisePropertyChanged(_xml_element_Fields);
      }
    }
    #endregion

    /// <summary>
    /// The base calculator's override consumes a Name element before these three checks run. Fields
    /// are assigned directly, so loading raises no notifications.
    /// </summary>
    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_DatasetID) {
        _datasetID = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DataConnection) {
        _dataConnection = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMDataConnection>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Fields) {
        _fields = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMStatisticalDataCollectionField>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DatasetID, _datasetID, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMDataConnection>(writer, _xml_element_DataConnection, _dataConnection, false);
      // Fields is written with WriteArrayElement, which pairs with ReadCIMArrayElement on the read
      // side.
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMStatisticalDataCollectionField>(writer, _xml_element_Fields, _fields, false);
    }

    /// <summary>
    /// Passes the work to the generic helper typed to this class, so the result needs no cast.
    /// </summary>
    public static CIMStatisticalDataCollectionFeatureLayerCalculator FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMStatisticalDataCollectionFeatureLayerCalculator>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMStatisticalDataCollectionFeatureLayerCalculator>(this);
    }
  }
}
