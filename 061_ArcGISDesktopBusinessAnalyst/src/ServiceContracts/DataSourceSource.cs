namespace ServiceContracts
{
  /// <summary>
  /// Where a data source's data comes from, as the data source info's source tells it: Esri's
  /// datasets are the local ones, named by their dataset ID (online data is named by its country).
  /// </summary>
  internal static class DataSourceSource
  {
    public const CalcSource Esri = CalcSource.Local;
  }
}
