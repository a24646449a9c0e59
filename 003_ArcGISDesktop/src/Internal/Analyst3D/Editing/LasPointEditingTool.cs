/*
 * Map tool that, on activation, gives the active map view a cursor feedback bound to this tool and
 * shows the LAS point editing toolbar, and on deactivation clears both. The base activation is
 * awaited first, and nothing is touched when no map view is active.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Feedback;

namespace ArcGIS.Desktop.Internal.Analyst3D.Editing
{
    internal class LasPointEditingTool : Tool
  {
    protected override async Task OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);
      if (active)
      {
        if (Analyst3DModule.MappingInternal.ActiveMapView != null)
        {
          Analyst3DModule.MappingInternal.ActiveMapView.Feedback = new CursorFeedback(this);
          Analyst3DModule.MappingInternal.ActiveMapView.ToolbarID = "esri_analyst3D_LasPointEditingToolbar";
        }
      }
      else
      {
        if (Analyst3DModule.MappingInternal.ActiveMapView != null)
        {
          // The view is read again here, so the one cleared is whichever view is active at
          // deactivation.
          Analyst3DModule.MappingInternal.ActiveMapView.ToolbarID = null;
          Analyst3DModule.MappingInternal.ActiveMapView.Feedback = null;
        }
      }
    }
  }
}
