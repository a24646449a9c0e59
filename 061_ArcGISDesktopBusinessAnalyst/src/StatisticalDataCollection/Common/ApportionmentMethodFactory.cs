namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// The apportionment methods that a statistical data collection's fields may use.
  /// </summary>
  internal static class ApportionmentMethodFactory
  {
    /// <summary>
    /// The method new fields get for the dataset: geometric apportionment, the one that needs no
    /// settlement points of the dataset and so holds for every dataset.
    /// </summary>
    public static string GetDefaultDatasetApportionmentMethod(string baDatasetId)
    {
      return SDCXFactory.GeomApportionmentMethod;
    }
  }
}
