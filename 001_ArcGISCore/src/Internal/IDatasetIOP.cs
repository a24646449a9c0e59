/*
 * Reads common properties of an opened dataset through its native handle: definition, name,
 * workspace, registration state, extent, spatial reference and path. Definition, workspace, extent
 * and spatial reference come back as further native handles.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("0002BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDatasetIOP
  {
    IntPtr Dataset_GetDefinition(IntPtr datasetHandle);

    string Dataset_GetName(IntPtr datasetHandle);

    IntPtr Dataset_GetWorkspace(IntPtr datasetHandle);

    /// <summary>
    /// Both registration flags come from one call through out parameters.
    /// </summary>
    void Dataset_GetRegistrationType(IntPtr datasetHandle, out bool isRegistered, out bool isMovingEditsToBase);

    IntPtr Dataset_GetExtent(IntPtr datasetHandle);

    IntPtr Dataset_GetSpatialReference(IntPtr datasetHandle);

    string Dataset_GetPath(IntPtr datasetHandle);
  }
}
