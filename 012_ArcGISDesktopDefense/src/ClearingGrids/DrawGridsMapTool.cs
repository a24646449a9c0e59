/*
 * A rectangle-sketch map tool that hands each finished polygon, in map coordinates, to other code
 * through MapToolMediator under the key "DrawGridsToolSketchCompleteAsync". When activated, it
 * first checks a framework state and switches to the explore tool instead if that state is absent.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using Polygon = ArcGIS.Core.Geometry.Polygon;

namespace ArcGIS.Desktop.Defense.ClearingGrids;

internal class DrawGridsMapTool : MapTool
{
    public static string ToolId
    {
        get { return @"esri_defense_clearingGridsDrawGridsMapTool"; }
    }

    public DrawGridsMapTool()
    {
        IsSketchTool = true;
        SketchType = SketchGeometryType.Rectangle;
        // Map output mode returns the rectangle in map coordinates, not screen coordinates.
        SketchOutputMode = SketchOutputMode.Map;
        UseSnapping = true;
        UseSelection = true;
    }

    protected override Task OnToolActivateAsync(bool active)
    {
        var isTabVisible = FrameworkApplication.State.Contains("esri_defense_clearingGridsTabVisibilityState");
        // Returning a completed task here skips the base activation, so the sketch cannot start
        // while the state is missing.
        if (!isTabVisible)
        {
            FrameworkApplication.SetCurrentToolAsync(@"esri_mapping_exploreTool");
            return Task.FromResult(0);
        }

        return base.OnToolActivateAsync(active);
    }

    protected override Task OnToolDeactivateAsync(bool active)
    {
        return base.OnToolDeactivateAsync(active);
    }

    protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
        // Only a Polygon result goes to the mediator; any other geometry passes straight to the
        // base call.
        if (geometry is Polygon polygon)
        {
            MapToolMediator.Notify("DrawGridsToolSketchCompleteAsync", polygon);
        }

        return base.OnSketchCompleteAsync(geometry);
    }
}
