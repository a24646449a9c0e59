namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource
{
  /// <summary>
  /// The data source that an analysis or the data browser works against: its kind, the local dataset
  /// (for a local source) and the name shown for it.
  /// </summary>
  internal interface IDataSourceSettings
  {
    DataSourceType SourceType { get; }
    /// <summary>
    /// The local dataset; callers read it only when <see cref="SourceType"/> is Local.
    /// </summary>
    DatasetItem DatasetItem { get; }
    string DisplayName { get; }
  }
}
