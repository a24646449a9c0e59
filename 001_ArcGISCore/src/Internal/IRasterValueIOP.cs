/*
 * Gives managed code a COM vtable for reading and replacing the raster dataset and storage
 * definition of a native raster value, each call taking that value's handle first. Slots follow
 * declaration order after IUnknown, so members must not be reordered.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RasterValue
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("E15E2B8C-7914-4867-8F65-5C02393C3F01")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRasterValueIOP
  {
    IntPtr RasterValue_GetRasterDataset(IntPtr rasterValueHandle, out bool isFRD);
    void RasterValue_SetRasterDataset(IntPtr rasterValueHandle, IntPtr rasterDatasetHandle);
    IntPtr RasterValue_GetRasterStorageDef(IntPtr rasterValueHandle);
    void RasterValue_SetRasterStorageDef(IntPtr rasterValueHandle, IntPtr storageDefHandle);
  }
  #endregion RasterValue
}
