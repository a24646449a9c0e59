/*
 * One map tool serves every SketchToolset: on activation it takes its sketch type, snapping and
 * selection from the toolset that is Current, and it forwards deactivation and finished sketches
 * to that toolset.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    /// <summary>
    /// The map tool behind every SketchToolset: it sketches the geometry of the checked tool and
    /// hands the finished sketch to that toolset.
    /// </summary>
    internal class SketchToolsetTool : MapTool
    {
        public SketchToolsetTool()
        {
            IsSketchTool = true;
            // Finished sketches come back in map coordinates.
            SketchOutputMode = SketchOutputMode.Map;
        }

        protected override Task OnToolActivateAsync(bool hasMapViewChanged)
        {
            var toolset = SketchToolset.Current;
            // With no current toolset or checked tool, the previous sketch settings stay.
            if (toolset?.ActiveTool != null)
            {
                SketchType = SketchToolset.GetSketchGeometryType(toolset.ActiveTool.ToolType);
                UseSnapping = toolset.UseSnapping;
                UseSelection = toolset.UseSelection;
            }
            return base.OnToolActivateAsync(hasMapViewChanged);
        }

        protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
        {
            // When another tool replaces this one, the toolset's button unchecks.
            return SketchToolset.Current?.DeactivateToolAsync() ?? Task.CompletedTask;
        }

        protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            return SketchToolset.Current?.OnSketchCompleteAsync(geometry) ?? Task.FromResult(false);
        }
    }
}
