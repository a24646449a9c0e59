namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>The workspace galleries' reality workspace entry (ADD_RMW) adds a reality mapping workspace.</summary>
    internal static void AddImageMappingWorkspaceToProject() => AddImageMappingWorkspaceToProject(true);
  }
}
