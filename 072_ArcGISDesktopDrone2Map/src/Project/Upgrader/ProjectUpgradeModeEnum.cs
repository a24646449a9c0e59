namespace ArcGIS.Desktop.Drone2Map.Project.Upgrader
{
  /// <summary>
  /// The value controls whether the old project stays usable after an upgrade.
  /// </summary>
  public enum ProjectUpgradeModeEnum
  {
    /// <summary>
    /// Copy the old project to a location before upgrading so the old project remains accessible as is.
    /// </summary>
    Copy,

    /// <summary>
    /// Upgrade the project in place. This will not point to project specific content on disk, but will delete what might be nice to have from disk to 
    /// update the project to have new processing options, for instance.
    /// </summary>
    Minimum
  }
}
