namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Azure Cloud environment
  /// </summary>
  internal enum AzureEnvironment
  {
    /// <summary>
    /// Values are implicit 0, 1 and 2; reordering renumbers them.
    /// </summary>
    AzureEnvironment_AzureGlobal,
    AzureEnvironment_AzureChina,
    AzureEnvironment_AzureUSGovt
  }
}
