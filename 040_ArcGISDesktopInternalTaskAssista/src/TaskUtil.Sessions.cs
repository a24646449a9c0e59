using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    /// <summary>
    /// What a task session tracks for undo among the open panes: the map of each map pane (once) and each layout pane.
    /// </summary>
    internal static IEnumerable<object> GetVisibleMapLayoutPanes()
    {
      var objects = new List<object>();
      foreach (var pane in FrameworkApplication.Panes)
      {
        if (pane is IMapPane mapPane)
        {
          var map = mapPane.MapView?.Map;
          if (map != null && !objects.Contains(map))
            objects.Add(map);
        }
        else if (pane is ILayoutPane)
          objects.Add(pane);
      }
      return objects;
    }
  }
}
