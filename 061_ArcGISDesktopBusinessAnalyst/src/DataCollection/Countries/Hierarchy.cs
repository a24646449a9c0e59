namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  /// <summary>
  /// Represents data hierarchy.
  /// </summary>
  public class Hierarchy
  {
    #region Hierarchy

    /// <summary>
    /// Getthe description.
    /// </summary>
    public HierarchyDescription Description { get; internal set; }

    /// <summary>
    /// Gets the IDs of datasets.
    /// </summary>
    public string[] Datasets { get; internal set; }

    /// <summary>
    /// Gets the geography levels.
    /// </summary>
    public string[] GeographyLevels { get; internal set; }
    
    /// <summary>
    /// Gets the variables info.
    /// </summary>
    public string[] VariablesInfo { get; internal set; }

    /// <summary>
    /// Gets the value indicating if at least one of datasets has MOE data, i.e. data that contains MOE columns.
    /// </summary>
    public bool HasMOEData { get; internal set; }
    #endregion
  }
}
