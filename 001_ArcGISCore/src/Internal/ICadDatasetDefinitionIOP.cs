/*
 * Reads the extent and the spatial reference of a CAD dataset definition, and returns each as a
 * native handle taken from the definition handle it is given.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("9A7CC40A-FD35-4FF0-AED9-F4AF12FE0852")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICadDatasetDefinitionIOP
  {
    /// <summary>
    /// CadDatasetDefinition.
    /// </summary>
    IntPtr CadDatasetDefinition_GetExtent(IntPtr datasetDefinitionHandle);

    IntPtr CadDatasetDefinition_GetSpatialReference(IntPtr datasetDefinitionHandle);
  }
}
