namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutView
  {
    /// <summary>Whether the view can be worked with: its viewer is initialized and not busy (callers wait for it on a new pane).</summary>
    public bool IsReady => LayoutViewInternal?.IsReady ?? false;
  }
}
