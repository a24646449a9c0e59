namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// Enumeraion for the reason that the find providers need reloading
  /// </summary>
  public enum MapFindProviderLoadingReason
  {
    /// <summary>
    /// Zero is the default, so an unassigned reason reads as NotSet.
    /// </summary>
    NotSet = 0,
    ProjectChanged = 1,
    MapChanged = 2,
    PortalChanged = 3,
    PortalUserChanged = 4,
    LocatePaneChanged = 5,
    Refresh = 6,
    /// <summary>
    /// Values are explicit; keep existing numbers when adding reasons.
    /// </summary>
    Aborted = 7
  }
}
