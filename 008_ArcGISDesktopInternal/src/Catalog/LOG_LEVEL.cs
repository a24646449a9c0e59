namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The call indexes that LocatorUtil.LogMsg writes for a step of a locator call: 0 where the call
  /// starts, 100 where it ends (as the locator connections container numbers its own).
  /// </summary>
  public static class LOG_LEVEL
  {
    public const int VERBOSE = 0;
    public const int INFORM = 100;
  }
}
