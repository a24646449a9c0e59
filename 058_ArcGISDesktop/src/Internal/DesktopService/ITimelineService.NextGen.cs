using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  partial interface ITimelineService
  {
    /// <summary>Makes the map that a next gen timeline view draws (its events as features) and opens it; gives the map's path.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateAndOpenTimelineMap(int projectID, [MarshalAs(UnmanagedType.BStr)] string timelinePath);

    /// <summary>Sets the camera of a timeline viewer to show the whole of the timeline.</summary>
    void SetInitialCameraProperties(int projectID, int viewerID, [MarshalAs(UnmanagedType.BStr)] string timelinePath);

    /// <summary>Builds the next gen timeline map's data (its events) again from the timeline.</summary>
    void ResetNextGenTimelineMapData(int projectID, [MarshalAs(UnmanagedType.BStr)] string timelinePath, [MarshalAs(UnmanagedType.BStr)] string mapPath);
  }
}
