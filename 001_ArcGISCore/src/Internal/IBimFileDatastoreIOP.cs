/*
 * Opens a file datastore by path and queries it through handles. Open returns the workspace handle
 * that IsBimFile, GetConnectionProperties, Reload and Upgrade take. Extent and spatial reference
 * are read from a dataset definition handle and come back as further native handles.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("18763E80-F307-4695-9F43-1CA7641EE6D5")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IBimFileDatastoreIOP
  {
    /// <summary>
    /// BimFileDataStore.
    /// </summary>
    IntPtr BimFileDatastore_Open(string filePath);

    bool BimFileDatastore_IsBimFile(IntPtr workspaceHandle);

    /// <summary>
    /// The file path comes back through an out parameter instead of a return value.
    /// </summary>
    void BimFileDatastore_GetConnectionProperties(IntPtr workspaceHandle, out string filePath);

    /// <summary>
    /// BimFileDataset.
    /// </summary>
    void BimFileDataset_Reload(IntPtr workspaceHandle);

    IntPtr BimFileDatasetDefinition_GetExtent(IntPtr datasetDefinitionHandle);

    IntPtr BimFileDatasetDefinition_GetSpatialReference(IntPtr datasetDefinitionHandle);

    void BimFileDataset_Upgrade(IntPtr workspaceHandle);
  }
}
