namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>A choice of where an export runs: mode names it ("Default" in the background, "Main" in the foreground).</summary>
  public class RunModePickerItem
  {
    public string mode { get; set; }
    public string mode_title { get; set; }
    public string mode_desc { get; set; }
  }
}
