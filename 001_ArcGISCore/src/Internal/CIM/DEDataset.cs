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
  }
}
