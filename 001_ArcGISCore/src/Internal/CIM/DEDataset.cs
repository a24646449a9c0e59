namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a dataset: what every dataset's description in the XML
  /// documents of the native item-info service holds.
  /// </summary>
  public abstract class DEDataset
  {
    /// <summary>The name of the dataset.</summary>
    public string Name { get; set; }

    /// <summary>The dataset's path in the catalog (its workspace's path, then its name), as the document gives it.</summary>
    public string CatalogPath { get; set; }
  }
}
