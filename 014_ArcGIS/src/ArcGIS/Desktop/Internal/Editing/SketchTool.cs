using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The base of the editing tools that sketch on the map: a sketching map tool with the flags that the tools set
  /// (whether it works on the selection, takes several parts, needs a selection, shows its overlay).
  /// </summary>
  public partial class SketchTool : ArcGIS.Desktop.Mapping.MapTool
  {
    public SketchTool()
    {
      IsSketchTool = true;
    }

    internal bool SelectionDriven { get; set; } = true;

    internal bool CanBeMultipart { get; set; } = true;

    internal bool NeedsSelection { get; set; } = true;

    internal bool ShowOverlay { get; set; } = true;

    /// <summary>The context toolbar the sketch shows, which the editing panes may change while the tool is active.</summary>
    public new string ContextToolbarID { get => base.ContextToolbarID; set => base.ContextToolbarID = value; }

    /// <summary>A tool that needs a selection is enabled only while the active map has one.</summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = !NeedsSelection || (MapView.Active?.Map?.SelectionCount ?? 0) > 0;
    }

    protected override Task OnToolActivateAsync(bool hasMapViewChanged) => OnActivateImpl(hasMapViewChanged);

    /// <summary>What the tool does when it is activated; the sketch tools add their own steps around it.</summary>
    protected virtual Task OnActivateImpl(bool hasMapViewChanged) => base.OnToolActivateAsync(hasMapViewChanged);

    protected override Task<bool> OnSketchCompleteAsync(Geometry geometry) => OnFinishSketch(geometry, null);

    /// <summary>Takes the finished sketch, with the attributes of the feature it makes where there are any.</summary>
    protected virtual Task<bool> OnFinishSketch(Geometry geometry, Dictionary<string, object> attributes) => base.OnSketchCompleteAsync(geometry);
  }
}
