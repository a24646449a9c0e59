namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  /// <summary>
  /// Represents description of data hierarchy.
  /// </summary>
  public class HierarchyDescription
  {
    /// <summary>
    /// Gets the description ID.
    /// </summary>
    public string ID { get; internal set; }

    /// <summary>
    /// Gets the alias.
    /// </summary>
    public string Alias { get; internal set; }

    /// <summary>
    /// Gets the short description.
    /// </summary>
    public string ShortDescription { get; internal set; }

    /// <summary>
    /// Gets the long description.
    /// </summary>
    public string LongDescription { get; internal set; }
  }
}
