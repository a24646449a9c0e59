/*
 * Copies a native segment out through its handle as a byte array plus its start and end
 * coordinates. The second call also returns the spatial reference properties.
 */
using ArcGIS.Core.Internal.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("506e8d8e-f209-4b23-b9eb-25e7140f962e")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISegmentIOP
  {
    byte[] SegmentBufferFromHandle(IntPtr handle, out Coordinate startPt, out Coordinate endPt);
    byte[] SegmentBufferAndSRFromHandle(IntPtr handle, out Coordinate startPt, out Coordinate endPt,
                                        out SpatialReferenceProperties srProps);
  }
}
