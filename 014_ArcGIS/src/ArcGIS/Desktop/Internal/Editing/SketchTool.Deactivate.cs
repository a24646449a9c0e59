using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Editing
{
  public partial class SketchTool
  {
    /// <summary>Ends the tool: the map's explore tool becomes the current tool.</summary>
    internal void Deactivate()
    {
      if (FrameworkApplication.ActiveTool == this)
        EditUtil.NonAwaitCall(FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
    }
  }
}
