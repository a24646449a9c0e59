using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The marks a map view's viewer shows at the points it identified; the view clears them together.</summary>
  public class ViewerIdentifyFeedback
  {
    private readonly IMapViewer _viewer;
    private readonly List<int> _handles = new List<int>();

    public ViewerIdentifyFeedback(IMapViewer viewer)
    {
      _viewer = viewer;
    }

    /// <summary>Marks a point (on the worker thread); returns the mark's handle.</summary>
    public int Add(WKSPointZ mapPoint)
    {
      int handle = _viewer.AddIdentifyFeedback(mapPoint);
      _handles.Add(handle);
      return handle;
    }

    /// <summary>Moves a mark.</summary>
    public void Update(int handle, WKSPointZ mapPoint) => _viewer.UpdateIdentifyFeedback(handle, mapPoint);

    /// <summary>Removes every mark.</summary>
    public void Clear()
    {
      if (_handles.Count == 0)
        return;
      _viewer.RemoveIdentifyFeedbacks(_handles.ToArray());
      _handles.Clear();
    }
  }
}
