using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Layouts
{
  internal partial class LayoutPaneViewModel
  {
    private const string MapExploreToolID = "esri_mapping_exploreTool";

    /// <summary>With a map frame activated, the layout's navigate tool stands for the map's explore tool: activated, it
    /// makes the explore tool current, which works on the activated frame's map view.</summary>
    internal void OverrideMapTool(bool active)
    {
      if (active && FrameworkApplication.CurrentTool != MapExploreToolID)
        FrameworkApplication.SetCurrentToolAsync(MapExploreToolID);
    }
  }
}
