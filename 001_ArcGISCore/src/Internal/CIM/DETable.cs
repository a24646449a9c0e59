namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a table: the description of a table that the native item-info
  /// service returns as an XML document (read through XmlUtil).
  /// </summary>
  public class DETable
  {
  }
}
