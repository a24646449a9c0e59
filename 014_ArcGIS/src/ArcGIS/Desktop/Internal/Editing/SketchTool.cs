using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The base of the editing tools that sketch on the map: a sketching map tool with the flags that the tools set
  /// (whether it works on the selection, takes several parts, needs a selection, shows its overlay).
  /// </summary>
  public class SketchTool : ArcGIS.Desktop.Mapping.MapTool
  {
    public SketchTool()
    {
      IsSketchTool = true;
    }

    internal bool SelectionDriven { get; set; } = true;

    internal bool CanBeMultipart { get; set; } = true;

    internal bool NeedsSelection { get; set; } = true;

    internal bool ShowOverlay { get; set; } = true;

    /// <summary>A tool that needs a selection is enabled only while the active map has one.</summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = !NeedsSelection || (MapView.Active?.Map?.SelectionCount ?? 0) > 0;
    }
  }
}
