namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutView
  {
    /// <summary>Whether the view shows its layout yet (callers wait for it before acting on a new pane).</summary>
    public bool IsReady => Layout != null;
  }
}
