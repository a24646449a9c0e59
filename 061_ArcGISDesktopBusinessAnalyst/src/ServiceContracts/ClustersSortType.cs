namespace ServiceContracts
{
  /// <summary>
  /// How a segmentation's cluster codes are ordered.
  /// </summary>
  public enum ClustersSortType
  {
    NumPlusString,
  }
}
