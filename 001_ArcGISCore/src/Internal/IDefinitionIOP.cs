/*
 * Reads the name, dataset type and dataset ID of a definition through its native handle. The type
 * and ID come back as plain ints.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("70710008-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDefinitionIOP
  {
    string Definition_GetName(IntPtr definitionHandle);

    int Definition_GetDatasetType(IntPtr definitionHandle);

    int Definition_GetDatasetID(IntPtr definitionHandle);
  }
}
