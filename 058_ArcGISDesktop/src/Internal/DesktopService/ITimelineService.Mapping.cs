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

    /// <summary>The distinct values of the field of a map member of the map, and the field's type.</summary>
    IMapMemberUniqueValues QueryMapMemberUniqueValuesByField(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [MarshalAs(UnmanagedType.BStr)] string mapMemberPath, [MarshalAs(UnmanagedType.BStr)] string fieldName);
  }

  /// <summary>The distinct values of a map member's field as the engine gives them.</summary>
  internal interface IMapMemberUniqueValues
  {
    ArcGIS.Core.CIM.esriFieldType GetFieldType();

    /// <summary>The values, as an array of objects (null when the field has none).</summary>
    object GetUniqueValues();
  }
}
