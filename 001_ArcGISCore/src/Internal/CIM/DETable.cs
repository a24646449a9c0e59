using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a table: the description of a table that the native item-info
  /// service returns as an XML document (read through XmlUtil). A feature class's document names
  /// its own class, so a table read from it is a DEFeatureClass.
  /// </summary>
  [XmlInclude(typeof(DEFeatureClass))]
  public class DETable : DEDataset
  {
    /// <summary>Whether the table has a global ID field.</summary>
    public bool HasGlobalID { get; set; }
  }
}
