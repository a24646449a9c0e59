namespace ServiceContracts
{
  /// <summary>
  /// How a segmentation's cluster codes are ordered (the service contract's names and order, as 041's copy of the contracts declares them).
  /// </summary>
  public enum ClustersSortType
  {
    String,
    Numeric,
    NumPlusString,
  }
}
