/*
 * Reads the name of a CAD dataset, reloads it, and opens a named feature class inside it. Every
 * call takes the dataset's native handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("F3F58C9F-B907-4F3B-9386-6F376A7BD044")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICadDatasetIOP
  {
    /// <summary>
    /// CadDataset.
    /// </summary>
    string CadDataset_GetName(IntPtr cadDatasetHandle);

    /// <summary>
    /// Besides the feature class handle, the native side returns a Guid through extensionCLSID.
    /// </summary>
    IntPtr CadDataset_GetFeatureClass(IntPtr cadDatasetHandle, string name, out System.Guid extensionCLSID);

    void CadDataset_Reload(IntPtr cadDatasetHandle);
  }
}
