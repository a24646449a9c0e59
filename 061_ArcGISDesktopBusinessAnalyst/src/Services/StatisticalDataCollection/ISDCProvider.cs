namespace ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection
{
  /// <summary>
  /// Provides the statistical data collections (.sdcx) that a data browser model offers.
  /// </summary>
  internal interface ISDCProvider
  {
  }
}
