namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewControls
  {
    /// <summary>
    /// Whether the view's range slider is playing through its range (the layout holds back a map frame's update
    /// meanwhile, as during time playback). The range slider here steps its range by hand and has no playback, so
    /// it never plays.
    /// </summary>
    public bool RangePlaying => false;
  }
}
