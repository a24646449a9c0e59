using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's timeline service: the CIM definitions of a map's timelines and the project
  /// references to the selection set files that timelines show.
  /// </summary>
  [ComImport]
  [Guid("5A0B7C0E-2F4D-4C39-9E5B-8C3E1D6A7B21")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  partial interface ITimelineService
  {
    ICIMPayload[] QueryTimelineDefinitions(int projectID,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] mapPaths,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] timelinePaths,
      CIMPayloadFormat format);

    /// <summary>Makes the selection set file a reference of the project; returns its CIM path.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateBinaryReferenceForSelectionSet(int projectId, [MarshalAs(UnmanagedType.BStr)] string selectionSetFilePath);

    /// <summary>The file of the project's selection set reference at the CIM path.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBinaryReferenceForSelectionSet(int projectId, [MarshalAs(UnmanagedType.BStr)] string selectionSetCIMPath);

    /// <summary>Adds the timeline of the payload to the map; returns its URI.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string AddTimeline(int projectId, [MarshalAs(UnmanagedType.BStr)] string mapPath, ICIMPayload timelinePayload);

    /// <summary>Replaces the definitions of the timelines (of the maps at the same places) with the payloads.</summary>
    void UpdateTimelineDefinitions(int projectID,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] mapPaths,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] timelinePaths,
      ICIMPayload[] timelinePayloads);
  }
}
