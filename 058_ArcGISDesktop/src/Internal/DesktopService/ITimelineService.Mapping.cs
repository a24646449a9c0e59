using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  partial interface ITimelineService
  {
    /// <summary>Moves the timeline layers (by ID) of one lane of a map's timeline to the new indices, pair by pair.</summary>
    void ReorderTimelineLayers(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string timelinePath,
      [MarshalAs(UnmanagedType.BStr)] string swimlanePath,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] timelineLayerIDs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] newIndices,
      [MarshalAs(UnmanagedType.VariantBool)] bool selectMoved);

    /// <summary>Moves the lanes (by ID) of a map's timeline to the new indices, pair by pair.</summary>
    void ReorderTimelineSwimlanes(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string timelinePath,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] swimlaneIDs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] newIndices,
      [MarshalAs(UnmanagedType.VariantBool)] bool selectMoved);
  }
}
