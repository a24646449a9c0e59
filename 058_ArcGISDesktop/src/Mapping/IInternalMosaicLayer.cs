namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Reports which auxiliary tables a mosaic layer carries, so callers can check a flag before
  /// opening the stereo, raster type, levels or logs table.
  /// </summary>
  public interface IInternalMosaicLayer
  {
    /// <summary>
    /// True if the mosaic layer has a Stereo Model Table
    /// </summary>
    bool HasStereoTable { get; }

    /// <summary>
    /// True if the mosaic layer has a Raster Types Table
    /// </summary>
    bool HasRasterTypeTable { get; }

    /// <summary>
    /// True if the mosaic layer has a Levels Table
    /// </summary>
    bool HasLevelsTable { get; }

    /// <summary>
    /// True if the mosaic layer has a Logs Table
    /// </summary>
    bool HasLogsTable { get; }
  }
}
