namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a network dataset: the description of a network dataset that
  /// the native item-info service returns as an XML document (read through XmlUtil).
  /// </summary>
  public class DENetworkDataset
  {
  }
}
