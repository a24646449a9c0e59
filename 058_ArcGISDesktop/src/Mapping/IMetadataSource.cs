namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Provides the choice whether metadata is taken from the data source.
  /// </summary>
  public interface IMetadataSource
  {
    /// <summary>
    /// Gets whether the metadata of the data source is used.
    /// </summary>
    bool GetUseSourceMetadata();

    /// <summary>
    /// Sets whether the metadata of the data source is used.
    /// </summary>
    /// <param name="useSource">True to use the metadata of the data source.</param>
    void SetUseSourceMetadata(bool useSource);
  }
}
